/*
 * Restarts an idle demo. Time spent in the game loop, or in pause after the loop has been reached,
 * is counted, and any held key or mouse button resets the count. After 60 seconds the game is
 * paused once, and after 90 seconds it is restarted through Manager.resetGame.
 */
using UnityEngine;

public class DemoAutoRestart : MonoBehaviour
{

    private float timeCounter = 0;
    private bool wasInLoop = false;
    private bool isInIngameMenu = false;
    private float timeToPauseGame = 60.0f;
    private float timeToRestartGame = 90.0f;
    // Use this for initialization
    public void Start()
    {
        // Clears the counters whenever the game is reset from elsewhere.
        Manager.eResetGame += reset;
    }

    // Update is called once per frame
    public void Update()
    {

        
        if (!wasInLoop && Manager.state == Gamestate.LOOP)
        {

            wasInLoop = true;
        }

        if (Manager.state == Gamestate.LOOP || (wasInLoop &&  Manager.state == Gamestate.PAUSE) )
        {
            timeCounter += Time.deltaTime;
            if (Input.anyKey)
            {
                reset();
            }

            if (timeCounter > timeToPauseGame && !this.isInIngameMenu)
            {
                Manager.state = Gamestate.PAUSE;
                this.isInIngameMenu = true;
                
            }

            if (timeCounter > timeToRestartGame)
            {
                reset();
                Manager.resetGame();
            }
        }



    }

    void reset()
    {
        // Clearing wasInLoop means a paused game stops counting until the loop state is seen
        // again.
        this.wasInLoop = false;
        this.isInIngameMenu = false;
        timeCounter = 0;
    }
}
