/*
 * Serializable pair holding a movie texture and its accompanying audio source.
 */
using UnityEngine;

[System.Serializable]
public class IntroMovie
{
	public MovieTexture movieTrack;
	public AudioSource audioTrack;
}
