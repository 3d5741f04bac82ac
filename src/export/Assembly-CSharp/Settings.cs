/*
 * Holds the user's settings, loads them from PlayerPrefs with built-in defaults and writes them
 * back. It also applies them to audio, frame rate, resolution, quality and the aspect-dependent
 * menus and cameras. Volume properties push each change straight to AudioController, so loading a
 * volume also applies it. init reads the settings, caps the frame rate and applies the resolution,
 * and updateResolution then raises eResolutionChange. eInputChange is raised only through
 * updateController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Settings object that saves global user settings states.
/// </summary>
public class Settings: NonMonoBehaviour {

    public delegate void SettingsChangeHandler(Settings settings);
    /// <summary>
    /// Both events start with an empty handler, so they can be raised with no subscribers and
    /// without a null check.
    /// </summary>
    public event SettingsChangeHandler eResolutionChange = delegate(Settings agent) { };

    public delegate void InputChangeHandler(Settings settings);
    public event InputChangeHandler eInputChange = delegate(Settings agent) { };

    /// <summary>
    /// Filled from version.txt as gameVersion.buildVersion; it stays empty when that file can't be
    /// read.
    /// </summary>
    public string version = string.Empty;
	public FeedbackMode feedbackMode = FeedbackMode.FULL;
    public string guid = string.Empty;
    public LogMsgType logLevel;
    public string languageID;
    public float globalSpeedFactor = 1f;
    private string defaultLanguageID = "eng";
    public bool controllerEnabled;
    public bool hotspotsEnabled = true;
    private bool defaultControllerEnabled;
    private bool defaultHotspotsEnabled = true;
    /// <summary>
    /// The 0.5 start values hold only until readSettingsFromFile runs; where no PlayerPrefs key is
    /// stored, the volume defaults of 1 are used instead.
    /// </summary>
    private float currentSoundMasterVolume = 0.5f;
    public float soundMasterVolume {
        get {
            return this.currentSoundMasterVolume;
        }
        // Setting the master volume also sets the global volume in AudioController, so the value
        // takes effect at once.
        set {
            this.currentSoundMasterVolume = value;
            AudioController.SetGlobalVolume(currentSoundMasterVolume);
        }
    }
    private float defaultSoundMasterVolume = 1f;
    private float currentMusicVolume = 0.5f;
    public float soundMusicVolume {
        get {
            return this.currentMusicVolume;
        }
        set {
            this.currentMusicVolume = value;
            AudioController.SetCategoryVolume("Music", this.currentMusicVolume);
        }
    }
    private float defaultMusicVolume = 1f;
    private float currentEffectVolume = 0.5f;
    public float soundEffectVolume {
        get {
            return this.currentEffectVolume;
        }
        // The effect volume is spread over many audio categories by updateSoundEffectVolume.
        set {
            this.currentEffectVolume = value;
            this.updateSoundEffectVolume();
        }
    }
    private float defaultEffectVolume = 1f;
    public int screenWidth;
    public int screenHeight;
    public bool fullscreen;
    private bool defaultFullscreen = true;
    public float aspect;
    public int qualitySetting;
    /// <summary>
    /// Used as the quality level when no quality setting is stored.
    /// </summary>
    public int defaultQualitySetting;
    private int framesLimit = 60;

    /// <summary>
    /// Reads default settings or custom settings from custom user file.
    /// </summary>
    public override void init()
    {
        // The order matters: resolution, fullscreen and quality must be read before
        // updateResolution applies them.
        readSettingsFromFile();
        Application.targetFrameRate = framesLimit;
        updateResolution();
    }

    public void readSettingsFromFile() {
        try {
            //Get game version
            List<String> lines = HelperFunctions.readFile(Application.dataPath + "/version.txt");
            string gameVersion = string.Empty;
            string buildVersion = string.Empty;

            foreach(string line in lines) {
                string[] parts = line.Split('=');
                if (parts[0].Equals("gameVersion")){
                    gameVersion = parts[1];
                }
                else if (parts[0].Equals("buildVersion")){
                    buildVersion = parts[1];
                    // Build numbers are left-padded with zeros to three digits: gameVersion 1.2
                    // and buildVersion 7 give version "1.2.007".
                    while (buildVersion.Length < 3){
                        buildVersion = "0"+buildVersion;
                    }
                }
            }
            this.version = gameVersion + "." + buildVersion;
            Manager.logger.info("Version: " + this.version, this);
        }
        catch {
            Manager.logger.info("Version: no version.txt available", this);
        }
        Manager.logger.info("Reading user settings....", this);
        // The guid is created once and stored right away, so later runs on the same machine read
        // the same value.
        if (PlayerPrefs.HasKey("obdalor_guid")) {
            this.guid = PlayerPrefs.GetString("obdalor_guid");
        }
        else {
            this.guid = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("obdalor_guid", this.guid);
        }

        if (PlayerPrefs.HasKey("obdalor_language")) {
            this.languageID = PlayerPrefs.GetString("obdalor_language");
        }
        else {
            this.languageID = defaultLanguageID;
        }

        if (PlayerPrefs.HasKey("obdalor_controller")) {
            // Booleans are stored as ints: 0 means false and any other value means true.
            if (PlayerPrefs.GetInt("obdalor_controller") == 0) {
                this.controllerEnabled = false;
            }else{
                this.controllerEnabled = true;
            }
        }
        else {
            this.controllerEnabled = defaultControllerEnabled;
        }

        if (PlayerPrefs.HasKey("obdalor_hotspots")) {
            if (PlayerPrefs.GetInt("obdalor_hotspots") == 0) {
                this.hotspotsEnabled = false;
            } else {
                this.hotspotsEnabled = true;
            }
        }
        else {
            this.hotspotsEnabled = defaultHotspotsEnabled;
        }

        if (PlayerPrefs.HasKey("obdalor_soundMasterVolume")) {
            // Assigns through the property, not the field, so the loaded volume reaches
            // AudioController.
            this.soundMasterVolume = PlayerPrefs.GetFloat("obdalor_soundMasterVolume");
        }
        else {
            this.soundMasterVolume = defaultSoundMasterVolume;
        }

        if (PlayerPrefs.HasKey("obdalor_soundMusicVolume")) {
            this.soundMusicVolume = PlayerPrefs.GetFloat("obdalor_soundMusicVolume");
        }
        else {
            this.soundMusicVolume = defaultMusicVolume;
        }

        if (PlayerPrefs.HasKey("obdalor_soundEffectVolume")) {
            this.soundEffectVolume = PlayerPrefs.GetFloat("obdalor_soundEffectVolume");
        }
        else {
            this.soundEffectVolume = defaultEffectVolume;
        }

        if (PlayerPrefs.HasKey("obdalor_qualitySetting")) {
            this.qualitySetting = PlayerPrefs.GetInt("obdalor_qualitySetting");
        }
        else {
            this.qualitySetting = defaultQualitySetting;
         }

        if (PlayerPrefs.HasKey("obdalor_screenWidth")) {
            this.screenWidth = PlayerPrefs.GetInt("obdalor_screenWidth");
        }
        else {
            // Without a stored size, the current screen resolution is taken as the setting.
            this.screenWidth = Screen.currentResolution.width;
        }
        if (PlayerPrefs.HasKey("obdalor_screenHeight")) {
            this.screenHeight = PlayerPrefs.GetInt("obdalor_screenHeight");
        }
        else {
            this.screenHeight = Screen.currentResolution.height;
        }
        if (PlayerPrefs.HasKey("obdalor_fullscreen")) {
            if (PlayerPrefs.GetInt("obdalor_fullscreen") == 0) {
                this.fullscreen = false;
            }else{
                this.fullscreen = true;
            }
        }
        else {
            this.fullscreen = defaultFullscreen;
        }
    }

    /// <summary>
    /// Writes every setting except the guid, which is stored when it is first created, and the
    /// version. Quality, size and fullscreen are also written under the keys Unity's standalone
    /// player reads for its own startup values.
    /// </summary>
    public void saveSettingsToFile() {
        PlayerPrefs.SetString("obdalor_language", this.languageID);

        if (this.controllerEnabled) {
            PlayerPrefs.SetInt("obdalor_controller", 1);
        }
        else {
            PlayerPrefs.SetInt("obdalor_controller", 0);
        }

        if (this.hotspotsEnabled) {
            PlayerPrefs.SetInt("obdalor_hotspots", 1);
        } else {
            PlayerPrefs.SetInt("obdalor_hotspots", 0);
        }

        PlayerPrefs.SetFloat("obdalor_soundMasterVolume", this.soundMasterVolume);
        PlayerPrefs.SetFloat("obdalor_soundMusicVolume", this.soundMusicVolume);
        PlayerPrefs.SetFloat("obdalor_soundEffectVolume", this.soundEffectVolume);

        PlayerPrefs.SetInt("obdalor_qualitySetting", this.qualitySetting);
        PlayerPrefs.SetInt("UnityGraphicsQuality", this.qualitySetting);

        PlayerPrefs.SetInt("obdalor_screenWidth", this.screenWidth);
        PlayerPrefs.SetInt("Screenmanager Resolution Width", this.screenWidth);
        PlayerPrefs.SetInt("obdalor_screenHeight", this.screenHeight);
        PlayerPrefs.SetInt("Screenmanager Resolution Height", this.screenHeight);

        if (this.fullscreen) {
            PlayerPrefs.SetInt("obdalor_fullscreen", 1);
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 1);
        }
        else {
            PlayerPrefs.SetInt("obdalor_fullscreen", 0);
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
        }
    }

    public void updateController() {
        // Raises eInputChange so listeners can react to a changed controller setting; nothing is
        // stored here.
        this.eInputChange(this);
    }

    public void updateResolution() {

        // The size and fullscreen flag are read from Manager.settings, not from this instance's
        // fields.
        Manager.logger.info("Set resolution to: " + Manager.settings.screenWidth + "x" + Manager.settings.screenHeight, this);
        Manager.logger.info(" Fullscreen enabled: " + Manager.settings.fullscreen, this);
        Manager.logger.info(" Quality Level: " + qualitySetting, this);
        // The resolution is set only when the width, height or fullscreen flag differs from the
        // current screen.
        if (Manager.settings.screenWidth != Screen.currentResolution.width || Manager.settings.screenHeight != Screen.currentResolution.height || Manager.settings.fullscreen != Screen.fullScreen) {
            Screen.SetResolution(Manager.settings.screenWidth, Manager.settings.screenHeight, Manager.settings.fullscreen);
        }

        this.aspect = (float)Manager.settings.screenWidth / (float)Manager.settings.screenHeight;
        // The ratio is snapped to one of two values: 1920x1080 gives 1.78 and becomes 16/9, while
        // 1024x768 (1.33) and 1280x1024 (1.25) both become 4/3.
        this.aspect = this.aspect < 1.5f ? 4.0f / 3 : 16.0f / 9;

        if (QualitySettings.GetQualityLevel() != this.qualitySetting) {
            QualitySettings.SetQualityLevel(this.qualitySetting);
        }

        // After snapping, aspect is about 1.33 or 1.78. This test picks the 4:3 or 16:9 panels,
        // GUI camera target, cutscene position and render texture together.
        if (aspect < 1.5f) {
            Manager.menu.panelImage_16_9.SetActive(false);
            Manager.menu.panelImage_4_3.SetActive(true);
            Manager.guiCamera.setTransitionGameTarget43();
            Manager.cutscenePlayer.setCutsceneRootPos43();
            Manager.menu.setRenderTexture43();
        }
        else {
            Manager.menu.panelImage_16_9.SetActive(true);
            Manager.menu.panelImage_4_3.SetActive(false);
            Manager.guiCamera.setTransitionGameTarget169();
            Manager.cutscenePlayer.setCutsceneRootPos169();
            Manager.menu.setRenderTexture169();
        }
        // The render camera's aspect is set to the snapped ratio, not to the exact screen ratio.
        Manager.menu.renderTexture.GetComponent<RenderImage>().cameraToRender.aspect = aspect;

        // Listeners are told only after the screen, quality and menu changes are done.
        this.eResolutionChange(this);
    }

    /// <summary>
    /// Music and master volume are handled elsewhere; only these categories follow the effect
    /// volume.
    /// </summary>
    private void updateSoundEffectVolume() {
        AudioController.SetCategoryVolume("Interaction", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Jim", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Ambient", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Menu", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Bud", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Flys", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Otto", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Spiderlady", this.currentEffectVolume);
        AudioController.SetCategoryVolume("CutsceneSFX", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Ant", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Bugdog", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Hippie", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Veteran", this.currentEffectVolume);
        AudioController.SetCategoryVolume("Lulu", this.currentEffectVolume);
        AudioController.SetCategoryVolume("DaFish", this.currentEffectVolume);
        AudioController.SetCategoryVolume("CupNBallPlayers", this.currentEffectVolume);
    }
}
