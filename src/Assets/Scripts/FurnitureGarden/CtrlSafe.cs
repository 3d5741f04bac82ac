/*
 * Links keyhole clicks to a Safe. Inserting a held key checks that it fits, records it, plays a
 * sound and fires unlockActionChain once every keyhole is unlocked. Clicking without an item pulls
 * the top key back into the player's inventory. The controller registers as a player controller
 * stopped at Start, and its started and stopped hooks launch the optional start and stop chains.
 */
using UnityEngine;

public class CtrlSafe : CtrlBase, IShuttable
{
    public Safe safe;

    public CtrlFinite startActionChain;
    public CtrlFinite stopActionChain;
    public CtrlFinite unlockActionChain;

    public void Start()
    {
        //Stop safe actions at game start
        ninjaStop();

        Manager.playerControllers.Add(this);
    }

    public bool keyholeClicked(SafeKeyhole keyhole, string item)
    {
        // The item string becomes a SafeKey through the safe's catalogue; an unknown item yields
        // null, which plays the wrong-key sound.
        return keyholeClicked(keyhole, safe.getKey(item));
    }

    public bool keyholeClicked(SafeKeyhole keyhole, SafeKey key)
    {
        //Check if clicked via internal or external state
        if (key != null)
        {
            // A fitting key that is not in the safe's keys list is accepted here but not recorded
            // by Safe.addKey.
            if (keyhole.isFitting(key))
            {
                //Add key to safes locking system
                safe.addKey(key, keyhole);

                //Safe unlocked? 
                if (safe.isUnlocked())
                {
                    //Open safe
                    if (unlockActionChain != null)
                    {
                        Manager.hookTriggerController(unlockActionChain);
                    }
                    else
                    {
                        //obsolete
                        shutDown();
                    }
                }

                // The put-key sound plays on every accepted key, including the one that unlocks
                // the safe.
                safe.playPutKeySound();
                return true;
            }
            else
            {
                //play wrong sound
                safe.playWrongKeySound();
                return false;
            }
        }
        else
        {
            //play wrong sound
            safe.playWrongKeySound();
            return false;
        }
    }

    public bool keyholeClicked(SafeKeyhole keyhole)
    {
        SafeKey key = safe.removeKey(keyhole);

        if (key != null)
        {
            Manager.player.addItem(key.itemID, true);
            safe.playTakeKeySound();

            return true;
        }

        return false;
    }

    public void shutDown()
    {
        //Deactivate this ctrl
        isTicking = false;
    }

    public bool isShut()
    {
        // The safe counts as shut exactly when it is not ticking.
        return !isTicking;
    }

    public override void started()
    {
        if (startActionChain != null)
        {
            Manager.hookTriggerController(startActionChain);
        }
    }

    public override void stopped()
    {
        if (stopActionChain != null)
        {
            Manager.hookTriggerController(stopActionChain);
        }
    }
}
