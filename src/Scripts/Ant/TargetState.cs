/// <summary>
/// What a target is to its watcher: unknown, dangerous or caught.
/// </summary>
public enum TargetState { UNKNOWN, DANGER, CATCHED }
