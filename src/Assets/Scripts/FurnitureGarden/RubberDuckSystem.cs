/*
 * Recognises melodies played on rubber ducks. Each song keeps its own list of recent duck ids,
 * which grows while it matches the start of that song's melody and restarts from the latest hit on
 * a mismatch. A complete match clears every list and fires that song's success chain. A pause
 * longer than minTimeToNextSound also clears the lists and may fire generalHitActionChain.
 */
using System.Collections.Generic;
using UnityEngine;

public class RubberDuckSystem : MonoBehaviour
{
    public RubberDuckSong[] rubberDuckSongs;
    float lastDuckClicked;
    /// <summary>
    /// Holds one list per song, in the same order as rubberDuckSongs; resetAllCaches rebuilds it.
    /// </summary>
    List<List<int>> correctMelodyCache = new List<List<int>>();

    public float minTimeToNextSound = 3f;

    public CtrlFinite generalHitActionChain;

    float generalHitChainWait;
    public float generalHitChainMinWait = 10f;

    public void Start()
    {
        resetAllCaches();
    }

    public void hitRubberDuck(int id)
    {
        //Check if last hit is long time ago -> has to restart
        if (Time.time - lastDuckClicked > minTimeToNextSound)
        {
            resetAllCaches();

            ///general hit sound
            if (generalHitChainWait > generalHitChainMinWait)
            {
                generalHitChainWait = 0;
                Manager.hookTriggerController(generalHitActionChain);
            }
        }

        bool correct = true;

        for (int i = 0; i < rubberDuckSongs.Length; i++)
        {
            correctMelodyCache[i].Add(id);

            //compare

            correct = true;
            for (int n = 0; n < correctMelodyCache[i].Count; n++)
            {
                if (correctMelodyCache[i][n] != rubberDuckSongs[i].melody[n])
                {
                    correct = false;
                    break;
                }
            }

            if (!correct)
            {
                correctMelodyCache[i].Clear();
                // The mismatching hit is kept as a possible first note. Example: with melody 1,2,3
                // and hits 1,1,2,3, the second 1 leaves [1], and then 2 and 3 complete the melody.
                correctMelodyCache[i].Add(id);
            }
            else
            {
                if (correctMelodyCache[i].Count == rubberDuckSongs[i].melody.Length)
                {
                    //RESET ALL CACHES
                    resetAllCaches();
                    //Trigger success action
                    if (rubberDuckSongs[i].successActionChain != null)
                    {
                        // The caches were just replaced, so songs later in this loop start fresh
                        // lists from this same hit.
                        Manager.hookTriggerController(rubberDuckSongs[i].successActionChain);
                    }
                    else
                    {
                        Manager.logger.error("Action chain missing.", this);
                    }
                }
            }
        }

        // The wait sums every gap since the last firing. Example: with hits 4 s apart and a
        // minimum of 10, the sums seen are 4, 8, 12, so the fourth hit fires and resets to 0.
        generalHitChainWait += Time.time - lastDuckClicked;
        lastDuckClicked = Time.time;
    }

    void resetAllCaches()
    {
        //resert caches
        correctMelodyCache = new List<List<int>>();
        for (int i = 0; i < rubberDuckSongs.Length; i++)
        {
            correctMelodyCache.Add(new List<int>());
        }
    }
}
