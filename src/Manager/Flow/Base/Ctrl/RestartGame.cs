/*
 * Resets the game through Manager on the first tick, then ends the step.
 */
using UnityEngine;

public class RestartGame : CtrlFinite
{

    public override void ticked()
    {
        Manager.logger.debug("Restarting game...");
        Manager.resetGame();
        finish();
    }
}
