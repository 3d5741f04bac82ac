using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs each speaker's bubble through HIDDEN, OPENING, SHOWING, CLOSING and back to HIDDEN, or
/// HIDDEN, SHOWING, HIDDEN without animations, and picks a corner when bubbles overlap.
/// </summary>
public class CtrlSpeechBubbles : CtrlBase {
	public	List<Speaker>	speakers					= new List<Speaker>();
			Speaker			processingSpeaker;
			Camera			guiCamera;
	public	float			effectSpeed					= 1f;
	public	string			bubbleOpenSound				= "openBubble_01";
			Bounds			boundsCacheIntersection;
			Bounds			boundsCachePlayer;
			Bounds			boundsCachePOI;
			Bounds			boundsCacheInventory;
			GameObject		playerHead;
	private	float			bubbleCollisionSizeFactor	= 0.9f;
	private	float			bubbleCollisionCheckSizeFactor=0.8f;
	private	float			bubbleCollisionSizeOffset	= 0.05f;
	/// <summary>
	/// Scores used to rank the four corners; e.g. an on-screen top-right in the last-used corner
	/// with no overlaps scores 10 + 1 + 2 = 13.
	/// </summary>
	private	int				evalTopValue				= 1;
	private	int				evalLastPosValue			= 2;
	private	int				evalOnscreenValue			= 10;
	private	int				evalIntersectionBubbleValue	= -10;
	private	int				evalIntersectionPlayerValue	= -6;
	private	int				evalIntersectionPOIValue	= -8;
	private	int				evalIntersectionInventoryValue=-12;
	/// <summary>
	/// The large z depth makes these boxes overlap bubbles whatever their depth.
	/// </summary>
	private	Vector3			playerSize					= new Vector3(0.2f,0.2f,999f);
	private	Vector3			itemSize					= new Vector3(0.2f,0.2f,999f);

	public void Awake()
	{
		// Registered in Awake so other objects can reach it before Start runs.
		Manager.speechBubbleController	= this;
	}

	public void Start ()
	{
		guiCamera	= Manager.guiCamera.camera;
		// Needs the player speaker and its headbone to exist by Start.
		playerHead	= Manager.player.getSpeakerComponent().headbone.gameObject;
	}
	
	public override void started() { }

