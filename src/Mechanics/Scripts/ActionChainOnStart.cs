/*
 * Hands a configured action chain to the manager once, when the component starts.
 */
using UnityEngine;

public class ActionChainOnStart : MonoBehaviour
{
    public CtrlFinite actionChain;
    private bool _done;

    public void Start()
    {
        if (!this._done)
        {
            Manager.hookTriggerController(this.actionChain);
            this._done = true;
        }
    }
}
