/*
 * Debug cheat window for the running game: pressing C during the main loop toggles an
 * immediate-mode GUI with three tabs. Update opens or closes the window and, on opening, refreshes
 * the sorted item list and copies the player's position into the three coordinate fields. OnGUI
 * then draws the tab bar and the selected tab on every GUI event. The teleport tab loads levels
 * and moves the player, the item tab adds items to the player, and the other tab clears the
 * inventory, resets achievements and unloads levels. Most game access goes through the static
 * Manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CheatEngine : MonoBehaviour {

    /// <summary>
    /// Toggled only by Update; OnGUI draws nothing while it is false, whatever the game state.
    /// </summary>
    private bool showCheatGUI = false;
    /// <summary>
    /// Public so it can be switched in the Inspector; when false, the C key no longer opens or
    /// closes the window.
    /// </summary>
    public bool enableCheats = true;

    /// <summary>
    /// The selected tab persists while the window is closed, so reopening shows the last tab used.
    /// </summary>
    private CheatGuiType cheatGuiType = CheatGuiType.TELEPORT;

    /// <summary>
    /// Filled by fetchItemData each time the window opens, so items added to Manager.itemData later
    /// appear only after reopening.
    /// </summary>
    private Dictionary<string, Item> cheatItems = new Dictionary<string, Item>();
    /// <summary>
    /// Copied from the player on every loop frame by Update and shown as a label on the teleport
    /// tab; outside the loop it keeps the last value.
    /// </summary>
    Vector3 jimPosition = new Vector3(0, 0, 0);

    /// <summary>
    /// The coordinate fields are kept as strings because GUI.TextField edits strings; they are
    /// parsed only when a teleport button is pressed.
    /// </summary>
    string targetX = "0.0";
    string targetY = "0.0";
    string targetZ = "0.0";

    /// <summary>
    /// Column count of the item grid: the sixth item starts row 1 at x 0, and the seventh sits at x
    /// 105, y 25.
    /// </summary>
    private int itemsPerLine = 5;

    //Cheatwindow Appearance Options
    private float topX = 50;
    /// <summary>
    /// Top-left corner of the window in screen pixels; every tab group below is placed relative to
    /// these values rather than nested in the window group.
    /// </summary>
    private float topY = 50;
    private float sizeX = 700;
    private float sizeY = 450;

    /// <summary>
    /// Tab and level buttons step by 20 + buttonSizeX = 100 pixels: slot n sits at x 20 + 100n, so
    /// slot 5 spans 520 to 600 inside the 680-wide group.
    /// </summary>
    private float buttonSizeX = 80;
    private float buttonSizeY = 25;

    private float itemSizeX = 100;
    private float itemSizeY = 20;

    /// <summary>
    /// Arrow images for the four nudge buttons on the teleport tab.
    /// </summary>
    public Texture flash_right;
    public Texture flash_left;
    public Texture flash_up;
    public Texture flash_down;

    public void Update() {

		// Cheat toggling and position tracking run only in the main game loop, so the window
		// cannot be toggled from menus or pause.
		if (Manager.state == Gamestate.LOOP) {

            // GetKeyDown is true only in the frame the key goes down, so holding C toggles the
            // window once.
            if (enableCheats && Input.GetKeyDown (KeyCode.C)) {
                if(showCheatGUI)
                    showCheatGUI = false;
                else {
                    showCheatGUI = true;
                    // Opening rebuilds the item list and seeds the coordinate fields with the
                    // player's position, so pressing Teleport without edits leaves the player in
                    // place.
                    fetchItemData();
                    targetX = Manager.player.transform.position.x.ToString();
                    targetY = Manager.player.transform.position.y.ToString();
                    targetZ = Manager.player.transform.position.z.ToString();
                }
                    
            }
			jimPosition = Manager.player.transform.position;

		}
	}

	/// <summary>
	/// Unity may call this several times per frame for layout and input events; GUI.Button returns
	/// true only for the click event, so each action runs once per click.
	/// </summary>
	public void OnGUI() {
		if (showCheatGUI) {

			GUI.BeginGroup (new Rect (topX, topY, sizeX, sizeY));
			GUI.Box(new Rect(0, 0, sizeX, sizeY), "Cheat Engine");

            if (GUI.Button(new Rect(20, 20, buttonSizeX, buttonSizeY), "Teleport"))
                cheatGuiType = CheatGuiType.TELEPORT;

            if (GUI.Button(new Rect(20 + (20 + buttonSizeX), 20, buttonSizeX, buttonSizeY), "Give Items"))
                cheatGuiType = CheatGuiType.ITEM;

            if (GUI.Button(new Rect(20 + (20 + buttonSizeX)*2, 20, buttonSizeX, buttonSizeY), "Others"))
                cheatGuiType = CheatGuiType.OTHER;

            // The tab bar group is closed before the tab content, so each tab opens its own group
            // in screen coordinates offset from topX and topY.
            GUI.EndGroup();

            switch (cheatGuiType)
            {
                case CheatGuiType.ITEM:
                    GUI.BeginGroup(new Rect(topX + 20, topY + 60, sizeX - 20, sizeY - 70));
                    // Grid cursor: countX is the column and wraps to the next row after
                    // itemsPerLine buttons.
                    int countX = 0;
                    int countY = 0;

                    foreach (KeyValuePair<string, Item> entry in cheatItems)
                    {
                        if(countX >= itemsPerLine)
                        {
                            countX = 0;
                            countY++;
                        }

                        // Buttons are 105 pixels apart horizontally and 25 pixels apart per row;
                        // both the label and the id passed to addItem are the item's uid, not the
                        // dictionary key.
                        if (GUI.Button(new Rect(0 + (countX*(itemSizeX + 5)), countY*25, itemSizeX, itemSizeY), entry.Value.uid))
                        {
                            Manager.player.addItem(entry.Value.uid, true);
                        }

                        countX++;
                    }

                    

                    GUI.EndGroup();
                    break;
                case CheatGuiType.TELEPORT:
                    
                    GUI.BeginGroup(new Rect(topX + 20, topY + 50, sizeX - 20, sizeY - 70));
                    if (GUI.Button(new Rect(20, 20, buttonSizeX, buttonSizeY), "Homeroom"))
                    {
                        // Each level is loaded additively before the player is teleported into it;
                        // the Storeroom button loads the tutorial level but teleports to the
                        // storeroom target.
                        Manager.sceneLoader.loadLevelAdditiv("tutorial");
                        Manager.sceneLoader.teleportPlayer("tutorial");
                    }
                    

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX), 20, buttonSizeX, buttonSizeY), "Storeroom"))
                    {
                        Manager.sceneLoader.loadLevelAdditiv("tutorial");
                        Manager.sceneLoader.teleportPlayer("storeroom");
                    }

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 2, 20, buttonSizeX, buttonSizeY), "Spiderlair"))
                    {
                        Manager.sceneLoader.loadLevelAdditiv("spiderlair");
                        Manager.sceneLoader.teleportPlayer("spiderlair");

                    }

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 3, 20, buttonSizeX, buttonSizeY), "Bugcity"))
                    {
                        Manager.sceneLoader.loadLevelAdditiv("bugcity");
                        Manager.sceneLoader.teleportPlayer("bugcity");
                    }

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 4, 20, buttonSizeX, buttonSizeY), "SecretLab"))
                    {
                        Manager.sceneLoader.loadLevelAdditiv("secretlab");
                        Manager.sceneLoader.teleportPlayer("secretlab");
                    }

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 5, 20, buttonSizeX, buttonSizeY), "Rocketroom"))
                    {
                        Manager.sceneLoader.loadLevelAdditiv("rocketroom");
                        Manager.sceneLoader.teleportPlayer("rocketroom");
                    }
                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(topX + 40, topY + 110, sizeX - 20, sizeY - 120));

                    // jimPosition is updated only in Update, so the label shows the position from
                    // the last loop frame.
                    GUI.Label(new Rect(0, 0, 300, 20), "Position JIM: " + this.jimPosition);
                    
                    GUI.Label(new Rect(0, 30, 20, 20), "X: ");
                    // Each coordinate field accepts at most 4 characters.
                    targetX = GUI.TextField(new Rect(30, 30, 50, 20),targetX,4);

                    GUI.Label(new Rect(0, 60, 20, 20), "Y: ");
                    targetY = GUI.TextField(new Rect(30, 60, 50, 20), targetY, 4);

                    GUI.Label(new Rect(0, 90, 20, 20), "Z: ");
                    targetZ = GUI.TextField(new Rect(30, 90, 50, 20), targetZ, 4);

                    if(GUI.Button(new Rect(100, 90, itemSizeX, itemSizeY), "Update"))
                    {
                        targetX = Manager.player.transform.position.x.ToString();
                        targetY = Manager.player.transform.position.y.ToString();
                        targetZ = Manager.player.transform.position.z.ToString();
                    }

                    if (GUI.Button(new Rect(100, 60, itemSizeX, itemSizeY), "Clear"))
                    {
                        targetX = "0.0";
                        targetY = "0.0";
                        targetZ = "0.0";
                    }

                    if (GUI.Button(new Rect(220, 90, 120, itemSizeY), "Teleport"))
                    {
                        // float.Parse needs all three fields to hold numbers; if a field holds
                        // other text, such as an empty string, it throws and the player is not
                        // moved.
                        Manager.player.transform.position = new Vector3(float.Parse(targetX), float.Parse(targetY), float.Parse(targetZ));
                    }

                    if (GUI.Button(new Rect(220, 60, 120, itemSizeY), "Teleport Additiv"))
                    {
                        // Adds the typed values as an offset to the current position; for example,
                        // 0, 3, 0 lifts the player 3 units.
                        Manager.player.transform.position += new Vector3(float.Parse(targetX), float.Parse(targetY), float.Parse(targetZ));
                    }

                    // Nudge buttons move the player 3 units per click along x (left/right) or y
                    // (up/down); z is never changed here.
                    if (GUI.Button(new Rect(0, 150, 64, 64), flash_left))
                    {
                        Manager.player.transform.position += new Vector3(-3, 0, 0);
                    }

                    if (GUI.Button(new Rect(80, 150, 64, 64), flash_up))
                    {
                        Manager.player.transform.position += new Vector3(0, 3, 0);
                    }

                    if (GUI.Button(new Rect(160, 150, 64, 64), flash_down))
                    {
                        Manager.player.transform.position += new Vector3(0, -3, 0);
                    }

                    if (GUI.Button(new Rect(240, 150, 64, 64), flash_right))
                    {
                        Manager.player.transform.position += new Vector3(3, 0, 0);
                    }

                    GUI.EndGroup();
                    break;

                case CheatGuiType.OTHER:

                    GUI.BeginGroup(new Rect(topX + 20, topY + 60, sizeX - 20, sizeY - 70));
                    // Inventory clearing goes through the player, and the achievement reset goes
                    // through the AchievementController singleton.
                    if (GUI.Button(new Rect(0, 0, 120, itemSizeY), "Clear Inventory"))
                    {
                        Manager.player.clearInventory();
                    }

                    if (GUI.Button(new Rect(130, 0, 120, itemSizeY), "Reset Achivements"))
                    {
                        AchievementController.getInstance().ResetAllAchievements();
                    }
                    GUI.EndGroup();

                    GUI.BeginGroup(new Rect(topX + 20, topY + 80, sizeX - 20, sizeY - 70));
                    // Unload buttons start at slot 1 (x 120) and reuse the level names of the
                    // teleport tab; there is no unload button for the storeroom.
                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX), 20, buttonSizeX, buttonSizeY), "Tutorial"))
                        Manager.sceneLoader.unloadLevel("tutorial");

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 2, 20, buttonSizeX, buttonSizeY), "Spiderlair"))
                        Manager.sceneLoader.unloadLevel("spiderlair");

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 3, 20, buttonSizeX, buttonSizeY), "Bugcity"))
                        Manager.sceneLoader.unloadLevel("bugcity");

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 4, 20, buttonSizeX, buttonSizeY), "SecretLab"))
                        Manager.sceneLoader.unloadLevel("secretlab");

                    if (GUI.Button(new Rect(20 + (20 + buttonSizeX) * 5, 20, buttonSizeX, buttonSizeY), "Rocketroom"))
                        Manager.sceneLoader.unloadLevel("rocketroom");
                    GUI.EndGroup();
                    break;
            }
        }
	}

    /// <summary>
    /// Replaces cheatItems with a new dictionary, inserting entries in key order after sorting with
    /// the default string comparison; replacing it also drops items that are no longer in the item
    /// data.
    /// </summary>
    private void fetchItemData()
    {
        cheatItems = new Dictionary<string, Item>();

        //Fetch item Data and sort with linq
        List<string> keys = Manager.itemData.items.Keys.ToList();
        keys.Sort();

        foreach(string key in keys)
        {
            cheatItems.Add(key, Manager.itemData.items[key]);
        }

    }
}