	public override void ticked()
	{
		// we need to dynamically update the list
		for(var index=speakers.Count-1; index >= 0; index--)
		{	
			// Iterating backwards lets RemoveAt drop destroyed speakers without skipping the next
			// entry.
			processingSpeaker	= speakers[index];

			// check for destroyed speakers
			if(processingSpeaker == null)
			{
				speakers.RemoveAt(index);
				continue;
			}

			// handle bubbles on the speaker
			switch(processingSpeaker.state)
			{
				// displayDuration above 0 counts down; at or below -1 it never expires, since
				// subtracting deltaTime keeps it below -1; a value between -1 and 0 counts as
				// expired.
				case BubbleState.HIDDEN:
					// prepare the bubble
					if(processingSpeaker.isSuppressed() == false && (processingSpeaker.displayDuration > 0f || processingSpeaker.displayDuration <= -1f))
					{
						// create the objects
						if(processingSpeaker.bubbleSpriteObj == null)
						{
							initializeBubbleObjects(processingSpeaker);
						}

						// check if the number of images is the same
						if(processingSpeaker.bubble.imageLayerCount != processingSpeaker.imageLayerCount)
						{
							updateContentSpriteCount(processingSpeaker);
						}

						// set the initial position of the bubble
						processingSpeaker.bubbleOrientationH			= BubbleOrientationH.RIGHT;
						processingSpeaker.bubbleOrientationV			= BubbleOrientationV.TOP;
						processingSpeaker.bubbleOffsetDirectionMultiplier	= new Vector3(1f,1f,1f);
						setBubbleSprites(processingSpeaker);
						updateContentPosition(processingSpeaker);
						// Called for its side effect of updating the bleeding flags; the result is
						// ignored.
						isBubbleOnScreen(processingSpeaker);

						// set initial bubble position relative to the player
						processingSpeaker.maxBubbleOffset = new Vector3(
									processingSpeaker.bubbleSpriteObj.GetBounds().size.x / 2f - processingSpeaker.bubbleSpriteObj.GetBounds().center.x + processingSpeaker.headOffset.x,
									processingSpeaker.bubbleSpriteObj.GetBounds().size.y / 2f - processingSpeaker.bubbleSpriteObj.GetBounds().center.y + processingSpeaker.headOffset.y,
									45f);
						// e.g. a bubble 2 wide with bounds centre x 0.2 and head offset x 0.1 sits
						// 1 - 0.2 + 0.1 = 0.9 to the side; z is fixed at 45.
						processingSpeaker.currentBubbleOffset	= processingSpeaker.maxBubbleOffset;
						setBubblePosition(processingSpeaker);

						// only update orientation if there is more than one person speaking
						if(isOnlySpeakerActive(processingSpeaker) == false)
						{
							// Reuses the orientation this speaker's previous bubble ended in.
							processingSpeaker.bubbleOrientationH			= processingSpeaker.prefBubbleOrientationH;
							processingSpeaker.bubbleOrientationV			= processingSpeaker.prefBubbleOrientationV;
							updateBubbleOrientation(processingSpeaker);
						}

						// activate bubble
						if(processingSpeaker.displayAnimations)
						{
							// Starts almost invisible; OPENING grows it to full scale.
							processingSpeaker.bubbleSpriteObj.gameObject.transform.localScale	= new Vector3(0.01f,0.01f,0.01f);
							AudioController.Play(bubbleOpenSound);
							processingSpeaker.state	= BubbleState.OPENING;
						} else {
							processingSpeaker.state	= BubbleState.SHOWING;
						}

						processingSpeaker.bubbleSpriteObj.gameObject.SetActive(true);
						// SHOWING closes the bubble as soon as bubbleId no longer matches this
						// snapshot, so a new bubble replaces the current one.
						processingSpeaker.displayId	= processingSpeaker.bubbleId;
						processingSpeaker.setDisplaying(true);
					}else{
						// stop displaying it as it expired
						processingSpeaker.setDisplaying(false);
					}
					break;

				case BubbleState.OPENING:
					// update the position for it to follow the speaker
					setBubblePosition(processingSpeaker);

					// update animation of speech bubble content
					updateBubbleAnimation(processingSpeaker);

					// update cached bounds
					updateFullSizeCache(processingSpeaker);

					// start the opening animation
					if(processingSpeaker.effectCounter < 1f)
					{
						// The counter goes from 0 to 1 at effectSpeed per second; at 1 the opening
						// takes about one second.
						processingSpeaker.effectCounter								+= effectSpeed * Time.deltaTime;
						processingSpeaker.bubbleSpriteObj.gameObject.transform.localScale	= Mathfx.Berp(new Vector3(0f,0f,0f) , Vector3.one, processingSpeaker.effectCounter);
					} else {
						// pop up animation over
						processingSpeaker.effectCounter	= 0f;
						processingSpeaker.state			= BubbleState.SHOWING;
					}
					break;
					
				case BubbleState.SHOWING:
					// update the position for it to follow the speaker
					setBubblePosition(processingSpeaker);

					// update animation of speech bubble content
					updateBubbleAnimation(processingSpeaker);

					// update cached bounds
					updateFullSizeCache(processingSpeaker);

					// keep showing the bubble while it has not expired, is not muted and is still the current one
					if(processingSpeaker.isSuppressed() == false && (processingSpeaker.displayDuration > 0f || processingSpeaker.displayDuration <= -1f) && processingSpeaker.displayId == processingSpeaker.bubbleId)
					{					
						// Unlimited durations keep dropping below -1 and so stay unlimited.
						processingSpeaker.displayDuration	-= Time.deltaTime;
					}else{
						if(processingSpeaker.displayAnimations)
						{
							processingSpeaker.state	= BubbleState.CLOSING;
						} else {
							processingSpeaker.bubbleSpriteObj.gameObject.SetActive(false);
							processingSpeaker.state	= BubbleState.HIDDEN;
						}
					}
					break;

				case BubbleState.CLOSING:
					// update the position for it to follow the speaker
					setBubblePosition(processingSpeaker);

					// update animation of speech bubble content
					updateBubbleAnimation(processingSpeaker);

					// update cached bounds
					updateFullSizeCache(processingSpeaker);

					// start the closing animation
					if(processingSpeaker.effectCounter < 1f)
					{
						processingSpeaker.effectCounter		+= effectSpeed * Time.deltaTime;
						// The factor 2 shrinks the bubble to zero by counter 0.5; Lerp clamps, so
						// it stays at zero until the counter reaches 1.
						processingSpeaker.bubbleSpriteObj.gameObject.transform.localScale		= Vector3.Lerp(Vector3.one , new Vector3(0f,0f,0f), processingSpeaker.effectCounter * 2f);
					} else {
						// pop down animation over, disable it and update interal state
						processingSpeaker.effectCounter						= 0f;
						processingSpeaker.state								= BubbleState.HIDDEN;
						processingSpeaker.bubbleSpriteObj.gameObject.SetActive(false);

						// set the orientation for the next bubble
						processingSpeaker.prefBubbleOrientationH	= processingSpeaker.bubbleOrientationH;
						processingSpeaker.prefBubbleOrientationV	= processingSpeaker.bubbleOrientationV;

						// reset cycle
						processingSpeaker.bubble.cycleId	= 0;
						processingSpeaker.bubble.cycleTimer	= 0f;
					}
					break;
			}
		}
		
		// check for collisions and layout the bubbles appropriately if the player is not moving
		if(Manager.player.isMoving == false)
		{
			// Layout runs only while the player stands still.
			checkBubbleVisibility();
		}
	}

