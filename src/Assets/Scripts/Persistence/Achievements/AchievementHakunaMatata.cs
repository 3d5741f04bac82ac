/*
 * Tracks one flag per Worms value, all false at start and keyed by the enum's int values. Each
 * TrackerHakunaMatata reports its Worms value as the key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementHakunaMatata : TrackerAchievement {
    public AchievementHakunaMatata(string n) {
        setName(n);
        // fill target dictionary
        Dictionary<int, bool> dict = getElements();
        foreach (int level in Enum.GetValues(typeof (Worms))) {
            dict.Add(level, false);
        }
        setElements(dict);
    }

    /// <summary>
    /// Only HOMEROOM is numbered explicitly and the rest follow in order, so SPIDERLAIR is 9 and
    /// there are ten keys.
    /// </summary>
    public enum Worms {
        HOMEROOM = 0, SEWER, KITCHEN, CONTROLROOM, ROCKETTOWER, LABYRINTH, BUNKERSAFE, ROCKETSILO, WEAPONRACKET, SPIDERLAIR
    }

}
