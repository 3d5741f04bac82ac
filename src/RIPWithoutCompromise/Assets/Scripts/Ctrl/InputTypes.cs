using UnityEngine;

// TRANSITION first: changeMediatorState skips an unchanged state, so the first state has no entry actions.
public enum MediatorState { TRANSITION, MENU, INGAME, INVENTORY, DIARY, PANEL, CUTSCENE, PANSHOT }

public enum InputTypes { NONE, ACTION, BACK, TOGGLEMENU }

public interface IKeyCommand {
	void execute();
}

public interface IKeyDownCommand {
	void execute(bool down);
}

public interface IAxisCommand {
	void execute(Vector3 axis);
}

public interface IInputHandler {}
