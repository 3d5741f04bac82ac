/*
 * Collects the item definitions from five Inspector arrays into one dictionary keyed by uid, then
 * derives each item's buildsInto list from the buildsFrom formulas of other items. Start registers
 * the component as Manager.itemData and runs both steps in that order, since linking looks items
 * up in the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item {
	public string uid;
	[HideInInspector]
	public List<string> buildsInto = new List<string>();
	public List<Formula> buildsFrom = new List<Formula>();
	public Bubble inventoryBubble;
	public Bubble comboBubble;
	public Bubble comboFailBubble;
	public List<FailComboItem> failComboItemList = new List<FailComboItem>();
}

[System.Serializable]
public class Formula {
	public string item1;
	public string item2;	
}

[System.Serializable]
public class FailComboItem {
	public string comboItem;
	public Bubble comboFailBubble;
}

public class ItemData : MonoBehaviour {
	
	public Item[] itemTutorial;
	public Item[] itemSpiderlair;
	public Item[] itemBugcity;
	public Item[] itemSecretlab;
	public Item[] itemRocketroom;
	
	public Dictionary<string, Item> items = new Dictionary<string, Item> ();
	
	public void Start () {
		Manager.itemData = this;
		Manager.logger.info ("Generating itemlist...", this);
		wrapItemData ();
		Manager.logger.info ("Linking items...", this);
		linkTargetItems ();
		Manager.logger.info ("Done.", this);
	}
	
	private void wrapItemData () {
		// Dictionary.Add throws on a uid repeated in any of the arrays, which ends Start before
		// linking.
		foreach (Item i in itemTutorial) items.Add (i.uid, i);
		foreach (Item i in itemSpiderlair) items.Add (i.uid, i);
		foreach (Item i in itemBugcity) items.Add (i.uid, i);
		foreach (Item i in itemSecretlab) items.Add (i.uid, i);
		foreach (Item i in itemRocketroom) items.Add (i.uid, i);				
	}
	
	// Goes through item list and goes through formula pairs per item and adds the item-key to the target item's buildsInto-list
	private void linkTargetItems () {
		// Example: item C with formula (A, B) adds C to both A.buildsInto and B.buildsInto; a
		// formula naming A twice adds C to A twice.
		Item tempItem;
		foreach (KeyValuePair<string, Item> p in items) {
			for (int i=0; i<p.Value.buildsFrom.Count; i++) {
				items.TryGetValue (p.Value.buildsFrom[i].item1, out tempItem); 
				tempItem.buildsInto.Add (p.Value.uid);
				items.TryGetValue (p.Value.buildsFrom[i].item2, out tempItem); 
				tempItem.buildsInto.Add (p.Value.uid);		
			}
		}
	}
}
