using UnityEngine;

/// <summary>
/// Drives the bolt between the tesla and the player. On start it swaps items. While unlinked it
/// checks distance and obstacles. Once linked it copies receiver A's power to receiver B.
/// </summary>
public class CtrlReceiverLinker : CtrlBase
{
	public ReceiverLinker receiverLinker;

	private bool _boltPosSetToLinked;
	private int _linkPower;
	private bool _boltsActivated;
	
	private void Start()
	{
		Manager.nscControllers.Add(this);
		// Idle until started. breakConnection returns it to idle.
		isTicking = false;
	}
	
	public override void started ()
	{
		// Has Player the item?
		if(Manager.player.hasItem(receiverLinker.normalItem))
		{
			// Change Items
			Manager.player.addItem(receiverLinker.empoweredItem, true);
			// The empowered item is added before the normal item is removed.
			Manager.player.removeItem(receiverLinker.normalItem);
			
			// activate Bolts
			activateBolts();
			
			// Set Bolt positions
			setBoltPositions();
		}
		else
		{
			// Without the normal item the link fails at once and plays the break sound.
			breakConnection();
		}
	}
	
	/// <summary>
	/// The flag is set even when an effect is missing, so ticked does not retry every frame.
	/// </summary>
	private void activateBolts()
	{
		// Effects valid?
		if(receiverLinker.effectboltTesla != null && receiverLinker.effectboltPlayer != null)
		{
			// Activate
			receiverLinker.effectboltTesla.gameObject.SetActive(true);
			receiverLinker.effectboltPlayer.gameObject.SetActive(true);
		}
		
		_boltsActivated = true;
	}

	/// <summary>
	/// Runs only while ticking. A break in the unlinked branch stops further ticks.
	/// </summary>
	public override void ticked ()
	{
		// Linker not connected?
		if(! receiverLinker.linked)
		{
			// Activate bolts if they are not already
			if(! _boltsActivated)
			{
				activateBolts();
			}

			// too far away from tesla?
			if(Vector3.Distance(Manager.player.transform.position, receiverLinker.teslaObject.transform.position) > receiverLinker.boltDistance)
			{
				// Leaving boltDistance of the tesla breaks the link before any obstacle test.
				breakConnection();
				return;
			}
			else
			{
				// Two sphere casts run along the bolt. The wider obstacleDangerRadius finds a
				// nearby obstacle, and only then does the thinner obstacleBreakRadius decide
				// whether it hits. A hit breaks the link. A near miss plays danger sound and
				// shrinks the bolt. A clear path restores the normal sound and bolt.
				RaycastHit hitInfo;
				// Does another collider block the ray?
				if(Physics.SphereCast(receiverLinker.effectboltTesla.position, receiverLinker.obstacleDangerRadius, receiverLinker.effectboltPlayer.position - receiverLinker.effectboltTesla.position, out hitInfo, Vector3.Distance(receiverLinker.effectboltTesla.position, receiverLinker.effectboltPlayer.position), receiverLinker.breakLayer))
				{
					// Does another collider block the ray on break?
					if(Physics.SphereCast(receiverLinker.effectboltTesla.position, receiverLinker.obstacleBreakRadius, receiverLinker.effectboltPlayer.position - receiverLinker.effectboltTesla.position, out hitInfo, Vector3.Distance(receiverLinker.effectboltTesla.position, receiverLinker.effectboltPlayer.position), receiverLinker.breakLayer))
					{
						// play hit
						receiverLinker.playHitEffect(hitInfo.point);
						
						// Stop near Effect
						receiverLinker.stopNearEffect();

						// Break connection
						breakConnection();
					}
					else
					{
						// Play Danger Sound
						receiverLinker.playDangerSound();

						// Small bolts
						receiverLinker.smallBolt();

						// play near Effect
						receiverLinker.playNearEffect(hitInfo.point);
					}
				}
				else
				{
					// Play Normal Sound
					receiverLinker.playNormalSound();

					// Big Bolts
					receiverLinker.bigBolt();

					// Stop near Effect
					receiverLinker.stopNearEffect();
				}
			}
			
			// Bolts follow the player even in the tick that broke the link. Linking happens once
			// empoweredItemObject is active in the hierarchy, and the bolts are then moved to the
			// item.
			setBoltPositions();

			// player-item picked?
			if(receiverLinker.empoweredItemObject.activeInHierarchy)
			{
				// Set linked
				receiverLinker.linked = true;

				// Stop all sounds
				receiverLinker.stopAllSounds();

				// Set linked boltPosition
				setBoltPositions();
			}
		}
		else
		{
			// Receiver A leads. B follows its level, and the bolts show only while that level is
			// above zero.
			int commonPower = receiverLinker.electricityReceiverA.powerLevel;

			// _linkPower starts at 0, so while A stays unpowered after linking, nothing here
			// changes. Bolt positions are set to the item once, if the unlinked branch did not
			// already do it.
			if(_linkPower != commonPower)
			{
				// Is Receiver already synced?
				if(receiverLinker.electricityReceiverB.powerLevel != commonPower)
				{
					// Change Receiver B powerlevel
					CtrlElectricityGenerator.changeReceiverPower(receiverLinker.electricityReceiverB, commonPower);
				}

				// Is the tesla on?
				if(commonPower > 0)
				{
					// Turn on bolts
					receiverLinker.effectboltPlayer.gameObject.SetActive(true);
					receiverLinker.effectboltTesla.gameObject.SetActive(true);
				}
				else
				{
					// Turn off bolts
					receiverLinker.effectboltPlayer.gameObject.SetActive(false);
					receiverLinker.effectboltTesla.gameObject.SetActive(false);
				}

				// Is boltpos already set?
				if(! _boltPosSetToLinked)
				{
					// Set pos again
					setBoltPositions();
				}
				
				// Remember link power
				_linkPower = commonPower;
			}
		}
	}
	
