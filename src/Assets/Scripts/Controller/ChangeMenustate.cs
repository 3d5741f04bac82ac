/// <summary>
/// Changes the pausemenu state.
/// </summary>
public class ChangeMenustate : CtrlFinite
{
	/// <summary>
	/// The target menu state to change to.
	/// </summary>
	public	Menustate		targetState;

	public override void ticked()
	{
		// The game is paused whatever the target menu state is.
		Manager.state	= Gamestate.PAUSE;
		Manager.menu.changeMenuState(this.targetState);
		finish();
	}
}
