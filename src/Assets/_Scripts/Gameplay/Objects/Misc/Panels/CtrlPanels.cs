/*
 * Holds two panel types: one shuts down its CtrlCupNBalls controller, and the other keeps a safe's
 * keyhole sprites in step with its keys whenever the safe raises its update event.
 */
using UnityEngine;

public class CupNBallsPanel : CtrlPanel {
	
	public CtrlCupNBalls cupNBallsController;
	
	public override void stopControlledSystem() {
		cupNBallsController.shutDown();
	}
}

public class SafePanel : CtrlPanel {

    public CtrlSafe safeController;
    public Safe safe;

	
	public override void stopControlledSystem() {
        if (safeController != null) {
		    safeController.shutDown();
        }
	}
	
	public override void startHook() {
        // Unsubscribing first keeps the handler attached only once, even if startHook runs again.
        safe.eSafeUpdate -= updateSprites;
        safe.eSafeUpdate += updateSprites;

	}

    private void updateSprites(Safe safe) {
        foreach (SafeKeyhole keyhole in safe) {
            // The result includes the keyhole's own sprite at index 0, so key sprites fill from
            // index 1.
            tk2dSprite[] sprites = keyhole.keyholeSprite.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite s in sprites) {
                s.gameObject.SetActive(true);
            }
            int i = 1;
            foreach (SafeKey key in keyhole) {
                if (sprites.Length > i) {
                    sprites[i].spriteId = sprites[i].GetSpriteIdByName(key.spriteID);
                }
                else {
                    // Each missing slot gets a new GUI-layer sprite, placed 0.05 units further
                    // toward negative z per index, e.g. key 3 at -0.15.
                    GameObject keyObj = new GameObject("sprite");
                    tk2dSprite.AddComponent(keyObj, keyhole.keyholeSprite.Collection, keyhole.keyholeSprite.GetSpriteIdByName(key.spriteID));
                    keyObj.transform.parent = keyhole.keyholeSprite.transform;
                    keyObj.transform.position = keyhole.keyholeSprite.transform.position + Vector3.forward * - 0.05f * i;
                    keyObj.layer = LayerMask.NameToLayer("GUI");
                }
                i++;
            }
            // Sprites beyond the key count are hidden; e.g. with four sprites and one key, indices
            // 2 and 3 are hidden.
            for (int j = i; j < sprites.Length; j++) {
                sprites[j].gameObject.SetActive(false);
            }
        }
    }
}
