/*
 * Per-player settings for cup-and-balls: a distracted flag and action chains for start, stop, win
 * and loss.
 */
using UnityEngine;

public class CupNBallsPlayer : MonoBehaviour {
    public bool isDistracted = false;

    public CtrlFinite startGameActionChain;
    public CtrlFinite stopGameActionChain;
    public CtrlFinite winActionChain;
    public CtrlFinite lostActionChain;
}
