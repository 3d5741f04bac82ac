using UnityEngine;

/// <summary>
/// Settings and effect helpers for one link. CtrlReceiverLinker holds the per-tick logic. Only
/// linked is saved.
/// </summary>
public class ReceiverLinker : MonoBehaviour, ISavableObject
{
	#region ISavableObject implementation
	public string guid
	{
		get { return _guidintern; }
		set { _guidintern = value; }
	}
	[HideInInspector, SerializeField] private string _guidintern = string.Empty;
	#endregion

	//--This script is a controller which determines the action function of its connected receivers
	
	// Receiver which has effect with the empowered object
	public ElectricityReceiver electricityReceiverA;

	// Receiver with effect no empowered item
	public ElectricityReceiver electricityReceiverB;

	// Object instigator
	public GameObject teslaObject;

	// Linked Item
	public GameObject empoweredItemObject;

	// Status
	public bool linked;

	public Transform effectboltTesla;
	public Transform effectboltPlayer;
	
	// Items
	public string empoweredItem = string.Empty;
	public string normalItem = string.Empty;

	// Sounds
	public string normalLinkSound = string.Empty;
	public string normalLinkSoundStart = string.Empty;
	public string dangerLinkSound = string.Empty;
	public string dangerLinkSoundStart = string.Empty;
	public string breakSound = string.Empty;

	// Distance between linker and Item
	public float boltDistance = 5f;

	// End link when distance is taller than obstacleBreakRadius
	public float obstacleBreakRadius = 0.05f;

	// Show danger Bolt when distance is taller than cubeDangerRadius
	public float obstacleDangerRadius = 0.1f;

	// Task when linked
	public CtrlFinite stopActionChain;
	
	// The Layermask which cancels the link
	public LayerMask breakLayer;

	// Different Sizes for the bolt effect between normal and danger
	public BoltEffect boltEffect;

	// Hit effect when touch a layer
	public ParticleSystem hitEffect;

	// Near effect when near a layer
	public ParticleSystem nearEffect;

	#region Effect and Sounds
	public void playBreakSound()
	{
		// Play softly broken sound
		if(! AudioController.IsPlaying(breakSound))
		{
			// The guard keeps repeated breaks from stacking the break sound.
			AudioController.Play(breakSound, transform);
		}

		// Stop Link Sound
		stopAllSounds();
	}

	public void playNormalSound()
	{
		// Start normalLinkSound
		if(! AudioController.IsPlaying(normalLinkSound))
		{
			// The start cue and the loop play only when the loop is not already running, so
			// calling this every tick does not restart them.
			AudioController.Play(normalLinkSoundStart, transform);
			AudioController.Play(normalLinkSound, transform);
		}
		// Stop dangerLinkSound
		AudioController.Stop(dangerLinkSound, 0.2f);
		AudioController.Stop(dangerLinkSoundStart, 0.2f);
	}

	public void playDangerSound()
	{
		// Start dangerSound
		if(! AudioController.IsPlaying(dangerLinkSound))
		{
			// Play start indicator
			if(AudioController.IsPlaying(normalLinkSound))
			{
				// The danger start cue plays only when switching over from the normal loop, not
				// when danger begins from silence.
				AudioController.Play(dangerLinkSoundStart);
			}
			AudioController.Play(dangerLinkSound, transform);
		}
		// Stop normalLinkSound
		AudioController.Stop(normalLinkSound, 0.2f);
		AudioController.Stop(normalLinkSoundStart, 0.2f);
	}

	public void stopAllSounds()
	{
		AudioController.Stop(dangerLinkSound);
		AudioController.Stop(dangerLinkSoundStart);
		AudioController.Stop(normalLinkSound);
		AudioController.Stop(normalLinkSoundStart);
	}

	public void smallBolt()
	{
		if(boltEffect != null)
		{
			// 0.1 marks the danger size, and bigBolt's 0.5 is the normal size.
			boltEffect.setSize(0.1f);
		}
	}

	public void bigBolt()
	{
		if(boltEffect != null)
		{
			boltEffect.setSize(0.5f);
		}
	}

	public void playHitEffect(Vector3 inPosition)
	{
		if(hitEffect != null)
		{
			hitEffect.transform.position = inPosition;
			// Moved before activation so the effect appears at the hit point.
			hitEffect.gameObject.SetActive(true);
		}
	}

	public void playNearEffect(Vector3 inPosition)
	{
		if(nearEffect != null)
		{
			nearEffect.transform.position = inPosition;
			nearEffect.gameObject.SetActive(true);
		}
	}

	public void stopNearEffect()
	{
		if(nearEffect != null)
		{
			// Stopped but left active.
			nearEffect.Stop();
		}
	}
	#endregion

	#region ISavableObject implementation
	public virtual SaveData getSaveObject ()
	{
		SaveData saveData = new SaveData();
		saveData.addData("isLinked", linked);

		return saveData;
	}

	public virtual void setLoadedData (SaveData loadedData)
	{
		// A null save keeps the inspector value of linked.
		if (loadedData != null)
		{
			linked = (bool)loadedData.getData("isLinked");
		}
	}
	#endregion
}