	private void updateBubbleAnimation(Speaker speaker) 
	{
		// only do something if we got an array with bubbles
		if(speaker.bubble.contentSprite.Length > 1) {

			// increment timer
			if(speaker.bubble.cycleTimer > 1f) {
				// Wraps back to the first sprite; with three sprites the ids run 0, 1, 2, 0.
				speaker.bubble.cycleId		= speaker.bubble.cycleId + 1 >= speaker.bubble.contentSprite.Length ? 0 : speaker.bubble.cycleId + 1;
				setBubbleSprites(speaker);	// as we use the lastPositioned orientation we do not need to worry about the suffix
				speaker.bubble.cycleTimer	= 0f;
			} else {
				speaker.bubble.cycleTimer	+= Time.deltaTime * speaker.bubble.cycleSpeed;
			}
		}
	}

	private void setBubbleSprites(Speaker inSpeaker)
	{
		inSpeaker.bubbleSpriteObj.SetSprite(inSpeaker.bubble.bubbleSprite + getBubbleSuffix(inSpeaker));
		try{
			// Single Image
			if(processingSpeaker.imageLayerCount == 1)
			{
				// One layer cycles through contentSprite by cycleId; several layers take one
				// sprite each by layer index, so contentSprite needs at least as many entries, or
				// the error below is logged.
				inSpeaker.contentSpriteObjs[0].spriteId	= inSpeaker.contentSpriteObjs[0].GetSpriteIdByName(inSpeaker.bubble.contentSprite[inSpeaker.bubble.cycleId]);
			}else{
				// Multi Image
				for(var index=0;index<processingSpeaker.imageLayerCount;index++)
				{
					inSpeaker.contentSpriteObjs[index].spriteId	= inSpeaker.contentSpriteObjs[index].GetSpriteIdByName(inSpeaker.bubble.contentSprite[index]);
				}
			}
		}catch{
			Manager.logger.error("Can not access speaker bubble content.",this);
			
			// double debug as the editor does not show reference name
			Debug.LogError("Can not access speaker bubble content." + inSpeaker.name);
		}
	}

