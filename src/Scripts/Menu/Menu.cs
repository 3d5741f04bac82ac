/*
 * Runs the game's menus. One static Menustate picks which SubMenu container is visible, and every
 * change goes through changeMenuState, which hides the old container, remembers the previous state
 * for back(), shows the new one and reloads the shared selector with its elements. Popups for
 * resolution, language, quality and quitting take over the selector while open and hand it back in
 * their close handlers; _currentPopup tells back() to dismiss a popup before changing menus.
 * Starting a game plays the intro cutscene and then loads the tutorial level additively, while
 * continuing moves the GUI camera back to the game view before input is unblocked. The remaining
 * methods handle option widgets that read or write Manager.settings.
 */
using UnityEngine;

/// <summary>
/// General menu class. Contains menuState management and option changers.
/// </summary>
public class Menu : MonoBehaviour
{
    public GameObject menuBackground;
    public GameObject cutscenePlaceholder;
    public GameObject renderTexture;
    public GameObject renderTexture169;
    public GameObject renderTexture43;
    public GameObject renderTextureContainer;
    public GameObject[] images_16_9;
    public GameObject[] images_4_3;
    public GameObject panelImage_16_9;
    public GameObject panelImage_4_3;
    
    public SubMenu mainMenuContainer;
    public SubMenu loadMenuContainer;
    public SubMenu saveMenuContainer;
    public SubMenu optionsMenuContainer;
    public SubMenu howToMenuContainer;
    public SubMenu achivementsMenuContainer;
    public SubMenu creditsMenuContainer;
    public SubMenu inGameMenuContainer;

    public CtrlFinite actionChainAfterIntro;

    public string akt0introName = "Cutscene_Intro_JourneyOfARoach"; // the name of the intro unity scene, wirte the name-string here
    public string akt0introAudio = string.Empty; // the name of the intro audio file, write the name-string here
    
    public string menuBackgroundMusic = string.Empty;

    /// <summary>
    /// Static, so the current state is kept for the whole run and shared by any Menu instance
    /// rather than reset when one is created.
    /// </summary>
    private static Menustate menuState = Menustate.INTRO;
    /// <summary>
    /// Holds only one step of history. back() returns here, and that return records the state it
    /// left, so two backs in a row switch between the same two menus unless one of them is INGAME,
    /// INTRO or MAIN.
    /// </summary>
    private Menustate lastMenuState;

    private bool menuOpen = false;

    private Popup _resolutionPopup = null;
    private Popup _languagePopup = null;
    private Popup _qualityPopup = null;
    /// <summary>
    /// The popup currently open, or null; back() dismisses it first when one is set.
    /// </summary>
    private Popup _currentPopup = null;

    /// <summary>
    /// One selector shared by all submenus; updateSelector refills it each time a container is
    /// shown.
    /// </summary>
    private Selector<UIElement> _menuSelector = new BasicSelector<UIElement>();

    /// <summary>
    /// Registers this menu and hides every submenu container, so none is visible until a state
    /// change shows one.
    /// </summary>
    void Awake()
    {
        Manager.menu = this;

        mainMenuContainer.gameObject.SetActive(false);
        loadMenuContainer.gameObject.SetActive(false);
        saveMenuContainer.gameObject.SetActive(false);
        optionsMenuContainer.gameObject.SetActive(false);
        howToMenuContainer.gameObject.SetActive(false);
        achivementsMenuContainer.gameObject.SetActive(false);
        creditsMenuContainer.gameObject.SetActive(false);
        inGameMenuContainer.gameObject.SetActive(false);

        // Removing the handler before adding it keeps it subscribed only once, even if Awake runs
        // again on the same object.
        Manager.stateChanged -= new Manager.EventHandler(hGamestateChanged);
        Manager.stateChanged += new Manager.EventHandler(hGamestateChanged);

    }

    public void Start()
    {
        // Applies the current aspect ratio to the images once at start, then keeps them in step
        // through the settings event, subscribed the same remove-then-add way.
        hResolutionChanged(Manager.settings);
        Manager.settings.eResolutionChange -= new Settings.SettingsChangeHandler(hResolutionChanged);
        Manager.settings.eResolutionChange += new Settings.SettingsChangeHandler(hResolutionChanged);

        // Initialize the Popups if not done yet
        if (_resolutionPopup == null)
        {
            _resolutionPopup = PopupFactory.getInstance().newResolutionPopup();
        }

        if (_languagePopup == null)
        {
            _languagePopup = PopupFactory.getInstance().newLanguagePopup();
        }

        if (_qualityPopup == null)
        {
            _qualityPopup = PopupFactory.getInstance().newQualityPopup();
        }
    }

