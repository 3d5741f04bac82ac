/*
 * Evaluates an AND of OR groups: a group passes if any of its items passes, and the whole
 * condition fails as soon as one group has no passing item.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OrTests {
    public List<ConditionItem> orTests;
}

public class Condition : MonoBehaviour {
    public List<OrTests> andTests;

    public bool checkCondition() {
        // With no groups the loop never runs and b stays false, so an empty list gives false.
        bool b = false;
        foreach (OrTests orTests in andTests) {
            b = false;
            foreach (ConditionItem item in orTests.orTests) {
                if (item.checkConditionItem()) {
                    b = true;
                    break;
                }
            }
            
            // if a or failed -> full failure
            if (!b) {
                return false;
            }
        }
        // otherwise return true
        return b;
    }
}
