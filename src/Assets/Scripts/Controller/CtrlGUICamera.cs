/*
 * Watches the GUICamera's state and, once no transition is running, plays the Cutscene that
 * matches a move between the menu, game and panel views. setupTransition starts that cutscene and
 * a checkTransition coroutine that polls until playback ends. The coroutine then removes the menu
 * border if the game view was reached and runs the pending stateChangeCallback once. The callback
 * and activeTransition are fields on the GUICamera, shared with whatever code sets its state, so a
 * state change plus an optional callback is all this controller reacts to.
 */
#region Imports
using UnityEngine;
using System.Collections;

#endregion

[RequireComponent(typeof(GUICamera))]
public class CtrlGUICamera : CtrlBase
{

    #region Members

    public GUICamera guiCamera ;

    #endregion

    #region Methods

    public void Start()
    {
        Manager.effectControllers.Add(this);

        guiCamera = GetComponent<GUICamera>();
        Manager.menu.enterMenu();

    }

    public override void ticked()
    {
        // State changes are held back while a transition runs; previousState keeps its old value,
        // so the change is picked up on the first tick after the transition ends.
        if (!guiCamera.isTransitioning())
        {
            if (guiCamera.previousState != guiCamera.state)
            {
                if (guiCamera.previousState == GUICamera.GUICamState.Menuview &&
                    guiCamera.state == GUICamera.GUICamState.Gameview)
                {
                    setupTransition(guiCamera.transitionBookToGame);
                }

                else if (guiCamera.previousState == GUICamera.GUICamState.Gameview &&
                         guiCamera.state == GUICamera.GUICamState.Menuview)
                {
                    setupTransition(guiCamera.transitionGameToBook);
                }

                else if (guiCamera.previousState == GUICamera.GUICamState.Gameview &&
                         guiCamera.state == GUICamera.GUICamState.Panelview)
                {
                    setupTransition(guiCamera.transitionGameToPanel);
                }

                else if (guiCamera.previousState == GUICamera.GUICamState.Panelview &&
                         guiCamera.state == GUICamera.GUICamState.Gameview)
                {
                    setupTransition(guiCamera.transitionPanelToGame);
                }

                else if (guiCamera.previousState == GUICamera.GUICamState.Menuview &&
                         guiCamera.state == GUICamera.GUICamState.Panelview)
                {
                    setupTransition(guiCamera.transitionBookToPanel);
                }

                else if (guiCamera.previousState == GUICamera.GUICamState.Panelview &&
                         guiCamera.state == GUICamera.GUICamState.Menuview)
                {
                    setupTransition(guiCamera.transitionPanelToBook);
                }
                else if (guiCamera.stateChangeCallback != null)
                {
                    // A changed pair with no cutscene listed above runs the callback at once
                    // instead of waiting for a transition.
                    guiCamera.stateChangeCallback();
                }


                // Recording the state here, for every pair, stops the same change from starting
                // its transition again on the next tick.
                guiCamera.previousState = guiCamera.state;
            }
            else if (guiCamera.stateChangeCallback != null && guiCamera.activeTransition == null)
            {
                // if no transition is activated, call a given callback function directly,
                // e.g. switch panel from book to book
                guiCamera.stateChangeCallback();
                guiCamera.stateChangeCallback = null;
            }
        }
    }

    private void setupTransition(Cutscene transition)
    {
        Manager.menu.addMenuBorder();
        guiCamera.activeTransition = transition;
        guiCamera.activeTransition.gameObject.SetActive(true);
        guiCamera.activeTransition.Play();
        // The coroutine is started by its name as a string, so renaming checkTransition would stop
        // Unity from finding it.
        StartCoroutine("checkTransition");
        if (Manager.player.isHasItemAtHand())
        {
            Manager.uiController.dropItem();
        }
        // The cursor is set to NONE while the cutscene plays.
        Manager.uiController.mouseDisplayController.changeCursor(CursorType.NONE);
    }

    private void transitionCallback()
    {
        guiCamera.activeTransition.gameObject.SetActive(false);
        // call state specific callback function
        if (guiCamera.stateChangeCallback != null)
        {
            guiCamera.stateChangeCallback();
        }
        // reset callback
        guiCamera.stateChangeCallback = null;
    }

    private IEnumerator checkTransition()
    {
        while (guiCamera.activeTransition != null && guiCamera.activeTransition.playing)
            yield return null;

        if (guiCamera.state == GUICamera.GUICamState.Gameview)
        {
            Manager.menu.removeMenuBorder();
        }
        // activeTransition must still be set here because transitionCallback deactivates its game
        // object; it is cleared only afterwards, which also lets the direct-callback branch in
        // ticked run again.
        transitionCallback();
        guiCamera.activeTransition = null;
    }


    #endregion
}