    public void enterMenu()
    {
        showActiveMenu(true);
        menuOpen = true;
    }

    public void exitMenu()
    {
        showActiveMenu(false);
        menuOpen = false;
    }

    public void addMenuBorder()
    {
        menuBackground.SetActive(true); // enable menuBackground already in here to prevent a flickering effect
        renderTextureContainer.SetActive(true);
        renderTexture.GetComponent<RenderImage>().startRendering();
    }

    public void removeMenuBorder()
    {
        menuBackground.SetActive(false);
        renderTextureContainer.SetActive(false);
        renderTexture.GetComponent<RenderImage>().stopRendering();
    }

    /// <summary>
    /// The order matters. The old container is hidden while menuState still names it, and
    /// showActiveMenu(true) runs after the switch, so the new container and its selector are used.
    /// INTRO has no container of its own and only turns the cutscene placeholder on;
    /// hGamestateChanged turns it off again on LOOP.
    /// </summary>
    public void changeMenuState(Menustate inMenuState)
    {
        showActiveMenu(false);

        lastMenuState = menuState;
        menuState = inMenuState;

        if( menuState == Menustate.INTRO )
            cutscenePlaceholder.SetActive( true );

        showActiveMenu(true);
    }

    public Menustate getMenuState()
    {
        return menuState;
    }

    public bool isOpen()
    {
        return menuOpen;
    }

    /// <summary>
    /// Shows or hides only the current state's container, and refills the selector only when
    /// showing. INTRO matches no case, so nothing changes.
    /// </summary>
    private void showActiveMenu(bool inShow)
    {
        switch (menuState)
        {
            case Menustate.MAIN:
                mainMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(mainMenuContainer);
                break;

            case Menustate.LOAD:
                loadMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(loadMenuContainer);
                break;

            case Menustate.SAVE:
                saveMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(saveMenuContainer);
                break;

            case Menustate.OPTIONS:
                optionsMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(optionsMenuContainer);
                break;

                case Menustate.HOWTO:
                howToMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(howToMenuContainer);
                break;
            case Menustate.ACHIVEMENTS:
                achivementsMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(achivementsMenuContainer);
                break;
            case Menustate.CREDITS:
                creditsMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(creditsMenuContainer);
                break;

            case Menustate.INGAME:
                inGameMenuContainer.gameObject.SetActive(inShow);
                if(inShow) updateSelector(inGameMenuContainer);
                break;
        }

    }

    public void playMenuMusic()
    {
        AudioController.Stop(menuBackgroundMusic, 0.2f);
        AudioController.Play(menuBackgroundMusic);
    }

    public void stopMenuMusic()
    {
        AudioController.Stop(menuBackgroundMusic, 2f);
    }

    /// <summary>
    /// Does nothing outside INGAME; from the in-game menu it resumes play through continueGame.
    /// </summary>
    public void quitMenu()
    {
        if (menuState.Equals(Menustate.INGAME))
        {
            continueGame();
        }
    }

    /// <summary>
    /// Returns to the main menu with the render border shown, and finishes the action chain meant
    /// to run after the intro.
    /// </summary>
    public void resetMenu()
    {
        changeMenuState(Menustate.MAIN);
        addMenuBorder();
        
        actionChainAfterIntro.finish();
    }

    /// <summary>
    /// Ignored while a scene is loading. Otherwise it starts a new playthrough record, puts the GUI
    /// camera in panel view behind the intro cutscene, and plays the cutscene with
    /// afterStartTransition as its callback.
    /// </summary>
    public void startGame()
    {
        if( ! Manager.sceneLoader.isLoading())
        {
            PlaythroughTracker.getInstance().newPlaythrough();

            Manager.guiCamera.changeState(GUICamera.GUICamState.Panelview); // Gets the Panelview behind the intro cutscene

            Manager.cutscenePlayer.playCutscene(akt0introName, akt0introAudio, afterStartTransition); // plays Cutscenegame
        }
    }

    /// <summary>
    /// Input is blocked and the screen fully faded (value 1) before the tutorial level loads.
    /// changeMenuState(INGAME) followed by exitMenu leaves INGAME as the state but hides its
    /// container. When loading finishes, firstLevelLoadedHandler moves the player into the tutorial
    /// and, if actionChainAfterIntro is set, hands it to Manager.hookTriggerController.
    /// </summary>
    private void afterStartTransition()
    {
        Manager.inputMediatorController.blockInput();
        Manager.ctrlPlayerCam.setScreenFade(1f);
        changeMenuState(Menustate.INGAME);
        exitMenu();
        
        Manager.state = Gamestate.LOOP;
		Manager.sceneLoader.loadLevelAdditiv("tutorial", firstLevelLoadedHandler);
    }
    
