// The trigger list a finite controller is hooked into.
public enum FinitControllerLists { None, Game, Menu }
