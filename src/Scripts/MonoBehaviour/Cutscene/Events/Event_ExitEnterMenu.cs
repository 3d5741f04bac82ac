/*
 * Cutscene event that enters the assigned menu when passed true and exits it when passed false;
 * without a menu it does nothing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Cutscene/Events/Exit or Enter Menu")]
[CutsceneEventOverrideNameAttribute("Exit or Enter Menu")]
public class Event_ExitEnterMenu : CutsceneEvent
{
    public Menu menuComponent;

    public void switchMenu(bool on)
    {
        if (menuComponent != null)
        {
            if (on)
                menuComponent.enterMenu();
            else
                menuComponent.exitMenu();
        }
    }
}