    public void firstLevelLoadedHandler()
    {
		Manager.sceneLoader.teleportPlayer("tutorial");
        if(actionChainAfterIntro != null)
            Manager.hookTriggerController(actionChainAfterIntro);
    }

    /// <summary>
    /// The menu is left only after the camera reaches game view. afterContinueGameTransition then
    /// sets INGAME, hides the container, sets LOOP and unblocks input, in that order.
    /// </summary>
    public void continueGame()
    {
        Manager.guiCamera.changeState(GUICamera.GUICamState.Gameview, afterContinueGameTransition); // delegates afterContinueGameTransition to be called after camera transition is completed
    }

    public void afterContinueGameTransition()
    {
        changeMenuState(Menustate.INGAME);
        exitMenu();

        Manager.state = Gamestate.LOOP;
        Manager.inputMediatorController.unblockInput();
    }

    /// <summary>
    /// Sets the state fields directly instead of calling changeMenuState, so no container is shown
    /// or hidden and the selector is not refilled.
    /// </summary>
    public void homeRoom()
    {
        lastMenuState = menuState;
        menuState = Menustate.INGAME;
        Manager.state = Gamestate.LOOP;
    }

    /// <summary>
    /// Opens the load.
    /// </summary>
    public void openLoad()
    {
        // Each open method refuses to change menus while a scene is loading.
        if(Manager.sceneLoader.isLoading())
            return;

        changeMenuState(Menustate.LOAD);
    }

    /// <summary>
    /// Opens the save.
    /// </summary>
    public void openSave()
    {
        if(Manager.sceneLoader.isLoading())
            return;

        changeMenuState(Menustate.SAVE);
    }
    
    public void openOptions()
    {
        if(Manager.sceneLoader.isLoading())
            return;

        changeMenuState(Menustate.OPTIONS);
    }

    public void openHowTo()
    {
        if(Manager.sceneLoader.isLoading())
            return;

        changeMenuState(Menustate.HOWTO);
    }

    public void openAchivements()
    {
        if(Manager.sceneLoader.isLoading())
            return;

        changeMenuState(Menustate.ACHIVEMENTS);
    }

    public void openCredits()
    {
        if(Manager.sceneLoader.isLoading())
            return;

        changeMenuState(Menustate.CREDITS);
    }

    public void endGame()
    {
        Application.Quit();
    }

    public void setCurrentPopup(Popup inPopup)
    {
        _currentPopup = inPopup;
    }

    /// <summary>
    /// An open popup is discarded first, and nothing else happens. Otherwise, leaving OPTIONS
    /// writes the settings to file, INGAME resumes the game, and every state except INTRO and MAIN
    /// returns to lastMenuState. For example, going from INGAME to SAVE and calling back() returns
    /// to INGAME; a second back() then calls continueGame.
    /// </summary>
    public void back()
    {
        if (_currentPopup != null)
        {
            _currentPopup.discardPopup();
        }
        else
        {
            if (menuState == Menustate.OPTIONS)
            {
                Manager.settings.saveSettingsToFile(); // only saves the settings if you back from the options menu
                Resources.UnloadUnusedAssets(); // Unloads unused Ressources for optimisation
            }
            
            if (menuState == Menustate.INGAME)
            {
                quitMenu();
            }
            else if (menuState != Menustate.INTRO && menuState != Menustate.MAIN)
            {
                changeMenuState(lastMenuState);
            }
        }
    }

    /// <summary>
    /// Opens a yes/no message popup and gives it the selector; quitHandler runs with the answer.
    /// </summary>
    public void quitGame()
    {
        if(Manager.sceneLoader.isLoading())
            return;
        

        Popup quitPopup = PopupFactory.getInstance().newMsgPopup("msg_quit", true);

        quitPopup.openPopup(quitHandler);
        _currentPopup = quitPopup;

        Manager.uiController.changeSelector(quitPopup.getSelector());
    }

    /// <summary>
    /// A yes answer resets the whole game through Manager.resetGame. Either answer restores the
    /// menu selector and clears _currentPopup.
    /// </summary>
    private void quitHandler(bool end)
    {
        if (end)
        {
            Manager.resetGame();
        }

        Manager.uiController.changeSelector(_menuSelector);
        _currentPopup = null;
    }
    
    // #### resolution  ####

