/*
 * Drives the inventory panel. It maps the player's item list onto a fixed row of slot objects,
 * keeps a selector of the slots and buttons that can be picked, tells whether the mouse is over
 * the panel, and resolves item combinations. initInventory must run first, because it sets the UI
 * camera, the slot array, the slots' home positions and the speaker that the other methods use. A
 * combination attempt enters through tryItemCombo, which either drops the held item or passes two
 * indices to combineInventoryItems. That method looks up a recipe with getTargetItem, then either
 * changes the player's items and refreshes the slots through updateInventory, or picks a failure
 * bubble to show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents the Inventory UI. It has its own Collider so that the user can drag items in and out of the inventory.
/// </summary>
public class Inventory : MonoBehaviour
{	
    public GameObject items;
    /// <summary>
    /// Slot objects set up in the scene. initInventory adopts this array as inventoryItems, so its
    /// length fixes how many items can be shown.
    /// </summary>
    public InventoryItem[] emptyItems;
    private Camera uiCamera;
    private InventoryItem[] inventoryItems;
    [HideInInspector]
    public InventoryState inventoryState = InventoryState.CLOSED;

    public Transform inventoryOpenPosition;
    public Transform inventoryOpenFullPosition;
    public Transform inventoryClosedPosition;

    public Collider inventoryCollider;

    public bool fullOpen = false;

    private Ray ray;
    private RaycastHit[] hits;
    private RaycastHit[] inventoryhits;
    private UIElement uiElementAtMousePosition = null;

    /// <summary>
    /// Home local position of each slot, recorded by initInventory in slot order. updateInventory
    /// puts each slot back at its entry, so a slot moved elsewhere returns to its place.
    /// </summary>
    private List<Vector3> inventorItemPositions = new List<Vector3>();
    /// <summary>
    /// Slots with an index below this count are selectable even when the panel is not fully open.
    /// With the default of 6, that is slots 0 to 5.
    /// </summary>
    public int itemsPerLine = 6;
    public float invntorySpeedRate = 0.05f;
    public float inventoryPickUpWaitTime = 1.5f; // in seconds
    public string comboSuccess = "Jim_lookAt";
    public string comboFail = "Jim_wonder";

    public UIElement inventoryToggle;
    /// <summary>
    /// Rebuilt from scratch on every updateInventory call and handed out through getSelector.
    /// </summary>
    private Selector<UIElement> selector = new BasicSelector<UIElement>();

    private Speaker speaker;

    /// <summary>
    /// Must run before the other methods. It registers this object with Manager, takes the GUI
    /// camera for raycasts and the player's Speaker for combination bubbles, and records each
    /// slot's starting position both here and on the slot itself. The panel is then moved to the
    /// closed transform and marked CLOSED.
    /// </summary>
    public void initInventory()
    {
        Manager.inventory = this;
        uiCamera = Manager.guiCamera.camera;
        
        inventoryItems = emptyItems;      
        speaker = Manager.player.GetComponent<Speaker>();
        
        for (int a = 0; a < inventoryItems.Length; a++)
        {
            inventorItemPositions.Add(inventoryItems[a].transform.localPosition);
            inventoryItems[a].setInventoryLocalPosition(inventoryItems[a].transform.localPosition);
        }
		
		HelperFunctions.matchTransform (transform, inventoryClosedPosition);
        inventoryState = InventoryState.CLOSED;
    }

    public UIElement getInventoryToggle()
    {
        return inventoryToggle;
    }

    /// <summary>
    /// Only OPENED counts; CLOSED and any other state return false.
    /// </summary>
    public bool isOpen()
    {
        if (inventoryState == InventoryState.OPENED)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In any state other than CLOSED, a ray is cast from the UI camera through the mouse, reaching
    /// 100 units. A hit on any collider tagged Inventory counts, not only inventoryCollider.
    /// </summary>
    public bool isMouseOverInventory()
    {
        if (inventoryState == InventoryState.CLOSED)
        {
            return false;
        }
        
        ray = uiCamera.ScreenPointToRay(Input.mousePosition);
        inventoryhits = Physics.RaycastAll(ray, 100f);
        for (int i = 0; i < inventoryhits.Length; i++)
        {
            if (inventoryhits[i].collider.gameObject.tag.Equals("Inventory"))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Rebuilds the selector and refreshes every slot from the player's items. Slot i shows item i
    /// when i is below the inventory size; a uid that itemData does not know leaves that slot as it
    /// was. Slots past the inventory size are blanked, hidden and given itemIndex -1, which
    /// tryItemCombo treats as empty. For example, with 10 slots, 3 items and fullOpen false, slots
    /// 0 to 2 show items, slots 3 to 9 are blank, and the selector holds slots 0 to 5 plus the two
    /// toggles.
    /// </summary>
    public void updateInventory()
    {
        selector.removeAllSelectables(); // remove all disabled elements
        // Display/Update Items
        for (int i = 0; i < inventoryItems.Length; i++)
        {
            Item item;
            if (i < Manager.player.getInventorySize())
            {
                if (Manager.itemData.items.TryGetValue(Manager.player.getItemAtIndex(i), out item))
                {
                    inventoryItems[i].itemIndex = i;
                    // The sprite is found by name as item_ followed by the item uid.
                    inventoryItems[i].itemImage.spriteId = inventoryItems[i].itemImage.GetSpriteIdByName("item_" + item.uid);
                    inventoryItems[i].isVisible(true);
                }
            }
            else
            {
                inventoryItems[i].itemIndex = -1;
                inventoryItems[i].itemImage.spriteId = inventoryItems[i].itemImage.GetSpriteIdByName("blank");
                inventoryItems[i].isVisible(false);
            }

            // Only add selectables if there is space in the inventory, either i is in the first line or the inventory is fully expanded
            if (fullOpen || i < itemsPerLine)
            {
                selector.addSelectable(inventoryItems[i]);
            }
            
            // set the original position
            inventoryItems[i].transform.localPosition = inventorItemPositions[i];
        }
        // The inventory and diary toggles are added in every case, whatever fullOpen is.
        selector.addSelectable(getInventoryToggle());
        selector.addSelectable(Manager.diary.getToggleButton());
    }

    public Selector<UIElement> getSelector()
    {
        return selector;
    }
    
    /// <summary>
    /// Called with the element an item was dropped on. If the target has no InventoryItem, or the
    /// lookup throws, nothing happens beyond the log. Dropping on an empty slot (itemIndex below
    /// 0), or on the slot whose index equals the held value, runs the drop commands. Any other slot
    /// starts a combination, with the held value first and the target slot second.
    /// </summary>
    public void tryItemCombo( UIElement inElement ){
        InventoryItem target = null;
        try
        {
            target = inElement.GetComponent<InventoryItem>();
        }
        catch
        {
            Manager.logger.info("Combination is only possible with a inventory items.", this);
        }          
        if( target != null )
        {
            if( target.itemIndex < 0 || target.itemIndex == Manager.player.getItemIDAtHand())
            {
                Manager.inputMediatorController.doDropItemCommands();
            }
            else
            {
                combineInventoryItems(Manager.player.getItemIDAtHand(), target.itemIndex);
            }
        }  
    }
    
    /// <summary>
    /// inIndex1 and inIndex2 are positions in the player's item list, and clickedItem and handItem
    /// are the uids at those positions, in that order. When getTargetItem finds a result, it is
    /// added before both inputs are removed, the slots are refreshed, and the new item's slot is
    /// selected. Otherwise the player speaks a failure bubble and plays a refusal animation, and
    /// the items stay as they were.
    /// </summary>
    private void combineInventoryItems(int inIndex1, int inIndex2)
    {
        string clickedItem = Manager.player.getItemAtIndex(inIndex1);
        string handItem = Manager.player.getItemAtIndex(inIndex2);
        string newItem = getTargetItem(clickedItem, handItem);

        if( ! newItem.Equals(string.Empty))
        {
            Manager.player.addItem(newItem, true);
            Manager.player.removeItem(clickedItem);
            Manager.player.removeItem(handItem);
            updateInventory();
            
            Item resultItem;
          	Manager.itemData.items.TryGetValue(newItem, out resultItem);
            
            // comboBubble is optional; without one, only the sound and the animation play.
            if(resultItem.comboBubble != null) 
                speaker.say(resultItem.comboBubble, 4f);
            
            if(comboSuccess != null)
                AudioController.Play(comboSuccess, Manager.player.transform);
            
            Manager.player.playAnimation("jim_combine");
            updateInventory();
            Manager.uiController.stopDragging();

            // The new item's slot is selected only when its index lies inside the slot array. For
            // example, with 10 slots, an index of 10 or -1 selects nothing.
            if(Manager.player.getItemIndex(newItem) >= 0 && Manager.player.getItemIndex(newItem) < inventoryItems.Length)
                selector.doElementSelection(inventoryItems[Manager.player.getItemIndex(newItem)]);
            
            Manager.logger.info("Successful combination: " + clickedItem + " + " +  handItem, this);
        }
        else // WRONG COMBO
        {
            // Failure bubble priority is: a specific entry on the first item naming the second,
            // then one on the second item naming the first, then the first item's general bubble,
            // then the second's, and finally a default thinking bubble. A bubble is therefore
            // always spoken. Within one list the last matching entry wins, because the loops don't
            // stop at a match.
            Bubble failBubble = null;
            
            Item item1;
            Manager.itemData.items.TryGetValue(clickedItem, out item1);

            Item item2;
            Manager.itemData.items.TryGetValue(handItem, out item2);
            
            // Find failcombos. 
            for( int i = 0; i < item1.failComboItemList.Count; i++)
            {
                if( item1.failComboItemList[i].comboItem.Equals(handItem) )
                    failBubble = item1.failComboItemList[i].comboFailBubble;
            }
            if( failBubble == null )
                for( int i = 0; i < item2.failComboItemList.Count; i++)
                {
                    if( item2.failComboItemList[i].comboItem.Equals(clickedItem) )
                        failBubble = item2.failComboItemList[i].comboFailBubble;
                }
            
            
            // no special fail combo found, use general
            if(failBubble == null && item1.comboFailBubble != null)
            {
                failBubble = item1.comboFailBubble;
            }
            if(failBubble == null && item2.comboFailBubble != null)
            {
                failBubble = item2.comboFailBubble; // secondary items general
            }
            
            // no special fail combo found, use general
            if(failBubble == null) 
            {
                failBubble = new Bubble("SB_Thinking", "QuestionMark_T");
            }
            
            if(failBubble != null)
                speaker.say(failBubble, 4f);            
 
            if(comboFail != null)
                AudioController.Play(comboFail, Manager.player.transform);
            
            Manager.player.playAnimation("jim_nope");
            
            Manager.logger.info("Not successful combination: " + clickedItem + " + " +  handItem, this);
        }     
    }
    
    /// <summary>
    /// Searches for the combined item. If a result is found the item uid is returned otherwise string.Empty is returned
    /// </summary>
    /// <returns>The target item.</returns>
    /// <param name="inUID1">first inventory item uid</param>
    /// <param name="inUID2">second inventory item uid</param>
    private string getTargetItem(string inUID1, string inUID2)
    {
        // Walks each result listed in the first item's buildsInto and, for each recipe in that
        // result's buildsFrom, accepts the pair in either order. For example, with inUID1 a and
        // inUID2 b, a recipe stored as (a, b) matches through the else branch and one stored as
        // (b, a) matches through the first branch. There is no early return, so when several
        // recipes match, the last one checked is returned; no match leaves string.Empty.
        string r = string.Empty;
        
        Item item1;
        Manager.itemData.items.TryGetValue(inUID1, out item1);
        // item2 keeps the first item, while item1 is reused as the out target for each result
        // lookup.
        Item item2 = item1;
            
        for( int i = 0; i < item2.buildsInto.Count; i++) // for all combinations that itemUID1 builds
        {
            Manager.itemData.items.TryGetValue(item2.buildsInto[i], out item1); // get the combined item
            Item resultedItem = item1;
            
            for( int a = 0; a < resultedItem.buildsFrom.Count; a++) // for each way of combining
            {
                if( !resultedItem.buildsFrom[a].item1.Equals(inUID1) ) // a way where second item is on the other position
                {
                    if ( resultedItem.buildsFrom[a].item1.Equals(inUID2) && resultedItem.buildsFrom[a].item2.Equals(inUID1))
                          r = resultedItem.uid;
                }
                else // default way of combining
                {
                    if ( resultedItem.buildsFrom[a].item2.Equals(inUID2))
                        r = resultedItem.uid;
                }
            }
        }
        return r;
    }
}
