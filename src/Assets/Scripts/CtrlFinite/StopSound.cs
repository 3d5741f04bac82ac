/// <summary>
/// On its first tick, stops the audio item named by sound if AudioController knows it, and logs
/// otherwise, then finishes in every case.
/// </summary>
public class StopSound : CtrlFinite
{

    public string sound;

    public override void ticked()
    {
        if (sound != string.Empty)
        {
            if (AudioController.GetAudioItem(sound) != null)
            {
                AudioController.Stop(sound);
            }
            else
            {
                Manager.logger.info("Could not stop sound with id " + sound + ".", this);
            }
        }
        else
        {
            Manager.logger.info("audio item is null.", this);
        }
        finish();
    }
}
