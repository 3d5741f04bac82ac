/// <summary>
/// Six directions, two on each axis, that a transform's normal can point.
/// </summary>
public enum TransfromNormalDirection { UP, DOWN, LEFT, RIGHT, FORWARD, BACK }
