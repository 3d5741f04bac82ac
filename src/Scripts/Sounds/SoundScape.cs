/*
 * Marks an area whose SoundElements a SoundScapeController fades in and out while the player's
 * SoundScapeAgent is inside it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundScape : MonoBehaviour
{
    public SoundElement[] sounds;
    public bool isPlaying ;
    public float totalVolPercent;
    public bool containsAgent;
    public SoundScapeType type;
    public float fadeSpeed = 1.0f;

    public void Start()
    {
        // The tag is what SoundScapeAgent checks on trigger events; the layer keeps the area out
        // of default raycasts.
        this.gameObject.tag = "SoundScape";
        this.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        // A scape flagged as containing the agent at start hands its collider to the player's
        // agent as if it had been entered.
        if(this.containsAgent)
        {
            SoundScapeAgent agent = Manager.player.GetComponent<SoundScapeAgent>();
            if(agent != null)
                agent.OnTriggerEnter(this.collider);
        }
    }
}
