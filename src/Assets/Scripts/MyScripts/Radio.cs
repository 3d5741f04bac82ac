/*
 * Stores a radio's selected track index and playing flag. trackIDs maps track indices to audio
 * IDs, with missingTrackID used for empty entries.
 */
using UnityEngine;

public class Radio : MonoBehaviour
{
	public string missingTrackID = string.Empty;
	public tk2dTextMesh displayText;
	public string[] trackIDs;

	private int currentTrack;
	private bool playing;

	public bool isPlaying()
	{
		return playing;
	}
	
	public int getTrack()
	{
		return currentTrack;
	}

	public void setTrack(int inTrack)
	{
		currentTrack = inTrack;
	}
	
	public void setPlaying(bool inPlaying)
	{
		playing = inPlaying;
	}
}
