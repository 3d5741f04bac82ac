/// <summary>
/// Declares a one-value feedback mode, an interface to shut something down and ask whether it is
/// shut, and a no-argument callback.
/// </summary>
public enum FeedbackMode { FULL }

public interface IShuttable {
	void shutDown();
	bool isShut();
}

public delegate void CallBackDelegate();