	/// <summary>
	/// Undoes the swap only if the empowered item is still held. Otherwise nothing here runs.
	/// </summary>
	public override void stopped ()
	{
		// Has player the item?
		if(Manager.player.hasItem(receiverLinker.empoweredItem))
		{
			Manager.player.removeItem(receiverLinker.empoweredItem);
			Manager.player.addItem(receiverLinker.normalItem, true);
			
			// Deactivate Effects
			if(receiverLinker.effectboltTesla != null && receiverLinker.effectboltPlayer != null)
			{
				receiverLinker.effectboltTesla.gameObject.SetActive(false);
				receiverLinker.effectboltPlayer.gameObject.SetActive(false);
			}
			
			// Bolts are deactivated
			_boltsActivated = false;

			// Stop chain set?
			if(receiverLinker.stopActionChain != null)
			{
				Manager.hookTriggerController(receiverLinker.stopActionChain);
			}
		}
	}
	
	/// <summary>
	/// Each bolt end faces along the line from the other end through itself. Unlinked, the player
	/// end sits 0.5 units up the player's up axis. Linked, it sits on the item. The flag records
	/// which layout was applied last.
	/// </summary>
	private void setBoltPositions()
	{
		// Valids?
		if(receiverLinker.effectboltTesla != null && receiverLinker.effectboltPlayer != null)
		{
			// Linker not connected?
			if(! receiverLinker.linked)
			{
				// Unlinked
				Vector3 cachePlayer = Manager.player.transform.position + 0.5f * Manager.player.transform.up;
				
				receiverLinker.effectboltTesla.position = receiverLinker.teslaObject.transform.position;
				receiverLinker.effectboltTesla.rotation = Quaternion.LookRotation(receiverLinker.effectboltTesla.position - cachePlayer);
				
				receiverLinker.effectboltPlayer.position = cachePlayer;
				receiverLinker.effectboltPlayer.rotation = Quaternion.LookRotation(receiverLinker.effectboltPlayer.position - receiverLinker.teslaObject.transform.position);
				
				_boltPosSetToLinked = false;
			}
			else
			{
				// Linked
				Vector3 cacheItem = receiverLinker.empoweredItemObject.transform.position;
				receiverLinker.effectboltTesla.position = receiverLinker.teslaObject.transform.position;
				receiverLinker.effectboltTesla.rotation = Quaternion.LookRotation(receiverLinker.effectboltTesla.position - cacheItem);
				
				receiverLinker.effectboltPlayer.position = cacheItem;
				receiverLinker.effectboltPlayer.rotation = Quaternion.LookRotation(receiverLinker.effectboltPlayer.position - receiverLinker.teslaObject.transform.position);
				
				_boltPosSetToLinked = true;
			}
		}
	}
	
	private void breakConnection()
	{
		// Preps
		receiverLinker.playBreakSound();
		// Only ticking ends here. Items and effects are left as they are.
		isTicking = false;
	}
}
