/*
 * Saves and loads the game as XML files in a platform-dependent directory, one file per slot plus
 * a PNG screenshot. Objects to save are registered through SaveObjectIndexer components, each
 * holding pairs of a unique id and an ISavableObject component. Saving collects each object's
 * SaveData under its id, together with the list of loaded levels, into one SaveGameObject. Loading
 * resets the game, reads the file, loads the recorded levels additively in a coroutine, waits for
 * the scene loader to go idle, hands each indexed object its stored data and then invokes a
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Xml;
using System.Xml.Serialization;

public class SaveGameData : MonoBehaviour
{
	/// <summary>
	/// Indexers register themselves in Start; only the one named main_indexer survives
	/// resetIndexer.
	/// </summary>
	List<SaveObjectIndexer> indexerList = new List<SaveObjectIndexer>();

	public Camera menuScreenshotCam;
	string saveDir = string.Empty;
	string savePath = string.Empty;
	/// <summary>
	/// Six fixed slots, indices 0 to 5, matching the slotN file names scanned by readSaveFiles.
	/// </summary>
	SaveFile[] saveFiles = new SaveFile[6];
	
	//variables for error checking
	public bool _guiChecking;
	/// <summary>
	/// True only for the duration of an autosave call; it selects which camera saveScreenShot
	/// renders.
	/// </summary>
	bool _autosave;
	/// <summary>
	/// Shared by save and load. Any caught failure sets it so the final log reports an error, but
	/// the remaining steps still run.
	/// </summary>
	bool error;
	//Event Management
	private static CallBackDelegate cm;

	public void Awake() {
		Manager.saveGameData = this;
		// readSaveFiles writes into these instances rather than replacing them, so they must exist
		// before its first call.
		for (int i = 0; i < saveFiles.Length; i++) {
			//Avoid beeing null here -> prevent the inheritance to others saveFiles 
			saveFiles [i] = new SaveFile ();
		}
	}
	
	public void Start ()
	{
		// The two desktop players use per-user folders; any other platform, including the editor,
		// saves under the data folder.
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
			saveDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\Zallelia Entertainment\\Journey of a Roach\\Savegames\\";
		}else if(Application.platform == RuntimePlatform.OSXPlayer) {
			saveDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Library/Application Support/Zallelia Entertainment/Journey of a Roach/Savegames";
		} else{
			saveDir = Application.dataPath + "/save";
		}
		//Create a folder if it not already exists
		if(!Directory.Exists(saveDir)) {
			Directory.CreateDirectory(saveDir);
		}
	}
	
	public void addIndexer(SaveObjectIndexer inIndexer)
	{
		indexerList.Add(inIndexer);
	}
	
	public void resetIndexer()
	{
		//Remove all indexer but the main indexer
		for (int i = indexerList.Count-1; i >= 0 ; i--) {
			if(indexerList[i].indexerName != "main_indexer") {
				indexerList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// The slot name becomes the file name: "slot2" writes slot2.xml and slot2.png in saveDir. A
	/// failure of one object is logged and skipped, so the rest still saves.
	/// </summary>
	public void saveGame (string inSlot, bool inAutosave = false)
	{
		_autosave = inAutosave;
		Manager.logger.info("Saving game...", this);
		// Restored to Manager.previousState at the end of the method.
		Manager.state = Gamestate.SAVELOAD;
		savePath = saveDir + "/" + inSlot + ".xml";
		
		//stored elements
		SaveGameObject inSaveObject = new SaveGameObject();
		
		//saves indexer
		error = false;
		foreach (SaveObjectIndexer indexer in indexerList) 
		{
			foreach (SaveObject entry in indexer.gatheredData) 
			{
				try 
				{
					// Dictionary.Add throws on a duplicate uniqueId; that is caught here and
					// reported like any other failure of that entry.
					inSaveObject.data.Add(entry.uniqueId, ((ISavableObject)entry.objectReference).getSaveObject());
				}catch(System.Exception e){
					error = true;
					// The inner try guards the logging itself, which throws when the object
					// reference is missing.
					try
					{
						Manager.logger.error(entry.objectReference.gameObject.name + "(" + entry.objectReference.GetType() + ") could not be saved. -> " + e, this); 
						Debug.LogError(entry.objectReference.gameObject.name + "(" + entry.objectReference.GetType() + ") could not be saved."); 
					}catch{
						Manager.logger.error("Missing save reference.", this); 
						Debug.LogError("Missing save reference. Try updateing indexer (" + indexer.indexerName + ")."); 
					}
				}
			}
		}
		
		//saves loaded levels
		SaveData levelDataToSave = new SaveData();
		foreach (KeyValuePair<string, bool> levelToSave in Manager.sceneLoader.getLoadedLevelsList()) {
			levelDataToSave.addData(levelToSave.Key, levelToSave.Value);
		}
		// SaveGameLoader reads this key back to load levels before restoring objects.
		inSaveObject.data.Add("loadedLevelList", levelDataToSave);
		
		//Serializing
		try 
		{
			using (XmlWriter writer = XmlWriter.Create(savePath)) {
				XmlSerializer xmlSerializer = new XmlSerializer (typeof(SaveGameObject));
				xmlSerializer.Serialize (writer, inSaveObject);
			}
			
			// readSaveFiles shows the file's creation time as the save time, so it is stamped with
			// the current time on every save.
			System.IO.File.SetCreationTime(savePath, System.DateTime.Now);
			
			// Inside the same try, so a failed serialization writes no new screenshot.
			saveScreenShot(saveDir + "/" + inSlot + ".png");
			
		}catch(System.Exception e){
			Manager.logger.error("Error while serializing. (" + e.ToString() + ")");
			error = true;
		}
	

		//Error checking
		if(error){
			Manager.logger.error("Error while saving. Watch log for details.", this);
		}else{
			Manager.logger.info("Game successfully saved.", this);
		}


		_autosave = false;
		Manager.state = Manager.previousState;
	}
	
	public void loadGame(string inSlot)	{
		// Overload with a callback that does nothing.
		loadGame(inSlot, () => { return; });
	}

	public void loadGame (string inSlot, CallBackDelegate callback)
	{
		Manager.logger.info("Loading game...", this);
		Manager.state = Gamestate.SAVELOAD;
		
		//LOAD!
		StartCoroutine(SaveGameLoader(inSlot, callback));
	}
	
	public bool hasSaveGame() {
		readSaveFiles ();
		for (int i = 0; i < saveFiles.Length; i++) {
			if(saveFiles[i].used == true) {
				return true;
			}
		}
		return false;
	}
	
	public bool hasSaveGame(int inSlotIndex) {
		readSaveFiles ();
		// inSlotIndex must be 0 to 5; other values throw IndexOutOfRangeException.
		if(saveFiles [inSlotIndex].used == true) {
			return true;
		}
		return false;
	}
	
	public SaveFile[] getSavedGames() {
		readSaveFiles ();
		// Returns the internal array itself after refreshing it from disk, so callers share these
		// SaveFile instances.
		return saveFiles;
	}
	
	/// <summary>
	/// Runs as a coroutine so frames can advance while levels load additively.
	/// </summary>
	IEnumerator SaveGameLoader(string inSlot, CallBackDelegate callback)
	{
		//Reset the game 
		Manager.resetGame();

		//load objects
		SaveGameObject loadedData = new SaveGameObject();
		
		savePath = saveDir + "/" + inSlot + ".xml";
		error = false;
		
		//Deserializing
		try
		{
			using (XmlReader xr = XmlReader.Create(savePath)) {
				XmlSerializer serializer = new XmlSerializer(typeof(SaveGameObject));
				loadedData = (SaveGameObject)serializer.Deserialize(xr);
			}
		}catch(System.Exception e) {
			// A failed read sets error, which later skips handing data to the objects.
			Manager.logger.error("Error while deserializing. (" + e.ToString() + ")");
			error = true;
		}
		
		//first get and load all levels -> wait until it's done
		try
		{
			SaveData levelsToLoad;
			if (loadedData.data.TryGetValue ("loadedLevelList", out levelsToLoad)) {
				foreach (KeyValuePair<string, object> entry in levelsToLoad.data) {
					// Levels stored with false are not loaded.
					if((bool)entry.Value)	{
						Manager.sceneLoader.loadLevelAdditiv(entry.Key);
					}
				}
			}
		}catch{
			error = true;
			Manager.logger.error("Error while loading level data.", this);
		}
		
		// Polls once per frame and yields before the first check, so at least one frame passes
		// even when nothing is loading.
		bool waitingForLevels = true;
		while(waitingForLevels) {
			yield return null;
			if(!Manager.sceneLoader.isLoading()) {
				waitingForLevels = false;
			}
		}
		
		if(!error)
		{
			//Load all indexed objects
			foreach (SaveObjectIndexer indexer in indexerList) 
			{
				foreach (SaveObject so in indexer.gatheredData)
				{
					SaveData foundData;
					// Objects with no entry under their id are left untouched.
					if (loadedData.data.TryGetValue(so.uniqueId, out foundData))
					{
						try
						{
							((ISavableObject)so.objectReference).setLoadedData(foundData);
						}catch(System.Exception e) {
							error = true;
							Manager.logger.error(((ISavableObject)so.objectReference) + " could not be loaded. -> " + e , this);
						}
					}
				}
			}
		}
		
		//Error checking
		if(error){
			Manager.logger.error("Error while loading. Watch log for details.", this);
		}else{
			Manager.logger.info("Game successfully loaded.", this);
		}

		// Called in every outcome, including after errors.
		callback();
	}
	
	private void readSaveFiles() {
		for (int i = 0; i < saveFiles.Length; i++) {
			// Only the fixed names slot0 to slot5 are scanned, so saves under other names do not
			// appear here. This also overwrites the shared savePath, which saveGame and the loader
			// set again before use.
			savePath = saveDir + "/slot" + i + ".xml";
			string imagePath = saveDir + "/slot" + i + ".png";
			
			// A slot counts as used only when both the XML and its PNG exist.
			if(System.IO.File.Exists(savePath) && System.IO.File.Exists(imagePath)) {
				saveFiles[i].used = true;
				saveFiles[i].time = HelperFunctions.getTimeFormat(System.IO.File.GetCreationTime(savePath));
				
				// The texture is created once per slot and reused; LoadImage resizes it to the
				// PNG's dimensions.
				if (saveFiles[i].image == null) saveFiles[i].image = new Texture2D(160,90);
				using (FileStream fs=System.IO.File.OpenRead(imagePath)) {
					byte[] bytes=new byte[fs.Length];
					fs.Read(bytes, 0, (int)fs.Length);
					saveFiles[i].image.LoadImage(bytes);
				}
			} else {
				saveFiles[i].used = false;
			}
		}
	}
	
	private void saveScreenShot (string inPath)
	{
		// 960 by 540 is 16:9, matching the aspect forced on the camera below.
		int resWidth = 960;
		int resHeight = 540;

		Texture2D screenShot = null;
		// Manual saves render the menu screenshot camera; autosaves render the player camera.
		if(!_autosave)
		{
			RenderTexture rt = RenderTexture.GetTemporary(resWidth, resHeight, 24);
			RenderTexture.active = rt;
			// The previous aspect and target texture are kept so the camera can be put back after
			// the off-screen render.
			float fieldOfViewFormer = menuScreenshotCam.aspect;
			RenderTexture targetFormer = menuScreenshotCam.targetTexture;
			menuScreenshotCam.aspect = 16f / 9f;
			menuScreenshotCam.targetTexture = rt;
			menuScreenshotCam.Render ();
			// ReadPixels copies from RenderTexture.active, so this must run before the temporary
			// texture is released.
			screenShot = getActiveRTAsPNG (resWidth, resHeight);
			RenderTexture.ReleaseTemporary(rt);
			RenderTexture.active = null;
			menuScreenshotCam.targetTexture = targetFormer;
			menuScreenshotCam.aspect = fieldOfViewFormer;
		}else{
			float fieldOfViewFormer = Manager.ctrlPlayerCam.camera.aspect;
			RenderTexture rt = RenderTexture.GetTemporary(resWidth, resHeight, 24);
			RenderTexture.active = rt;
			Camera.main.aspect = 16f / 9f;
			Manager.ctrlPlayerCam.camera.targetTexture = rt;
			Manager.ctrlPlayerCam.camera.Render ();
			screenShot = getActiveRTAsPNG (resWidth, resHeight);
			RenderTexture.ReleaseTemporary(rt);
			RenderTexture.active = null;
			Manager.ctrlPlayerCam.camera.targetTexture = null;
			Manager.ctrlPlayerCam.camera.aspect = fieldOfViewFormer;
		}

		byte[] bytes = screenShot.EncodeToPNG();
		File.WriteAllBytes(inPath, bytes);
	}

	Texture2D getActiveRTAsPNG(int resWidth, int resHeight) {
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		screenShot.Apply();
		return screenShot;
	}
}
/// <summary>
/// Pairs a component to be saved with the id that keys its data in the save file; saving and
/// loading cast the component to ISavableObject.
/// </summary>
[System.Serializable]
public class SaveObject {
	//make it public, because unity can only serialize public variables
	[SerializeField]public MonoBehaviour objectReference;
	public string uniqueId = string.Empty;

}
public class SaveObjectIndexer : MonoBehaviour
{
	public int objectCount;
	public SaveObject[] gatheredData;
	public string indexerName = string.Empty;
	

	public void Start ()
	{
		// Keeps the indexer from registering outside play mode.
		if(Application.isPlaying) { 
			Manager.saveGameData.addIndexer(this);
		}
	}
		

	public void setSaveObjectData (List<SaveObject> inData)
	{
		// Copies the list into a fresh array and sets objectCount to its length.
		objectCount = inData.Count;
		gatheredData = new SaveObject[objectCount];
		for (int i = 0; i < objectCount; i++) {
			gatheredData[i] = inData[i];
		}
	}
	
}