    public void resolutionPopup()
    {
        // The resolution, language and quality popups follow one pattern: open with a close
        // handler, record the popup for back(), and hand its selector to the UI controller. Each
        // close handler restores _menuSelector whether or not the choice was accepted.
        _resolutionPopup.openPopup(resolutionPopupClosed);
        _currentPopup = _resolutionPopup;

        Manager.uiController.changeSelector(_resolutionPopup.getSelector());
    }

    public void resolutionPopupClosed(bool accepted)
    {
        Manager.uiController.changeSelector(_menuSelector);
        _currentPopup = null;
    }

    public void changeResolution(string inRes)
    {
        // inRes is an index into Screen.resolutions given as text, such as 2 for the third listed
        // mode. int.Parse throws on non-numeric text, and the array access throws when the index
        // is out of range. Only the width and height are copied to settings before
        // updateResolution is called.
        Resolution resolution = Screen.resolutions[int.Parse(inRes)];
        
        Manager.settings.screenWidth = resolution.width;
        Manager.settings.screenHeight = resolution.height;
        Manager.settings.updateResolution();
    }

    public void displayActiveResolution(UIElement inElement)
    {
        // Shows the stored setting, such as <1280x720>, which is not necessarily the screen's
        // current size.
        inElement.setText("<" + Manager.settings.screenWidth + "x" + Manager.settings.screenHeight + ">");
    }
    
    // #### language ####
    
    public void languagePopup()
    {
        _languagePopup.openPopup(languagePopupClosed);
        _currentPopup = _languagePopup;

        Manager.uiController.changeSelector(_languagePopup.getSelector());
    }

    public void languagePopupClosed(bool accepted)
    {
        Manager.uiController.changeSelector(_menuSelector);
        _currentPopup = null;
    }

    public void changeLanguage(string inLang)
    {
        Manager.localisation.changeLanguage(inLang);
    }

    public void displayActiveLanguage(UIElement inElement)
    {
        // languageID is resolved through localisation to the language name shown between angle
        // brackets.
        inElement.setText("<" + Manager.localisation.getLanguageById(Manager.settings.languageID) + ">");
    }
    
    // #### quality ####

    public void qualityPopup()
    {
        _qualityPopup.openPopup(qualityPopupClosed);
        _currentPopup = _qualityPopup;

        Manager.uiController.changeSelector(_qualityPopup.getSelector());
    }

    public void qualityPopupClosed(bool accepted)
    {
        Manager.uiController.changeSelector(_menuSelector);
        _currentPopup = null;
    }

    public void changeQuality(string inQuality)
    {
        // Takes the same text-index form as changeResolution; the parsed number is stored as the
        // quality setting, then updateResolution is called.
        Manager.settings.qualitySetting = int.Parse(inQuality);
        Manager.settings.updateResolution();
    }

    public void displayActiveQuality(UIElement inElement)
    {
        // Level 0 reads as high, 1 as medium and every other level as low, so a higher index means
        // lower quality here. The text comes from the live QualitySettings level, not from
        // Manager.settings.
        string locaID = string.Empty;

        if (QualitySettings.GetQualityLevel() == 0)
        {
            locaID = "quali_high";
        }
        else if (QualitySettings.GetQualityLevel() == 1)
        {
            locaID = "quali_med";
        }
        else
        {
            locaID = "quali_low";
        }

        inElement.setText("<" + Manager.localisation.getText(locaID) + ">");
    }

    // #### toggle ####
    
    public void init_fullscreenToggle( Toggle inToggle )
    {
        inToggle.setToggle(Manager.settings.fullscreen);
    }
    public void init_controllerToggle( Toggle inToggle )
    {
        inToggle.setToggle(Manager.settings.controllerEnabled);
    }
     public void init_hotspotToggle( Toggle inToggle )
    {
        inToggle.setToggle(Manager.settings.hotspotsEnabled);
    }
    
    /// <summary>
    /// Flips the stored flag, shows the new value on the toggle and calls updateResolution.
    /// controllerToggle does the same with updateController, while hotspotToggle only stores and
    /// shows its flag.
    /// </summary>
    public void fullscreenToggle( Toggle inToggle )
    {
        if(Manager.settings.fullscreen)
        {
            Manager.settings.fullscreen = false;
        }
        else
        {
            Manager.settings.fullscreen = true;
        }
        inToggle.setToggle(Manager.settings.fullscreen);
        Manager.settings.updateResolution();
    }
    
    public void controllerToggle( Toggle inToggle )
    {
        if(Manager.settings.controllerEnabled)
        {
            Manager.settings.controllerEnabled = false;
        }
        else
        {
            Manager.settings.controllerEnabled = true;
        }
        inToggle.setToggle(Manager.settings.controllerEnabled);
        Manager.settings.updateController();
    }
    
