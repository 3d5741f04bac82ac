using UnityEngine;

/// <summary>
/// Switches the active light probes to this scene's probes when the player enters the trigger.
/// </summary>
public class LightProbeSwapper : MonoBehaviour
{
    public LightProbes sceneLightProbes;

    public void OnTriggerEnter(Collider other)
    {
        // Only objects tagged "Player" switch the probes. Without assigned probes, the current
        // probes stay in place.
        if (other.tag == "Player" && sceneLightProbes != null)
        {
            LightmapSettings.lightProbes = sceneLightProbes;
        }
    }
}
