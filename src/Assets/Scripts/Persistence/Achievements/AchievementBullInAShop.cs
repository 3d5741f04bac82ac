/*
 * Tracks one flag per Breakables value, each starting false, in the dictionary inherited from
 * TrackerAchievement. Each TrackerBullInAShop reports its Breakables value as an int key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementBullInAShop : TrackerAchievement {

    public AchievementBullInAShop(string n) {
        setName(n);
        // fill target dictionary
        Dictionary<int, bool> dict = getElements();
        // The enum's int values become the keys, so adding a member adds one more element to
        // track.
        foreach (int level in Enum.GetValues(typeof(Breakables))) {
            dict.Add(level, false);
        }
        setElements(dict);
    }

    public enum Breakables {
        SPIDERLAIRWAND = 0, SPIDERLAIRBILD = 1, AQUARIUM = 2, STROMKASTEN = 3, CONTROLLROOMKUPPEL = 4, SCHATZTRUHE = 5
    }
    
}