    public void hotspotToggle( Toggle inToggle )
    {
        if(Manager.settings.hotspotsEnabled)
        {
            Manager.settings.hotspotsEnabled = false;
        }
        else
        {
            Manager.settings.hotspotsEnabled = true;
        }
        inToggle.setToggle(Manager.settings.hotspotsEnabled);
    }

    // #### slider ####
    public void init_masterSlider( Slider inSlider )
    {
        // Volumes are kept as normalized values. The init_ methods copy the stored value onto the
        // slider, and the other methods copy the slider's value back into settings.
        inSlider.setSliderValueNormalized(Manager.settings.soundMasterVolume);
    }
    
    public void masterSlider( Slider inSlider )
    {
        Manager.settings.soundMasterVolume = inSlider.getSliderValueNormalized();
    }

    public void init_musicSlider( Slider inSlider )
    {
        inSlider.setSliderValueNormalized(Manager.settings.soundMusicVolume);
    }

    public void musicSlider( Slider inSlider )
    {
        Manager.settings.soundMusicVolume = inSlider.getSliderValueNormalized();
    }

    public void init_effectsSlider( Slider inSlider )
    {
        inSlider.setSliderValueNormalized(Manager.settings.soundEffectVolume);
    }

    public void effectsSlider( Slider inSlider )
    {
        Manager.settings.soundEffectVolume = inSlider.getSliderValueNormalized();
    }
    
    // shortcut helper

    /// <summary>
    /// Sets the render texture (the visible background) to 4:3
    /// </summary>
    public void setRenderTexture43()
    {
        // The new texture is switched on before the old one is checked, and rendering is moved
        // across only when the current texture is rendering, so a stopped background stays
        // stopped. renderTexture is then repointed, so later addMenuBorder and removeMenuBorder
        // calls act on the 4:3 texture; setRenderTexture169 mirrors this.
        renderTexture43.SetActive(true);
        if (renderTexture.GetComponent<RenderImage>().isRendering)
        {
            renderTexture.GetComponent<RenderImage>().stopRendering();
            renderTexture43.GetComponent<RenderImage>().startRendering();
        }
        renderTexture = renderTexture43;
        renderTexture169.SetActive(false);
    }

    /// <summary>
    /// Sets the render texture (the visible background) to 16:9
    /// </summary>
    public void setRenderTexture169()
    {
        renderTexture169.SetActive(true);
        if (renderTexture.GetComponent<RenderImage>().isRendering)
        {
            renderTexture.GetComponent<RenderImage>().stopRendering();
            renderTexture169.GetComponent<RenderImage>().startRendering();
        }
        renderTexture = renderTexture169;
        renderTexture43.SetActive(false);
    }

    public Selector<UIElement> getMenuSelector()
    {
        return _menuSelector;
    }

    private void updateSelector(SubMenu inSubMenu)
    {
        // Loads the submenu's elements, clears the current selection by passing null, then selects
        // the first element, so each menu shown starts on its first entry.
        _menuSelector.setSelectables(inSubMenu.getSelectablesElements());
        _menuSelector.doElementSelection((UIElement)null);
        _menuSelector.doElementSelection(0);
    }
    
    private void hResolutionChanged( Settings inSettings )
    {
        // Aspect ratios below 1.5 count as 4:3. 4:3 is about 1.33 and gets the 4:3 images, while
        // 16:10 (1.6), 16:9 (1.78) and exactly 3:2 (1.5) use the 16:9 images.
        if (inSettings.aspect < 1.5f)
        {
            //switch images to 4:3
            foreach( GameObject targets_4_3 in images_4_3 )
            {
                targets_4_3.SetActive(true);
            }
            //switch images to 16:9
            foreach( GameObject targets_16_9 in images_16_9 )
            {
                targets_16_9.SetActive(false);
            }
        }
        else
        {
            //switch images to 4:3
            foreach( GameObject targets_4_3 in images_4_3 )
            {
                targets_4_3.SetActive(false);
            }
            //switch images to 16:9
            foreach( GameObject targets_16_9 in images_16_9 )
            {
                targets_16_9.SetActive(true);
            }
        }
    }

    private void hGamestateChanged(Gamestate newState)
    {
        // Only LOOP matters here: it hides the cutscene placeholder that changeMenuState shows for
        // INTRO.
        if (newState == Gamestate.LOOP)
        {
            cutscenePlaceholder.SetActive(false);
        }
    }
}
