// Game states; the names are Gameloop's coroutine names.
public enum Gamestate { START, CUTSCENE, LOOP, PAUSE, SAVELOAD, END }

// Logger writes a message when its type is above Settings.logLevel.
public enum LogMsgType { TRACE, DEBUG, INFO, WARNING, ERROR, FATAL }

public enum BubbleState { HIDDEN, OPENING, SHOWING, CLOSING }
public enum BubbleOrientationH { LEFT, RIGHT }
public enum BubbleOrientationV { TOP, BOTTOM }

public delegate void CutsceneCallback();

public interface ILock {
	bool getLocked();
}

public interface ILockable {}

// Base of the subsystems that Manager creates and starts with init().
public class NonMonoBehaviour {
	public virtual void init() {}
}

// Online feedback (Manager.feedback).
public class Feedback {}
