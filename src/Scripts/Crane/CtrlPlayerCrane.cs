using UnityEngine;

/// <summary>
/// A state machine that moves the crane one step per tick through seek, lower, grab or release,
/// lift and stuck.
/// </summary>
public class CtrlPlayerCrane : CtrlBase
{
	//--- References ---
	public Crane craneComponent;
	public CtrlFinite craneStartActionChain;
	public CtrlFinite craneStopActionChain;
	
	//--- Attributes ---
	CraneNode cachedTargetNode;
	RecursivePathFinder cranePathFinder = new RecursivePathFinder();
	
	//--- Methods ---
	
	//--- Monobehaviour methods ---
	public void closeCrane()
	{
		isTicking = false;
	}
	
	public void Start()
	{
		if(craneComponent == null)
		{
			craneComponent = GetComponent<Crane>();
		}

		ninjaStop();
		
		Manager.playerControllers.Add(this);
	}
	
	public override void started()
	{
		if(craneStartActionChain != null)
		{
			Manager.hookTriggerController(craneStartActionChain);
		}
	}
	
	public override void stopped()
	{
		stopAllSounds();
		
		if(craneStopActionChain != null)
		{
			Manager.hookTriggerController(craneStopActionChain);
		}
	}
	
	public override void ticked()
	{
		//State machine 
		switch(craneComponent.state)
		{
		// Both checks run in the same tick. If the lever is pulled and the target changed, SEEKING
		// wins because it is set last.
		case Cranestate.WAITING:
			//If there is a selected target node
			if(craneComponent.loweringLeverPulled)
			{
				changeState(Cranestate.LOWERING);
			}
			
			if(checkTarget())
			{
				//Start movement
				changeState(Cranestate.SEEKING);
			}
		break;
		
		
		
		
		
		case Cranestate.SEEKING:
			//Check to see if we are close enough to the node to move to the next
			if(Vector3.Distance(craneComponent.transform.position, craneComponent.currentNode.transform.position) > craneComponent.craneSpeed * Time.deltaTime)
			{
				//We are not close enough to the node, just move toward it
				craneComponent.transform.position += (craneComponent.currentNode.transform.position - craneComponent.transform.position).normalized * craneComponent.craneSpeed * Time.deltaTime;
			}
			else
			{
				//We are close enough, move to the next node in the chain
				craneComponent.transform.position = craneComponent.currentNode.transform.position;
				
				//Check if we have changed the target node while the crane was moving
				checkTarget();
				
				if(craneComponent.currentNode != craneComponent.targetNode)
				{
					//There are more nodes in the path, so lets get to the next
					craneComponent.currentNode = cranePathFinder.getNext(craneComponent.currentNode) as CraneNode;
				}
				else
				{
					//We are at the end, we finished seeking
					changeState(Cranestate.WAITING);
				}
			}
		break;
		
		
		
		
		
		
		
		
		case Cranestate.LOWERING:
			//determine how far we have to lower the grappler
			float lowerDistance = Mathf.Max((craneComponent.currentNode.stackHeight + (craneComponent.carryingLoad == null ? 0 : craneComponent.carryingLoad.height)) - 0.3f, 0.6f);
			
			//Move the crappler down
			if(moveGrappler(craneComponent.transform.position - craneComponent.transform.up * (craneComponent.currentNode.groundHeight - lowerDistance)))
			{
				//We got to the bottom, start dropping or picking up
				if(craneComponent.carryingLoad != null)
				{
					//We are trying to drop a load, check to see if we can add to the pile
					if(!craneComponent.currentNode.hasLoad() || craneComponent.currentNode.getTopLoad().canAddOnTop())
					{
						playSound(craneComponent.soundHitCrane);
						
						changeState(Cranestate.RELEASING);
						
						if(craneComponent.carryingLoad.releaseActionChain != null)
						{
							Manager.hookTriggerController(craneComponent.carryingLoad.releaseActionChain);
						}
					}
					else
					{
						//We can't drop this load here, save some time
						changeState(Cranestate.LIFTING);
					}
				}
				else if(craneComponent.currentNode.hasLoad())
				{
					//There is not load, check to see if there is a load at the current location
					craneComponent.carryingLoad = craneComponent.currentNode.takeLoad();
					
					if(craneComponent.carryingLoad.grabActionChain != null)
					{
						Manager.hookTriggerController(craneComponent.carryingLoad.grabActionChain);
					}
					
					//start the grappler animation
					changeState(Cranestate.GRABING);
				}
				else
				{
					//There is not a load at the current position, save some time
					changeState(Cranestate.LIFTING);
				}
			}
		break;
		
		
		
		
		
		
		
		
		
		
		case Cranestate.LIFTING:
			//Lift the grappler to the top
			//Check to see if we are stuck
			if(craneComponent.carryingLoad != null && craneComponent.carryingLoad.GetType() == typeof(StuckCraneLoad))
			{
				//We are a stuck load...Stop when the load is higher than the cranes
				if(moveGrappler(craneComponent.transform.position - ((StuckCraneLoad)craneComponent.carryingLoad).stuckHeight * Vector3.up))
				{
					//The crane is done lifting this load, do the stuck load specific actions
					if(((StuckCraneLoad)craneComponent.carryingLoad).stuckActionChain != null)
					{
						Manager.hookTriggerController(((StuckCraneLoad)craneComponent.carryingLoad).stuckActionChain);
					}
					
					changeState(Cranestate.STUCK);
				}
			}
			else if(moveGrappler(craneComponent.transform.position))
			{
				//The position of the grappler messes up the positioning of things on the crane
				changeState(Cranestate.WAITING);
			}
		break;
		
		
		
		
		
		
		
		
		case Cranestate.GRABING:
			// The load is parented to the grappler only after the grappler has fully closed to the
			// load's percentage.
			if(closeGrappler(craneComponent.carryingLoad.crapplerClosePercent))
			{
				//Grappler has been excluded, move to the lift phase and let child
				craneComponent.carryingLoad.gameObject.transform.parent = craneComponent.grappler.gameObject.transform;
				playSound(craneComponent.soundHitCrane);
				
				changeState(Cranestate.LIFTING);
			}
		break;
		
		
		
		
		
		
		case Cranestate.RELEASING:
			// carryingLoad is read for reparenting and addLoad before it is cleared, so this order
			// must hold.
			if(closeGrappler(0.0f))
			{
				//Grappler has been excluded, move to the lift phase and let child
				craneComponent.carryingLoad.gameObject.transform.parent = craneComponent.currentNode.gameObject.transform;
				craneComponent.currentNode.addLoad(craneComponent.carryingLoad);
				craneComponent.carryingLoad = null;
				changeState(Cranestate.LIFTING);
			}
		break;
		
		
		
		
		
		case Cranestate.STUCK:
			//Cant do anything if we end up getting STUCK, return to the lifting phase
			if(craneComponent.targetNode != cachedTargetNode)
			{
				//Change the target, we are no longer stuck
				if(craneComponent.carryingLoad != null && craneComponent.carryingLoad.GetType() == typeof(StuckCraneLoad) && ((StuckCraneLoad)craneComponent.carryingLoad).stuckMoveActionChain != null)
				{
					Manager.hookTriggerController(((StuckCraneLoad)craneComponent.carryingLoad).stuckMoveActionChain);
				}
				
				craneComponent.targetNode = cachedTargetNode;
			}
			
			if(craneComponent.loweringLeverPulled)
			{
				changeState(Cranestate.LOWERING);
			}
		break;
		}
		
		
		// The lever acts as a one-tick pulse. It is cleared every tick, whether a state used it or
		// not.
		craneComponent.loweringLeverPulled = false;
	}
	