	private void setBubblePosition(Speaker inSpeaker)
	{
		if(inSpeaker.headbone != null)
		{
			// add an offset from the main camera
			if(inSpeaker.headbone.transform.position.z >= Manager.ctrlPlayerCam.camera.transform.position.z)
			{
				// The head is projected through the main camera into GUI camera space; the
				// direction multiplier flips the offset per corner while z is never flipped. Heads
				// behind the player camera's z leave the bubble where it was.
				inSpeaker.bubbleSpriteObj.transform.position	= guiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(inSpeaker.headbone.position)) + new Vector3(inSpeaker.currentBubbleOffset.x * inSpeaker.bubbleOffsetDirectionMultiplier.x, inSpeaker.currentBubbleOffset.y * inSpeaker.bubbleOffsetDirectionMultiplier.y, inSpeaker.currentBubbleOffset.z);
			}
		} else {
			// Muted and logged again on every call until a headbone is set.
			inSpeaker.mute();
			Debug.LogError("Speaker has no headbone: " + inSpeaker.ToString());
			Manager.logger.error("Speaker has no headbone: " + inSpeaker.ToString(), this);
		}

		// jump positions need to be updated to avoid dysnc issues on movement only
		updateFullSizeCache(inSpeaker);
	}

	private void initializeBubbleObjects(Speaker speaker)
	{
		// create the bubble
		speaker.bubbleSpriteObj							= Instantiate(speaker.speechBubble) as tk2dSprite;
		speaker.bubbleSpriteObj.transform.parent		= guiCamera.transform;
		speaker.bubbleSpriteObj.transform.position		= new Vector3(0,0,45f);
		speaker.bubbleSpriteObj.gameObject.layer		= 8;
		speaker.bubbleSpriteObj.color					= speaker.bubbleBackgroundColor;
	}

	private void updateContentSpriteCount(Speaker speaker)
	{
		// create more images if necessary
		if(speaker.bubble.imageLayerCount > speaker.contentSpriteObjs.Count)
		{
			// create all the missing layers
			for(var index=speaker.contentSpriteObjs.Count+1;index<=speaker.bubble.imageLayerCount;index++)
			{
				// Runs imageLayerCount - Count times; e.g. 1 existing layer and 3 wanted creates
				// 2.
				tk2dSprite tempSprite						= Instantiate(speaker.speechBubbleContent) as tk2dSprite;
				tempSprite.transform.parent					= speaker.bubbleSpriteObj.transform;
				tempSprite.transform.localScale				= new Vector3(1f,1f,1f);
				// Slightly negative z keeps the content in front of the bubble sprite.
				tempSprite.transform.localPosition			= new Vector3(0f,0f,-0.1f);
				tempSprite.gameObject.layer					= 8;
				speaker.contentSpriteObjs.Add(tempSprite);
			}
		}
		
		// update the local image layer count
		processingSpeaker.imageLayerCount						= speaker.bubble.imageLayerCount;
		
		// update which sprites are active
		for(var index=0;index<speaker.contentSpriteObjs.Count;index++)
		{
			// Surplus layers are deactivated, not destroyed, so a later bubble with more layers
			// reuses them.
			if(index < processingSpeaker.imageLayerCount)
			{
				speaker.contentSpriteObjs[index].gameObject.SetActive(true);
			}else{
				speaker.contentSpriteObjs[index].gameObject.SetActive(false);
			}
		}
	}

	private void checkBubbleVisibility()
	{
		// create bounding boxes once for the player, inventory and POI so we don't have to create them again for every single bubble
		boundsCachePlayer			= new Bounds(guiCamera.ScreenToWorldPoint(Manager.ctrlPlayerCam.camera.WorldToScreenPoint(playerHead.transform.position)), playerSize);
		
		// Point of interest
		boundsCachePOI				= new Bounds(Vector3.zero,Vector3.zero);
		if(Manager.perceptionController.getSelector().hasSelection())
		{
			boundsCachePOI			= new Bounds(guiCamera.ScreenToWorldPoint(Manager.ctrlPlayerCam.camera.WorldToScreenPoint(Manager.perceptionController.getSelector().getSelected().transform.position)), itemSize);
		}
		
		// Inventory
		boundsCacheInventory		= new Bounds(Vector3.zero,Vector3.zero);
		if(Manager.inventory.isOpen() && Manager.inventory.inventoryCollider != null)
		{
			// The inventory box is shrunk to 80% so bubbles may touch its edges.
			boundsCacheInventory	= new Bounds(Manager.inventory.inventoryCollider.bounds.center, Manager.inventory.inventoryCollider.bounds.size * 0.8f);
		}

		// debug draw bounds
		debugDrawBounds(boundsCachePlayer,Color.magenta,0.1f);
		debugDrawBounds(boundsCachePOI,Color.cyan,0.1f);
		debugDrawBounds(boundsCacheInventory,Color.black,0.1f);

		// iterate over all the bubbles per speaker
		for(var index=0;index<speakers.Count;index++)
		{
			// ignore those that are hidden
			if(speakers[index].isDisplaying() == false)
			{
				continue;
			}
			
			// create cache of current position that is used for collision checks with all other bubbles
			speakers[index].boundsCacheBubble	= new Bounds(speakers[index].fullSizeBoundsCache.center, bubbleCollisionCheckSizeFactor * (speakers[index].fullSizeBoundsCache.size + new Vector3(0f,0f,999f))); // add z to make the bounds intersect in the 3rd dimension
			debugDrawBounds(speakers[index].boundsCacheBubble,Color.green,1f);

			// do not calculate if we do not need to
			var lastPositionOk	= true;
			// These checks use the 0.8 factor while scoring uses 0.9, so a bubble keeps its place
			// with less clearance than a newly picked corner needs. isBubbleOnScreen runs first
			// and refreshes the bleeding flags.
			if(isBubbleOnScreen(speakers[index]) == false || hasPlayerIntersection(speakers[index]) || hasPOIIntersection(speakers[index]) || hasInventoryIntersection(speakers[index]))
			{
				lastPositionOk	= false;
			}

			if(lastPositionOk)
			{
				for(var idx=0;idx<speakers.Count;idx++)
				{
					// check against other bubbles that are active
					if(speakers[idx].isDisplaying() && index != idx && hasBubbleIntersection(speakers[index], speakers[idx]))
					{
						lastPositionOk	= false;
					}
				}
			}
			
			if(lastPositionOk == false)
			{
				// Each corner is scored after actually moving the bubble there; only the top
				// corners get evalTopValue.
				var pos					= new BubblePositionEvaluation();
				var lastOrientationH	= speakers[index].bubbleOrientationH;
				var lastOrientationV	= speakers[index].bubbleOrientationV;

				// CHECK TOP RIGHT
				speakers[index].bubbleOrientationH			= BubbleOrientationH.RIGHT;
				speakers[index].bubbleOrientationV			= BubbleOrientationV.TOP;
				updateBubbleOrientation(speakers[index]);
				setBubblePosition(speakers[index]);
				speakers[index].boundsCacheBubble	        = new Bounds(speakers[index].fullSizeBoundsCache.center, bubbleCollisionSizeFactor * (speakers[index].fullSizeBoundsCache.size + new Vector3(0f,0f,999f))); // add z to make the bounds intersect in the 3rd dimension
				debugDrawBounds(speakers[index].boundsCacheBubble,new Color(1.0f,0f,0f),2f);
				pos.topRight								= evaluateBubblePosition(speakers[index]);
				pos.topRight								+= evalTopValue;
				if(lastOrientationH == BubbleOrientationH.RIGHT && lastOrientationV == BubbleOrientationV.TOP)
				{
					pos.topRight							+= evalLastPosValue;
				}
				
				// CHECK TOP LEFT
				speakers[index].bubbleOrientationH			= BubbleOrientationH.LEFT;
				speakers[index].bubbleOrientationV			= BubbleOrientationV.TOP;
				updateBubbleOrientation(speakers[index]);
				setBubblePosition(speakers[index]);
				speakers[index].boundsCacheBubble	        = new Bounds(speakers[index].fullSizeBoundsCache.center, bubbleCollisionSizeFactor * (speakers[index].fullSizeBoundsCache.size + new Vector3(0f,0f,999f))); // add z to make the bounds intersect in the 3rd dimension
				debugDrawBounds(speakers[index].boundsCacheBubble,new Color(1f,0.60784316f,0f),2f);
				pos.topLeft									= evaluateBubblePosition(speakers[index]);
				pos.topLeft									+= evalTopValue;
				if(lastOrientationH == BubbleOrientationH.LEFT && lastOrientationV == BubbleOrientationV.TOP)
				{
					pos.topLeft								+= evalLastPosValue;
				}
				
				// CHECK BOTTOM RIGHT
				speakers[index].bubbleOrientationH			= BubbleOrientationH.RIGHT;
				speakers[index].bubbleOrientationV			= BubbleOrientationV.BOTTOM;
				updateBubbleOrientation(speakers[index]);
				setBubblePosition(speakers[index]);
				speakers[index].boundsCacheBubble	        = new Bounds(speakers[index].fullSizeBoundsCache.center, bubbleCollisionSizeFactor * (speakers[index].fullSizeBoundsCache.size + new Vector3(0f,0f,999f))); // add z to make the bounds intersect in the 3rd dimension
				debugDrawBounds(speakers[index].boundsCacheBubble,new Color(0f,0f,1f),2f);
				pos.bottomRight								= evaluateBubblePosition(speakers[index]);
				if(lastOrientationH == BubbleOrientationH.RIGHT && lastOrientationV == BubbleOrientationV.BOTTOM)
				{
					pos.bottomRight							+= evalLastPosValue;
				}
				
				// CHECK BOTTOM LEFT
				speakers[index].bubbleOrientationH			= BubbleOrientationH.LEFT;
				speakers[index].bubbleOrientationV			= BubbleOrientationV.BOTTOM;
				updateBubbleOrientation(speakers[index]);
				setBubblePosition(speakers[index]);
				speakers[index].boundsCacheBubble	        = new Bounds(speakers[index].fullSizeBoundsCache.center, bubbleCollisionSizeFactor * (speakers[index].fullSizeBoundsCache.size + new Vector3(0f,0f,999f))); // add z to make the bounds intersect in the 3rd dimension
				debugDrawBounds(speakers[index].boundsCacheBubble,new Color(0f,0.60784316f,1f),2f);
				pos.bottomLeft								= evaluateBubblePosition(speakers[index]);
				if(lastOrientationH == BubbleOrientationH.LEFT && lastOrientationV == BubbleOrientationV.BOTTOM)
				{
					pos.bottomLeft							+= evalLastPosValue;
				}
				
				// Comparisons are strict, so a tie for best drops to the next candidate; if all
				// four scores are equal, bottom-left wins.
				if(pos.topRight > pos.topLeft && pos.topRight > pos.bottomLeft && pos.topRight > pos.bottomRight)
				{
					speakers[index].bubbleOrientationH		= BubbleOrientationH.RIGHT;
					speakers[index].bubbleOrientationV		= BubbleOrientationV.TOP;

				}else if(pos.topLeft > pos.bottomLeft && pos.topLeft > pos.bottomRight){

					speakers[index].bubbleOrientationH		= BubbleOrientationH.LEFT;
					speakers[index].bubbleOrientationV		= BubbleOrientationV.TOP;

				}else if(pos.bottomRight > pos.bottomLeft){

					speakers[index].bubbleOrientationH		= BubbleOrientationH.RIGHT;
					speakers[index].bubbleOrientationV		= BubbleOrientationV.BOTTOM;

				}else{
					
					speakers[index].bubbleOrientationH		= BubbleOrientationH.LEFT;
					speakers[index].bubbleOrientationV		= BubbleOrientationV.BOTTOM;
				}
				
				// update orientation to find the optimal one
				updateBubbleOrientation(speakers[index]);
				setBubblePosition(speakers[index]);
			}
		}
	}

	/// <summary>
	/// On screen +10, each overlapping visible bubble -10, player -6, point of interest -8,
	/// inventory -12; e.g. on screen over the player and one bubble gives 10 - 6 - 10 = -6.
	/// </summary>
	private int evaluateBubblePosition(Speaker inSpeaker)
	{
		var eval	= 0;
		if(isBubbleOnScreen(inSpeaker))
		{
			eval	+= evalOnscreenValue;
		}
		for(var sIndex=0;sIndex<speakers.Count;sIndex++)
		{
			if(speakers[sIndex].isDisplaying() && ((Speaker)speakers[sIndex]).Equals(inSpeaker) == false && hasBubbleIntersection(inSpeaker, speakers[sIndex]))
			{
				eval	+= evalIntersectionBubbleValue;
			}
		}
		if(hasPlayerIntersection(inSpeaker))
		{
			eval	+= evalIntersectionPlayerValue;
		}
		if(hasPOIIntersection(inSpeaker))
		{
			eval	+= evalIntersectionPOIValue;
		}
		if(hasInventoryIntersection(inSpeaker))
		{
			eval	+= evalIntersectionInventoryValue;
		}
		return eval;
	}

	private bool hasPlayerIntersection(Speaker inSpeaker)
	{
		return boundsCachePlayer.Intersects(inSpeaker.boundsCacheBubble);
	}

	private bool hasPOIIntersection(Speaker inSpeaker)
	{
		return boundsCachePOI.Intersects(inSpeaker.boundsCacheBubble);
	}

	private bool hasInventoryIntersection(Speaker inSpeaker)
	{
		return boundsCacheInventory.Intersects(inSpeaker.boundsCacheBubble);
	}

	private bool isBubbleOnScreen(Speaker inSpeaker)
	{
		// Viewport 0 to 1 with a 0.05 margin; e.g. a left edge at viewport x 0.03 marks the bubble
		// as bleeding left.
		var positionMin	= guiCamera.WorldToViewportPoint(inSpeaker.bubbleSpriteObj.transform.position + inSpeaker.bubbleSpriteObj.GetBounds().min);
		var positionMax	= guiCamera.WorldToViewportPoint(inSpeaker.bubbleSpriteObj.transform.position + inSpeaker.bubbleSpriteObj.GetBounds().max);
		
		inSpeaker.bleeding.bottom	= positionMin.y	< (0f + bubbleCollisionSizeOffset) ? true : false;
		inSpeaker.bleeding.left		= positionMin.x	< (0f + bubbleCollisionSizeOffset) ? true : false;
		inSpeaker.bleeding.top		= positionMax.y	> (1f - bubbleCollisionSizeOffset) ? true : false;
		inSpeaker.bleeding.right	= positionMax.x	> (1f - bubbleCollisionSizeOffset) ? true : false;

		return (inSpeaker.bleeding.isBleeding() == false);
	}
	
	private bool hasBubbleIntersection(Speaker inSpeaker, Speaker inOtherSpeaker)
	{
		// The other bubble's box is rebuilt from its full-size cache at 0.9 and compared with this
		// speaker's stored boundsCacheBubble.
		boundsCacheIntersection								= new Bounds(inOtherSpeaker.fullSizeBoundsCache.center, bubbleCollisionSizeFactor * (inOtherSpeaker.fullSizeBoundsCache.size + new Vector3(0f,0f,999f)));	// add z to make the bounds intersect in the 3rd dimension
		return boundsCacheIntersection.Intersects(inSpeaker.boundsCacheBubble);
	}

	private void updateBubbleImage(Speaker inSpeaker)
	{
		inSpeaker.bubbleSpriteObj.SetSprite(inSpeaker.bubble.bubbleSprite + getBubbleSuffix(inSpeaker));
	}

	private void updateBubbleOrientation(Speaker inSpeaker)
	{
		updateBubbleImage(inSpeaker);
		updateContentPosition(inSpeaker);
		updateFullSizeCache(inSpeaker);

		// The multiplier signs match the corner: LEFT flips x, BOTTOM flips y.
		if(inSpeaker.bubbleOrientationH.Equals(BubbleOrientationH.LEFT) && inSpeaker.bubbleOrientationV.Equals(BubbleOrientationV.TOP))
		{
			// LEFT TOP
			inSpeaker.bubbleOffsetDirectionMultiplier	= new Vector3(-1f,1f,1f);
		} else if(inSpeaker.bubbleOrientationH.Equals(BubbleOrientationH.LEFT) && inSpeaker.bubbleOrientationV.Equals(BubbleOrientationV.BOTTOM)){
			// LEFT BOTTOM
			inSpeaker.bubbleOffsetDirectionMultiplier	= new Vector3(-1f,-1f,1f);
		} else if(inSpeaker.bubbleOrientationH.Equals(BubbleOrientationH.RIGHT) && inSpeaker.bubbleOrientationV.Equals(BubbleOrientationV.BOTTOM)){
			// RIGHT BOTTOM
			inSpeaker.bubbleOffsetDirectionMultiplier	= new Vector3(1f,-1f,1f);
		}else{
			// RIGHT TOP
			inSpeaker.bubbleOffsetDirectionMultiplier	= new Vector3(1f,1f,1f);
		}
	}
	
	private void updateContentPosition(Speaker inSpeaker)
	{
		// update content
		for(var index=0;index<inSpeaker.contentSpriteObjs.Count;index++)
		{
			// Aligns the content's untrimmed centre with the bubble's untrimmed centre, then
			// pushes it in front.
			inSpeaker.contentSpriteObjs[index].transform.localPosition		= - (inSpeaker.contentSpriteObjs[index].GetUntrimmedBounds().center - inSpeaker.bubbleSpriteObj.GetUntrimmedBounds().center);
			inSpeaker.contentSpriteObjs[index].transform.localPosition		+= new Vector3(0f,0f,-0.1f);
		}
	}

	private string getBubbleSuffix(Speaker inSpeaker)
	{
		if(inSpeaker.bubbleOrientationH.Equals(BubbleOrientationH.LEFT) && inSpeaker.bubbleOrientationV.Equals(BubbleOrientationV.TOP))
		{
			// The sprite collection needs bubbleSprite plus each of the four suffixes.
			return "_TL";
		} else if(inSpeaker.bubbleOrientationH.Equals(BubbleOrientationH.LEFT) && inSpeaker.bubbleOrientationV.Equals(BubbleOrientationV.BOTTOM)){
			return "_BL";
		} else if(inSpeaker.bubbleOrientationH.Equals(BubbleOrientationH.RIGHT) && inSpeaker.bubbleOrientationV.Equals(BubbleOrientationV.BOTTOM)){
			return "_BR";
		}
		return "_TR";
	}
	
	private void updateFullSizeCache(Speaker inSpeaker)
	{
		// update cached bounds at full scale
		var tempScale										= inSpeaker.bubbleSpriteObj.transform.localScale;
		inSpeaker.bubbleSpriteObj.transform.localScale		= Vector3.one;
		inSpeaker.fullSizeBoundsCache						= inSpeaker.bubbleSpriteObj.collider.bounds;
		inSpeaker.bubbleSpriteObj.transform.localScale		= tempScale;
	}

	// check if any of the speakers is not the target
	private bool isOnlySpeakerActive(Speaker inSpeaker)
	{
		// Also true when no other speaker is displaying, whether or not inSpeaker itself is
		// displaying.
		for(var index=speakers.Count-1; index >= 0; index--)
		{
			if(speakers[index].isDisplaying() && ((Speaker)speakers[index]).Equals(inSpeaker) == false)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Draws only the x/y outline at z 0, timed by inTime seconds.
	/// </summary>
	private void debugDrawBounds(Bounds inBounds, Color inColor, float inTime)
	{
		// debug draw box corners in world space
		Debug.DrawLine(new Vector3(inBounds.min.x,inBounds.min.y,0f),new Vector3(inBounds.min.x,inBounds.max.y,0f),inColor,inTime);
		Debug.DrawLine(new Vector3(inBounds.min.x,inBounds.max.y,0f),new Vector3(inBounds.max.x,inBounds.max.y,0f),inColor,inTime);
		Debug.DrawLine(new Vector3(inBounds.max.x,inBounds.max.y,0f),new Vector3(inBounds.max.x,inBounds.min.y,0f),inColor,inTime);
		Debug.DrawLine(new Vector3(inBounds.max.x,inBounds.min.y,0f),new Vector3(inBounds.min.x,inBounds.min.y,0f),inColor,inTime);		
	}
}
