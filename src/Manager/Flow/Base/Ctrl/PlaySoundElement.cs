/*
 * Plays the assigned SoundElement on the first tick, logs an error when none is set, and ends the
 * step either way.
 */
using UnityEngine;
public class PlaySoundElement : CtrlFinite
{
    public SoundElement soundElement;

    public override void ticked()
    {
        if (soundElement != null)
        {
            soundElement.play();
        }
        else
        {
            Manager.logger.error("Sound Element missing!", this);
        }
        finish();
    }
}
