using UnityEngine;

/// <summary>
/// Data structure uses to misplace data into a serializable file.
/// </summary>
public class SaveGameObject
{
    /// <summary>
    /// Holds one packed SaveData per key, so all entries serialize as a single map.
    /// </summary>
    public SerializableDictionary<string, SaveData> data = new SerializableDictionary<string, SaveData>();

}
