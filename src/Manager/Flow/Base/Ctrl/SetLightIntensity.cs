/*
 * Eases one or more lights to a target intensity, with halo lights set to haloFactor times that
 * value. With flickering on, it instead walks through FlickerState steps, each with its own
 * target, ease time and pause. ticked() advances time and interpolates from startIntensity. When a
 * target is reached, it starts the pause and moves to the next step. All timing state and every
 * light's intensity are saved and restored.
 */
using UnityEngine;

/// <summary>
/// One flicker step holds the intensity to reach, the seconds to ease there and the seconds to hold
/// before the next step.
/// </summary>
[System.Serializable]
public class FlickerState
{
    public float intensity;
    public float duration;
    public float pause;
}


public class SetLightIntensity : CtrlFinite, ISavableObject
{

    public Light[] targetLights;
    public float targetDuration = 1.5f;
    public float targetIntensity;
    public float haloFactor = 2.0f;
    public Light[] targetLightsHalos;
    public bool flickering;
    public FlickerState[] interval;

    /// <summary>
    /// Each branch that still has work clears this flag during the tick, and finish() runs only if
    /// it stays true.
    /// </summary>
    private bool allDone;
    private float time;
    private float actualIntensity;
    private float startIntensity;

    private int flickerIndex;
    private float waitTime;


    public override void started()
    {
        // The first light's current intensity is the easing start for all lights.
        if (targetLights.Length > 0)
        {
            startIntensity = targetLights[0].intensity;
            actualIntensity = startIntensity;
        }
    }

    public override void ticked()
    {
        allDone = true;
        // During a pause, intensities are left alone and only the pause counts down.
        if (waitTime <= 0.0f)
        {
            time += Time.deltaTime * Manager.settings.globalSpeedFactor;

            if (flickering)
            {
                // In flicker mode the current step overwrites targetIntensity and targetDuration,
                // replacing the inspector values.
                targetIntensity = interval[flickerIndex].intensity;
                targetDuration = interval[flickerIndex].duration;
            }

            if (actualIntensity != targetIntensity)
            {
                allDone = false;
                // Interpolation always starts from startIntensity, with progress time /
                // targetDuration; for example, 1.5 s at time 0.75 gives 0.5. The exact inequality
                // keeps this branch running while the eased value differs from the target at all.
                actualIntensity = Mathfx.Berp(startIntensity, targetIntensity, (1.0f / (float)targetDuration) * (float)time);
            }
            else
            {
                actualIntensity = targetIntensity;
                if (flickering)
                {
                    // A reached flicker target starts that step's pause and resets time. It also
                    // moves startIntensity to the reached value, so the next step eases from
                    // there. After the last step, flickerIndex equals interval.Length, allDone
                    // stays true and the step finishes this tick without waiting out that pause.
                    waitTime = interval[flickerIndex].pause;
                    time = 0;
                    flickerIndex += 1;
                    startIntensity = actualIntensity;
                    if (flickerIndex < interval.Length)
                    {
                        allDone = false;
                    }
                }
            }

            foreach (Light light in targetLights)
            {
                if (light != null)
                {
                    light.intensity = actualIntensity;
                }
                else
                {
                    Manager.logger.error("Light missing", this);
                }
            }

            foreach (Light light in targetLightsHalos)
            {
                if (light != null)
                {
                    light.intensity = actualIntensity * haloFactor;
                }
                else
                {
                    Manager.logger.error("Light missing", this);
                }
            }
        }
        else
        {
            waitTime -= Time.deltaTime * Manager.settings.globalSpeedFactor;
            allDone = false;
        }

        if (allDone)
        {
            finish();
        }

    }

    /// <summary>
    /// Only the counters are reset; started() resets startIntensity and actualIntensity.
    /// </summary>
    public override void stopped()
    {
        time = 0;
        waitTime = 0;
        flickerIndex = 0;
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        saveData.addData("time", time);
        saveData.addData("waittime", waitTime);
        saveData.addData("actualIntensity", actualIntensity);
        saveData.addData("startIntensity", startIntensity);
        saveData.addData("flickerIndex", flickerIndex);
        // Main and halo lights use separate counters that skip null entries, giving the keys
        // light_i and lightshalo_i that setLoadedData reads back the same way.
        int i = 0;
        foreach (Light light in targetLights)
        {
            if (light != null)
            {
                saveData.addData("light_" + i, light.intensity);
                i += 1;
            }
        }
        i = 0;
        foreach (Light light in targetLightsHalos)
        {
            if (light != null)
            {
                saveData.addData("lightshalo_" + i, light.intensity);
                i += 1;
            }
        }
        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        time = (float)loadedData.getData("time");
        waitTime = (float)loadedData.getData("waittime");
        actualIntensity = (float)loadedData.getData("actualIntensity");
        startIntensity = (float)loadedData.getData("startIntensity");
        flickerIndex = (int)loadedData.getData("flickerIndex");
        int i = 0;
        foreach (Light light in targetLights)
        {
            if (light != null)
            {
                light.intensity = (float)loadedData.getData("light_" + i);
                i += 1;
            }
        }
        i = 0;
        foreach (Light light in targetLightsHalos)
        {
            if (light != null)
            {
                light.intensity = (float)loadedData.getData("lightshalo_" + i);
                i += 1;
            }
        }
    }

}