	//--- Utility methods ---
	bool checkTarget()
	{
		// Returns true only on the tick the target changes. Updating the cache means the path is
		// calculated once per change.
		if(craneComponent.targetNode != cachedTargetNode)
		{
			//Crane has changed its targetNode, need to recalculate path
			cachedTargetNode = craneComponent.targetNode;
			
			cranePathFinder.calculatePath(craneComponent.currentNode, craneComponent.targetNode, craneComponent.cranePathNodes);
			
			//Start a movement
			return true;
		}
		
		return false;
	}
	
	bool moveGrappler(Vector3 targetPosition)
	{
		//Move the grappler towards the target position
		//If its close enough, just sit it to the value
		Vector3 grapplerPosition = craneComponent.grappler.transform.position;
			
		// Returns true only once the grappler sits exactly on the target.
		if(Vector3.Distance(targetPosition, grapplerPosition) > craneComponent.grapplerSpeed * Time.deltaTime)
		{
			craneComponent.grappler.transform.position += (targetPosition - grapplerPosition).normalized * craneComponent.grapplerSpeed * Time.deltaTime;
			return false;
		}
		
		craneComponent.grappler.transform.position = targetPosition;
		
		return true;
	}
	
	bool closeGrappler(float targetPercent)
	{
		float grapplerPercent = craneComponent.grappler.percentClosed;
			
		// Moves toward the target percentage from either side, and snaps once within one frame's
		// step.
		if(Mathf.Abs(targetPercent - grapplerPercent) > craneComponent.grappler.closingSpeed * Time.deltaTime)
		{
			craneComponent.grappler.percentClosed += Mathf.Sign(targetPercent - grapplerPercent) * craneComponent.grappler.closingSpeed * Time.deltaTime;
			return false;
		}
		
		craneComponent.grappler.percentClosed = targetPercent;
		
		return true;
	}
	
