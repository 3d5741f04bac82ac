/// <summary>
/// Four walking states; NONE is first, so a default WalkState is NONE.
/// </summary>
public enum WalkState { NONE, WALK, WALKUP, WALKDOWN }
