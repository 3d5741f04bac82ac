//**************************************
//
// Holds the information about how many
// things are in the corners of the bubble
//
//**************************************

public class BubblePositionEvaluation
{
	//---Attributes---
	//Tells how much is present around the bubble
	public int topLeft = 0;
	/// <summary>
	/// Each corner holds a count of what is near it. All counts start at zero.
	/// </summary>
	public int topRight = 0;
	public int bottomLeft = 0;
	public int bottomRight = 0;
}
