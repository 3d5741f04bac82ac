// Stand-in for Audio Toolkit (ClockStone), a third-party Unity asset (not its code): audio ids and categories come
// from an AudioController component's own lists; playing makes an AudioObject that runs for its clip length. No sound.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class AudioSubItem {
	public float Volume = 1;
	public float ClipLength = 1;
}

[System.Serializable]
public class AudioItem {
	public string Name = "";
	public float Volume = 1;
	public float MinTimeBetweenPlayCalls = 0.1f;
	public List<AudioSubItem> subItems = new List<AudioSubItem> ();
}

[System.Serializable]
public class AudioCategory {
	public string Name = "";
	public float Volume = 1;
	public List<AudioItem> AudioItems = new List<AudioItem> ();
}

public class AudioObject : MonoBehaviour {
	public AudioItem audioItem { get; internal set; }
	public AudioSubItem subItem { get; internal set; }
	public AudioCategory category { get; internal set; }
	public float volume;
	public float audioTime;
	public bool isFadingOut { get; private set; }
	float fadeOutTime, fadeStart, fadeVolume;

	public bool IsPlaying () { return this != null && AudioController.playing.Contains (this) && audioTime < subItem.ClipLength; }
	public void DestroyAudioObject () { AudioController.playing.Remove (this); Destroy (gameObject); }
	internal void fadeOut (float seconds) {
		if (seconds <= 0) { DestroyAudioObject (); return; }
		isFadingOut = true; fadeOutTime = seconds; fadeStart = audioTime; fadeVolume = volume;
	}
	void Update () {
		audioTime += Time.deltaTime;
		if (isFadingOut) volume = fadeVolume * Mathf.Clamp01 (1 - (audioTime - fadeStart) / fadeOutTime);
		if (!IsPlaying () || (isFadingOut && volume <= 0)) DestroyAudioObject ();
	}
}

public class AudioController : MonoBehaviour {
	public List<AudioCategory> AudioCategories = new List<AudioCategory> ();
	static AudioController instance;
	static float globalVolume = 1;
	internal static readonly List<AudioObject> playing = new List<AudioObject> ();
	readonly Dictionary<string, float> lastPlayed = new Dictionary<string, float> ();

	void Awake () { instance = this; playing.Clear (); globalVolume = 1; }

	static AudioCategory categoryOf (string audioID) {
		return instance == null ? null : instance.AudioCategories.FirstOrDefault (c => c.AudioItems.Any (i => i.Name == audioID));
	}
	public static bool IsValidAudioID (string audioID) { return categoryOf (audioID) != null; }
	public static AudioItem GetAudioItem (string audioID) {
		var c = categoryOf (audioID);
		return c == null ? null : c.AudioItems.First (i => i.Name == audioID);
	}
	public static AudioObject Play (string audioID) { return Play (audioID, null); }
	public static AudioObject Play (string audioID, Transform parent) {
		var category = categoryOf (audioID);
		if (category == null) { Debug.LogWarning ("Audio item with name '" + audioID + "' does not exist"); return null; }
		var item = GetAudioItem (audioID);
		if (item.subItems.Count == 0) item.subItems.Add (new AudioSubItem ());
		if (instance.lastPlayed.TryGetValue (audioID, out float last) && Time.time - last < item.MinTimeBetweenPlayCalls && Time.time > last) return null;
		instance.lastPlayed[audioID] = Time.time;
		var go = new GameObject ("AudioObject:" + audioID);
		if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
		var sub = item.subItems[Random.Range (0, item.subItems.Count)];
		var audio = go.AddComponent<AudioObject> ();
		audio.audioItem = item; audio.subItem = sub; audio.category = category;
		audio.volume = globalVolume * category.Volume * item.Volume * sub.Volume;
		playing.Add (audio);
		return audio;
	}
	public static bool IsPlaying (string audioID) { return playing.Any (a => a != null && a.audioItem.Name == audioID && a.IsPlaying ()); }
	public static void Stop (string audioID) { Stop (audioID, 0); }
	public static void Stop (string audioID, float fadeOut) {
		foreach (var a in playing.Where (a => a != null && a.audioItem.Name == audioID).ToList ()) a.fadeOut (fadeOut);
	}
	public static float GetCategoryVolume (string name) {
		var c = instance == null ? null : instance.AudioCategories.FirstOrDefault (x => x.Name == name);
		return c == null ? 0 : c.Volume;
	}
	public static void SetCategoryVolume (string name, float volume) {
		var c = instance == null ? null : instance.AudioCategories.FirstOrDefault (x => x.Name == name);
		if (c != null) c.Volume = volume;
	}
	public static void SetGlobalVolume (float volume) { globalVolume = volume; }
}
