/*
 * Moves a Character across surfaces one call at a time and tilts its up axis to follow the ground.
 * walk takes a horizontal direction in the walker's frame, scales it by speed and frame time, and
 * turns it into a world-space step. checkMovement bends that step and a new up vector along
 * inclines, declines and obstacles. walk then applies the step only where sphere overlap checks
 * find room. The walk state chosen along the way drives setAnimations, and any global state change
 * other than LOOP stops walking.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class Walker : MonoBehaviour {
	
	private WalkState walkState;
	public float walkSpeed=3.0f;
	public SoundElement walkSound;
	
	private bool stopped=true;
	
	public float walkAnimationSpeed=2.75f;
	public float rotateUpAnimationSpeed=2.0f;
	public float rotateDownAnimationSpeed=2.0f;
	public float idleAnimationSpeed=1.0f;
	
	public float verticalRotationSpeedDown = 200.0f;
	public float verticalRotationSpeedUp = 100.0f;
	public float horizontalRotationSpeed = 15.0f;
	
	public float colliderSize=0.75f;
	public float maxSlopeDegree=45.0f;
	public float skinWidth=0.1f;
	public float rotationThreshold=10.0f;

	public bool canWalkOnWalls;
	public string walkAnimation="walk";
	public string idleAnimation="idle";
	public string idleAnimationCrouch="idlecrouch";
	public string walkUpAnimation="walkUp";
	public string walkDownAnimation="walkDown";

	public Transform lookRotationTransform;
	public LayerMask ignoreLayer;
	
	// internal variables
	private Vector3 inputAxis;
	private Vector3 newUp;
	private float rotationSpeedUp;
	private float rotationSpeedDown;
	
	private int checkMovementIterations=0;
	
	private HeadLookController headLookController;
	private Character walkingCharacter;
	
	public void Awake() {
		headLookController=GetComponent<HeadLookController>();
		walkingCharacter=GetComponent<Character>();
		walkingCharacter.setAnimationSpeed(idleAnimation,idleAnimationSpeed);
		walkingCharacter.setAnimationSpeed(walkUpAnimation,rotateUpAnimationSpeed);
		walkingCharacter.setAnimationSpeed(walkDownAnimation,rotateDownAnimationSpeed);
		walkingCharacter.setAnimationSpeed(walkAnimation,walkAnimationSpeed);
		// Turns the slope limit into the smallest accepted angle between a hit normal and
		// Vector3.forward: 45 stays 45, while 30 becomes 60, giving a band of 60 to 120 degrees.
		maxSlopeDegree = 90-maxSlopeDegree;
		// Inverted so every physics query in this class tests all layers except those picked in
		// the inspector.
		ignoreLayer = ~ignoreLayer;
		Manager.stateChanged+=stopWalking;
	}
	
	/// <summary>
	/// Returns true once within inInReachDistance of inPoint; otherwise it takes one step toward
	/// the point and returns false, so callers repeat it until it reports arrival.
	/// </summary>
	public bool walkToPoint(Vector3 inPoint, float inReachDistance, float inDeltaTime) {
		if (Vector3.Distance(inPoint,transform.position)>inReachDistance) {
			Vector3 inputDirection = Quaternion.Inverse(Quaternion.LookRotation(Vector3.forward,transform.up))*(inPoint - transform.position);
			inputDirection = HelperFunctions.ProjectOntoPlane(inputDirection,Vector3.up);
			inputDirection = inputDirection.normalized;
			walk(inputDirection,inDeltaTime);
			return false;
		} else return true;
	}
	
	/// <summary>
	/// Walk with the specified inputDirection.
	/// </summary>
	/// <param name='inputDirection'>
	/// InputAxis always in horizontal plane.
	/// </param>
	public void walk(Vector3 inputDirection, float inDeltaTime) {
		if (inputDirection.magnitude>0) {
			// walking state start
			startWalking();
			if (headLookController!=null) headLookController.effect=0f;
			if (walkingCharacter!=null) {
				walkingCharacter.isMoving=true;
				walkingCharacter.moveDirection=inputDirection;
			}

			// limit moveVector to walk speed.
			inputDirection=Vector3.ClampMagnitude(inputDirection,1f);
			// Example: a unit direction with walkSpeed 3, globalSpeedFactor 1 and a 0.02 s frame
			// gives a 0.06 unit step.
			inputDirection=inputDirection*walkSpeed*Manager.settings.globalSpeedFactor*inDeltaTime;
			// velocity of vertical movement based on move length
			rotationSpeedUp=inDeltaTime*verticalRotationSpeedUp*Manager.settings.globalSpeedFactor;
			rotationSpeedDown=inDeltaTime*verticalRotationSpeedDown*Manager.settings.globalSpeedFactor;
			// rotate arbitratily and visually to show interest in walking along a cliff
			lookRotationTransform.localRotation=Quaternion.LookRotation(HelperFunctions.ConstantSlerp((Quaternion.Inverse(transform.rotation)*lookRotationTransform.forward),inputDirection,horizontalRotationSpeed*inDeltaTime*Manager.settings.globalSpeedFactor));
			
			// transform inputDirection to global space
			inputAxis=inputDirection;
			inputAxis=transform.rotation*inputAxis;
			newUp=transform.up;
			if (inputAxis.magnitude>0) {
				checkMovementIterations=0;
				checkMovement();
			}
			
			// calculate rotations
			Quaternion rotationUp = Quaternion.FromToRotation(Quaternion.LookRotation(Vector3.forward,newUp)*Vector3.up,newUp);	
			Quaternion transformRotation = rotationUp*Quaternion.LookRotation(Vector3.forward,newUp);
			
			// check if needed spherecast is blocked
			if (!Physics.CheckSphere(transform.position+(transformRotation*((colliderSize*0.5f)*Vector3.up))+inputAxis,colliderSize*0.5f,ignoreLayer)) {
				transform.Translate(inputAxis, Space.World);
				if (walkSound!=null)
					walkSound.play();
				updateWalkerAchievement(inputAxis.magnitude);
				// set new transform rotation
				transform.rotation=transformRotation;
			// try traveling along collider shape from current position
			} else {
				// check if current position would work
				if (!Physics.CheckSphere(transform.position+(0.5f*colliderSize*transform.up)+inputAxis,colliderSize*0.5f,ignoreLayer)) {
					transform.Translate(inputAxis, Space.World);
					if (walkSound!=null)
						walkSound.play();
					updateWalkerAchievement(inputAxis.magnitude);
				}
				// just rotate
				if (!Physics.CheckSphere(transform.position+(transformRotation*((colliderSize*0.5f)*Vector3.up)),colliderSize*0.5f,ignoreLayer))
					transform.rotation=transformRotation;
			}
		} else {
			// check if walkstate was last
			if (headLookController != null && headLookController.effect==0f)
				headLookController.effect=1f;
			if (walkingCharacter!=null) {
				walkingCharacter.isMoving=false;
				walkingCharacter.moveDirection=Vector3.zero;
			}
			stopWalking();
		}
		setAnimations();
	}
	
	public void OnDrawGizmosSelected() {
		Gizmos.DrawWireSphere((transform.position+(0.5f*colliderSize*transform.up)),(colliderSize*0.5f)+skinWidth);
	}
	
	#region walker achievement
	float _walkedDistance;
	/// <summary>
	/// Adds one achievement count each time the walked total passes 2 units, then restarts from
	/// zero and drops the excess; steps of 0.06 add a count on the 34th step.
	/// </summary>
	void updateWalkerAchievement(float walkDistance) {
		_walkedDistance+=walkDistance;
		if (_walkedDistance > 2f) {
			AchievementController.getInstance().achievementWalker.addCount();
			_walkedDistance=0f;
		}
	}
	#endregion
	#region smooth rotations
	void checkMovement() {
		
		// At most five passes run, counting the recursive calls from the obstacle branch; the
		// sixth zeroes inputAxis so walk does not move.
		checkMovementIterations++;
		if (checkMovementIterations>5) {
			// no move is possible
			checkMovementIterations=0;
			inputAxis=Vector3.zero;
			return;
		}
		
		RaycastHit hit;
		float angle;
		float checkRadius=0.5f*colliderSize;
		
		
		// With a 0.06 step and collider 0.75, the cast starts 0.03 ahead of and 0.03 below the
		// sphere center, which sits 0.375 up, and ends at that center.
		Vector3 from = transform.position+(transform.up*colliderSize*0.5f)+inputAxis*0.5f-(transform.up*inputAxis.magnitude*0.5f);
		Vector3 to = transform.position+(transform.up*colliderSize*0.5f);
		
		// Check for inclines or decline in walk direction when player is not attached to ground
		if (HelperFunctions.SphereRingcast(checkRadius,skinWidth,from,to,4,out hit,Vector3.Cross(transform.up,inputAxis),ignoreLayer)) {
			// make normal more visible in editor
			Debug.DrawLine(hit.point,hit.point+(hit.normal*1f),Color.gray,10);
			// Both vectors are flattened into the vertical plane of the move, so their angle tells
			// whether the surface faces along, against or across the step.
			Vector3 axisProjected=HelperFunctions.ProjectOntoPlane(inputAxis,Vector3.Cross(inputAxis,transform.up));
			Vector3 normalProjected=HelperFunctions.ProjectOntoPlane(hit.normal,Vector3.Cross(inputAxis,transform.up));
			angle=Vector3.Angle(hit.normal,Vector3.forward);
			// Only Walkable surfaces inside the slope band are followed; anything else is slid
			// along in the else branch.
			if (hit.collider.tag=="Walkable" && angle>=maxSlopeDegree && angle<=(180.0f-maxSlopeDegree)) {
				// With the default threshold 10, the cases split at 80 and 100 degrees. Below 80
				// is a decline, above 100 an incline, and in between the ground counts as level.
				if (Vector3.Angle(axisProjected,normalProjected)<90-rotationThreshold) {
					// decline ends
					walkState=WalkState.WALKDOWN;
					Plane relativePlane=new Plane(transform.position,inputAxis);
					if (relativePlane.GetSide(hit.point)) {
						// rotate over ground
						newUp=HelperFunctions.ConstantSlerp(newUp,hit.normal,rotationSpeedDown);
						if (Physics.CheckSphere(transform.position+(0.5f*colliderSize*newUp),colliderSize*0.5f,ignoreLayer))
							newUp=transform.up;
						// The step aims at skinWidth above the hit and, unlike the other two
						// cases, is not clamped to the original step length.
						inputAxis=(hit.point+(newUp*skinWidth))-transform.position;
						Debug.DrawLine(transform.position,transform.position+inputAxis,Color.yellow,5);
					}
				} else if (Vector3.Angle(axisProjected,normalProjected)>90+rotationThreshold) {
					// incline begins
					walkState=WalkState.WALKUP;
					// The plane is raised skinWidth off the surface. A ray from the sphere point
					// nearest the surface, along the step, gives the distance at which the walker
					// meets the incline.
					Plane hitPlane=new Plane(hit.normal,hit.point+(hit.normal*skinWidth));
					Vector3 polePosition = transform.position+transform.up*colliderSize*0.5f-hit.normal*colliderSize*0.5f;
					float enter;
					hitPlane.Raycast(new Ray(polePosition,inputAxis),out enter);
					Vector3 vectorToHit = inputAxis.normalized*enter;
					newUp=HelperFunctions.ConstantSlerp(newUp,hit.normal,rotationSpeedUp);
					// Re-aims the step so the sphere, once tilted to newUp, sits at that contact,
					// without growing past the original length.
					inputAxis = Vector3.ClampMagnitude(((vectorToHit+transform.up*colliderSize*0.5f)-(newUp*colliderSize*0.5f)),inputAxis.magnitude);
					
					Debug.DrawLine(transform.position,transform.position+inputAxis,Color.green,5);
					Debug.DrawLine(transform.position,transform.position+inputAxis.normalized*enter,Color.magenta,5);
				} else {
					// normal walking in range of slopes and not over decline
					Plane relativePlane=new Plane(transform.position,inputAxis);
					if (relativePlane.GetSide(hit.point)) {
						// rotate over ground
						newUp=HelperFunctions.ConstantSlerp(newUp,hit.normal,rotationSpeedDown);
						inputAxis=Vector3.ClampMagnitude((hit.point+(hit.normal*skinWidth))-transform.position,inputAxis.magnitude);
						Debug.DrawLine(transform.position,transform.position+inputAxis,Color.blue,5);
					}
				}
			} else {
				// Removes the part of the step pointing toward the hit, measured flat in the
				// walker's plane, so the walker slides along the obstacle; then it checks the new
				// step.
				Vector3 loopNormal=HelperFunctions.ProjectOntoPlane((transform.position-hit.point),transform.up);
				inputAxis=HelperFunctions.ProjectOntoPlane(inputAxis,loopNormal);
				// check new path
				checkMovement();
			}
		}
	}
	#endregion
	#region walk state functions
	public void startWalking() {
		walkState=WalkState.WALK;
		if (stopped) {
			stopped=false;
		}
	}
	
	/// <summary>
	/// The stopped guard makes the idle switch run once per stop rather than on every frame without
	/// input.
	/// </summary>
	public void stopWalking() {
		if (!stopped) {
			stopped=true;
			walkState=WalkState.NONE;
			setAnimations();
		}
	}
	
	public void stopWalking(Gamestate state) {
		if (state!=Gamestate.LOOP)
			stopWalking();
	}
	#endregion
	#region animation functions
	void setAnimations() {
		if (walkState==WalkState.WALK) {
			walkingCharacter.playAnimation(walkAnimation,false,false,0.2f);
		} else if (walkState==WalkState.WALKUP) {
			walkingCharacter.playAnimation(walkUpAnimation,false,false,0.2f);
		} else if (walkState==WalkState.WALKDOWN) {
			walkingCharacter.playAnimation(walkDownAnimation,false,false,0.2f);
		} else{
			// The idle animation is only chosen while a walking animation is still playing, so an
			// idle already running is not restarted. If space above the body is blocked, the
			// crouching idle is used.
			if (walkingCharacter.isPlayingAnimation(walkAnimation) 
				|| walkingCharacter.isPlayingAnimation(walkUpAnimation)
				|| walkingCharacter.isPlayingAnimation(walkDownAnimation)) {
				if (walkingCharacter.isBlocked(this.transform.position+(transform.up*walkingCharacter.colliderSize*0.5f),this.transform.position+(transform.up*walkingCharacter.colliderSize*1.0f),walkingCharacter.colliderSize*0.3f,ignoreLayer)
				) {
					walkingCharacter.playAnimation(idleAnimationCrouch,false,false,0.2f);
				} else {
					walkingCharacter.playAnimation(idleAnimation,false,false,0.2f);
				}
			}
		}
	}
	#endregion

	
	public void OnDestroy() {
		Manager.stateChanged-=stopWalking;
	}
}
