/*
 * Serializable pairing of a SoundElement with the soundscape type it belongs to.
 */
using System;

[Serializable]
public class TypedSound
{
    public SoundElement sound;
    public SoundScapeType type;
}
