using UnityEngine;

public class CtrlPlayerRadio : CtrlBase
{
	public Radio radio;

	public CtrlFinite startActionChain;
	public CtrlFinite stopActionChain;

	private int selectedTrack;
	private AudioObject audioPlaying;
	
	public void Start()
	{
		// Registered idle. Ticking begins only once something starts it.
		isTicking = false;
		Manager.nscControllers.Add(this);
	}
	
	public override void started ()
	{
		if (startActionChain != null)
		{
			Manager.hookTriggerController(startActionChain);
		}
	}

	/// <summary>
	/// A stop is handled before a start, so on a track change the old audio is destroyed and the
	/// new track can start in the same tick.
	/// </summary>
	public override void ticked ()
	{
		// Moving ends ticking after this tick, and the rest of this tick still runs.
		if (Manager.player.isMoving)
		{
			isTicking = false;
		}

		// Is the track changing?
		if (selectedTrack != radio.getTrack())
		{
			// Displaytext found?
			if (radio.displayText != null)
			{
				// Create Text ID
				string numberzero = (radio.getTrack() < 10) ? "00" : (radio.getTrack() < 100) ? "0" : string.Empty;

				// Write it on Display Text
				radio.displayText.text = (radio.getTrack() == 0) ? "000" : numberzero + radio.getTrack();
				// The track is padded to three digits: 7 shows 007, 42 shows 042 and 0 shows 000.
				radio.displayText.Commit();
			}

			// Destroy current Audio Object
			if (audioPlaying)
			{
				stopTrack();
			}

			// Update selected Track
			selectedTrack = radio.getTrack();
		}

		// Song end reached?
		if (audioPlaying != null && !radio.isPlaying())
		{
			// Stop the track
			stopTrack();
		}

		// Start Audio Object
		if (audioPlaying == null && radio.isPlaying())
		{
			// Start the track
			playTrack(radio.getTrack());
		}
	}

	public override void stopped ()
	{
		if (stopActionChain != null)
		{
			Manager.hookTriggerController(stopActionChain);
		}
	}
	
	private void playTrack(int track)
	{
		// An empty ID falls back to missingTrackID. track must be a valid index into trackIDs.
		string id = radio.trackIDs[track] != string.Empty ? radio.trackIDs[track] : radio.missingTrackID;
		audioPlaying = AudioController.Play(id);
	}
	
	private void stopTrack()
	{
		audioPlaying.DestroyAudioObject();
		audioPlaying = null;
	}
}
