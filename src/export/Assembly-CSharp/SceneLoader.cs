/*
 * Loads scenes additively in the background, tracks which ones have been requested, and unloads
 * them by destroying their tagged root objects. A count of loads in progress backs isLoading, and
 * a preloader is shown while each load runs. In the editor, Start can read a one-shot flag and a
 * scene path from a cache file. It then loads that scene, moves the player there and switches the
 * game into its in-game state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SceneLoader : MonoBehaviour {
	private Dictionary<string, bool> loadedLevels = new Dictionary<string, bool>();
	private int levelAtLoadingCount = 0;
	private bool levelAllreadyLoaded = false;

	// Use this for initialization
	public void Start ()
	{
		// Registers itself with Manager as the scene loader before anything else here.
		Manager.sceneLoader = this;

		if (Application.isEditor) {
			bool isEditorMode = false;
			string scenePath = string.Empty;

			try{
				// The cache holds key=value lines. A missing file, or a line without '=', throws
				// and ends in the warning below.
				List<string> lines = readFile(Application.dataPath + "/editorCache/customPlay.cache");

				for (int i=0; i<lines.Count; i++){
					string[] parts = lines[i].Split('=');

					if (parts[0].Equals("customPlay")){
						if (parts[1].Equals("true")){
							isEditorMode = true;
							// The flag is turned off and written back before loading, so a custom
							// play launch happens only once per set flag.
							lines[i] = "customPlay=false";
						}
					}
					else if (parts[0].Equals("scenePath")){
						scenePath = parts[1];
					}
				}


				writeFile(lines, Application.dataPath + "/editorCache/customPlay.cache");

				if (isEditorMode && !scenePath.Equals(string.Empty)){
					// For example, "Assets/Scenes/bugcity.unity" splits to "Assets/Scenes/bugcity"
					// and then to "bugcity", which names the scene to load.
					string[] pathParts = scenePath.Split('.');

					string[] sceneNameParts;
					sceneNameParts = pathParts[0].Split('/');

					scenePath = sceneNameParts[sceneNameParts.Length-1];

					// The "main" scene is never loaded or teleported to by this path.
					if (!scenePath.Equals(string.Empty) && !scenePath.Equals("main")){

						loadLevelAdditiv(scenePath);
						teleportPlayer(scenePath);
						
						Manager.state = Gamestate.LOOP;
						Manager.menu.changeMenuState(Menustate.INGAME);
					}
				}
			}
			catch{
				Debug.LogWarning("Sorry, automated scene load did not work.");
			}
			
		}
	}

	/// <summary>
	/// Loads a level additiv while playing
    /// Needes coroutine LoadAsync
	/// </summary>
	/// <param name="inName">In name.</param>
	public void loadLevelAdditiv(string inName){
        // Passes a delegate that does nothing, so LoadAsync can always invoke its callback.
        loadLevelAdditiv(inName, delegate() { return; });
    }

	/// <summary>
	/// Same as LoadLevelAdditiv(string inName), just with callback method to run when the level is loaded.
    /// Needes coroutine LoadAsync
	/// </summary>
	/// <param name="inName"></param>
	/// <param name="callback"></param>
    public void loadLevelAdditiv(string inName, CallBackDelegate callback) {
        // A level counts as loaded as soon as its load is started, so a second request made while
        // it is still loading only logs a message.
        if(loadedLevels.TryGetValue(inName, out levelAllreadyLoaded)) {
            if(levelAllreadyLoaded == false) {
                StartCoroutine(LoadAsync(inName, callback));
                loadedLevels.Add(inName, true);
            }
            else {
                Manager.logger.info("Level " + inName + " allready loaded.", this);
            }
        }
        else {
            StartCoroutine(LoadAsync(inName, callback));
            loadedLevels.Add(inName, true);
        }
	}

	/// <summary>
	/// Loads a level in the background.
	/// </summary>
	/// <param name="inName"></param>
	IEnumerator LoadAsync (string inName, CallBackDelegate callback) {

		Manager.logger.info("Start loading level '" + inName + "'", this);

		// The counter goes up before the load and down after it finishes, so isLoading stays true
		// while any started load is unfinished.
		levelAtLoadingCount++;

		AsyncOperation async = Application.LoadLevelAdditiveAsync(inName);
        Preloader.getInstance().showPreloader();
        // I think unity does a kind of limited progress calculation, so we won't be able to get an exact result here.
        while (!async.isDone) {
            Manager.logger.info("Level '" + inName + "' loading progress... " + (async.progress) * 100 + "%", this);	//Debug
            yield return null;
		}

        Preloader.getInstance().hidePreloader();

			levelAtLoadingCount--;

			Manager.logger.info("Level '" + inName + "' loading done.", this);
			
        // The callback runs only after the preloader is hidden and the counter is lowered.
        callback.Invoke();
	}
	
	public bool isLoading(){
		if (levelAtLoadingCount == 0) {
			return false;
		} else {
			return true;
		}
	}

    public Dictionary<string, bool> getLoadedLevelsList() { 
        return this.loadedLevels;
    }

	/// <summary>
	/// Resets the loaded levels.
	/// </summary>
	public void resetLoadedLevels() {
        // Destroys every object tagged LevelContainer and forgets all loaded names, so any level
        // can be requested again.
        GameObject[] levelRoots = GameObject.FindGameObjectsWithTag("LevelContainer");
        for(int i = 0; i < levelRoots.Length; i++) {
            Destroy(levelRoots[i]);
        }
		this.loadedLevels = new Dictionary<string, bool>();
	}

	public void unloadLevel(string inName){
        GameObject[] levelRoots = GameObject.FindGameObjectsWithTag("LevelContainer");

        bool levelFound = false;
        foreach(GameObject levelRoot in levelRoots) {
            // A level's root is found by name: for "bugcity" the root must be named
            // "MasterPivot_bugcity". Every matching root is destroyed.
            if(levelRoot.name.Equals("MasterPivot_" + inName)) {
                this.loadedLevels.Remove(inName);
                Destroy(levelRoot);
                Manager.logger.debug("Level " + inName + " unloaded.");
                Resources.UnloadUnusedAssets();
                levelFound = true;
            }
        }
        if(!levelFound) {
            Manager.logger.debug("Level " + inName + " not loaded. No unload done.");
        }

	}

	/// <summary>
	/// Teleport Player at some Screenpoint if a Level is loaded inbetween 'play ingame'.
	/// Called from the object OpenLevelSelctedFromMenu
	/// </summary>
	/// <param name="inLevel">Level you where teleported to.</param>
	public void teleportPlayer(string inLevel){
		// Unknown level names leave the position unchanged, but the rotation below is reset in
		// every case.
		switch (inLevel) {
		
		case "tutorial":
			Manager.player.transform.position = new Vector3(3.1f, -0.05f, 1.6f); 
			break;
		case "storeroom": 
			Manager.player.transform.position = new Vector3(34.1f, -16.2f, -2.0f); 
			break;
		case "rocketroom":
			Manager.player.transform.position = new Vector3(58.0f, -45.57f, 0.6f); 
			break;
		case "bugcity":
			Manager.player.transform.position = new Vector3(44.0f, -27.78f, 5.3f); 
			break;
		case "spiderlair":
			Manager.player.transform.position = new Vector3(42.0f, -16.15f, 0.3f); 
			break;
		case "secretlab":
			Manager.player.transform.position = new Vector3(25.0f, -40.17f, 2.5f); 
			break;
		case "Devcraptests":
			Manager.player.transform.position = new Vector3(10.0f, 1.0f, 0.0f); 
			break;
		default:
			break;
		}
		
		Manager.player.transform.rotation = Quaternion.identity;
	}

	private List<string> readFile(string inPath){
		List<string> lines = new List<string>();

		using (StreamReader reader = new StreamReader(inPath)) {
			string line;
			while ((line = reader.ReadLine()) != null) {
				lines.Add(line);
			}
		}

		return lines;
	}

	private void writeFile(List<string> inLines, string inPath){
		// CreateText replaces the file's previous contents with the given lines.
		using (StreamWriter writer = File.CreateText(@inPath)){
			foreach (string text in inLines) {
				writer.WriteLine(text);
			}
		}
	}
}
