/// <summary>
/// Two orientations; VERTICAL comes first, so it is the default value.
/// </summary>
public enum Direction { VERTICAL, HORIZONTAL }
