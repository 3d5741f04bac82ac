/// <summary>
/// Three cheat GUI kinds; TELEPORT is first, and so is the default value.
/// </summary>
public enum CheatGuiType { TELEPORT, ITEM, OTHER }