	void changeState(Cranestate inNewState)
	{
		// All loops stop first, so only the new state's sound plays. WAITING, RELEASING and STUCK
		// start none.
		stopAllSounds();
		
		switch(inNewState)
		{
			case Cranestate.WAITING:
				break;
			case Cranestate.SEEKING:
				if(craneComponent.soundMoveCrane != null)
				{
					craneComponent.soundMoveCrane.play();
				}
				break;
			case Cranestate.LOWERING:
				if(craneComponent.soundVerticalCraneDown != null)
				{
					craneComponent.soundVerticalCraneDown.play();
				}
				break;
			case Cranestate.LIFTING:
				if(craneComponent.soundVerticalCraneUp != null)
				{
					craneComponent.soundVerticalCraneUp.play();
				}
				break;
			case Cranestate.GRABING:
				if(craneComponent.soundVerticalCraneGrab != null)
				{
					craneComponent.soundVerticalCraneGrab.play();
				}
				break;
		}

		craneComponent.state = inNewState;
	}
	
	void playSound(string inSound)
	{
		// An invalid ID plays nothing and is logged both to the Unity console and to the game
		// logger.
		if(AudioController.IsValidAudioID(inSound))
		{
			AudioController.Play(inSound);
		}
		else
		{
			Debug.LogError("invalid audio ID: " + inSound);
			Manager.logger.error("audio item " + inSound + " is not valid", this);
		}
	}
	
	void stopAllSounds()
	{
		if(craneComponent.soundMoveCrane != null)
		{
			craneComponent.soundMoveCrane.stop();
		}
		
		if(craneComponent.soundVerticalCraneDown != null)
		{
			craneComponent.soundVerticalCraneDown.stop();
		}
		
		if(craneComponent.soundVerticalCraneUp != null)
		{
			craneComponent.soundVerticalCraneUp.stop();
		}
		
		if(craneComponent.soundVerticalCraneGrab != null)
		{
			craneComponent.soundVerticalCraneGrab.stop();
		}
	}
}
