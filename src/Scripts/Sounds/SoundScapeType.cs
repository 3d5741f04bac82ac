// The kind of place a sound scape is; TravelingSound picks its audio id by it.
public enum SoundScapeType { DEFAULT, INDOOR, OUTDOOR }
