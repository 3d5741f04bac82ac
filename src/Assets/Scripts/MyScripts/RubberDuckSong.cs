using UnityEngine;

/// <summary>
/// Serializable so songs can be edited as inspector array entries.
/// </summary>
[System.Serializable]
public class RubberDuckSong
{
	// Name of the song
	public string name;
	
	// The actual melody
	// 1=do; 2=re; 3=mi; 4=fa; 5=so; 6=la
	public int[] melody;
	
	// What should be done on success
	public CtrlFinite successActionChain;
}
