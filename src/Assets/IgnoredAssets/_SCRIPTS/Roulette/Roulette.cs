/*
 * A weighted random picker where each pocket has a size and spin returns a pocket with a chance
 * proportional to that size.
 */
using UnityEngine;

public class Roulette {
    private float[] pockets;
    private float total_size;
    private int current_pocket;

    public Roulette(int pocket_count) {
        // A count of zero or less still creates one pocket.
        pockets = pocket_count > 0 ? new float[pocket_count] : new float[1];
    }

    public void set_pocket_size(int pocket, float size) {
        pockets[pocket] = size;
        calc_total_size();
    }

    /// <summary>
    /// Adds up the sizes until the sum passes a random value in [0, total). For example, sizes 1
    /// and 3 give a total of 4, and a roll of 2.5 returns pocket 1. It returns -1 when no sum
    /// passes, as when all sizes are zero.
    /// </summary>
    public int spin() {
        float seek = 0f;
        float rand = Random.Range(0f, total_size);

        for (int i = 0; i < pockets.Length; i++) {
            seek += pockets[i];
            if (seek > rand) {
                return i;
            }
        }
        return -1;
    }

    private void calc_total_size() {
        total_size = 0f;
        for (int i = 0; i < pockets.Length; i++) {
            total_size += pockets[i];
        }
    }
}
