// An object whose state SaveGameData saves and loads by its guid.
public interface ISavableObject {
	string guid { get; set; }
	SaveData getSaveObject();
	void setLoadedData(SaveData loadedData);
}
