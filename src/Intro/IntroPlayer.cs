/*
 * Plays a sequence of intro movies, each with optional audio, drawn at full screen width. Escape
 * or joystick button 1 skips the current movie. After the last movie it shows the preloader and
 * loads the scene named levelToLoad asynchronously. Update advances introIndex whenever the
 * current movie has stopped playing, and _isPreloading ends that once loading has begun.
 */
using System.Collections;
using UnityEngine;

public class IntroPlayer : MonoBehaviour
{
    public IntroMovie[] intros;
    private int introIndex = 0;
    private bool _isPlaying = false;
    private bool _isPreloading = false;
    public string levelToLoad = "main";
    private int tempScreenHeight = 1;
    

    /// <summary>
    /// Awake()
    /// </summary>
    public void Awake()
    {
        setPlayerSettings();
		// Height that keeps a 16:9 picture at full screen width, which works out to width * 9/16.
		// For 1280x1024, the aspect 1.25 divided by 1.78, times 1024, gives 720, so OnGUI draws a
		// 720-pixel band starting 152 pixels down. On a screen wider than 16:9, the band is taller
		// than the screen and the offset goes negative.
		tempScreenHeight = Mathf.FloorToInt(Screen.height * ((float)Screen.width / (float)Screen.height / (16.0f/9.0f)));
    }

    /// <summary>
    /// Start()
    /// </summary>
    public void Start()
    {
        Screen.showCursor = false;
        introIndex = 0;
        
        if( intros.Length > 0 )
        {
            intros[introIndex].movieTrack.Play();
            if( intros[introIndex].audioTrack != null )
            {
                intros[introIndex].audioTrack.Play();
            }
            _isPlaying = true;
        }
    }
    
    /// <summary>
    /// OnGUI()
    /// </summary>
    public void OnGUI()
    {
        if( _isPlaying )
        {
			GUI.DrawTexture(new Rect(0.0f, (Screen.height - tempScreenHeight)/2, Screen.width, tempScreenHeight), intros[introIndex].movieTrack);
        }
    }
    
    /// <summary>
    /// Update()
    /// </summary>
    public void Update()
    {
        if(! _isPreloading )
        {
			// A skip only stops the tracks; the isPlaying check below then advances to the next
			// intro.
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonUp("joystick button 1"))
			{
                intros[introIndex].movieTrack.Stop();
                if( intros[introIndex].audioTrack != null )
                {
                    intros[introIndex].audioTrack.Stop();
                }
			}
            
            // A finished or skipped movie advances the index. Once the index passes the last
            // intro, _isPreloading is set, so this block no longer reads intros[introIndex], which
            // would then be out of range.
            if(! intros[introIndex].movieTrack.isPlaying )
            {
                _isPlaying = false;
                
                // increase and set/play next intro path
                introIndex++;
                if( intros.Length > introIndex )
                {
                    
                    intros[introIndex].movieTrack.Play();
                    if( intros[introIndex].audioTrack != null )
                    {
                        intros[introIndex].audioTrack.Play();
                    }
                    
                    _isPlaying = true;

                }
                // no more intro left, load main
                else
                {
                    _isPreloading = true;                
					StartCoroutine(levelLoader());
                }
            }
        }
    }
    
    /// <summary>
    /// setPlayerSettings()
    /// </summary>
    private void setPlayerSettings()
    {
        // The correct quality should be set when the player is started, but lets make sure
        PlayerPrefs.SetInt("obdalor_qualitySetting", QualitySettings.GetQualityLevel());
        // Set the SCreen Dimensions
        if( PlayerPrefs.HasKey("Screenmanager Resolution Width") )
        {
            // Copies the stored resolution width into the game's own key, falling back to the
            // current display resolution when none was stored. The height and the fullscreen flag
            // (stored as 1 or 0) follow the same pattern.
            PlayerPrefs.SetInt( "obdalor_screenWidth", PlayerPrefs.GetInt("Screenmanager Resolution Width"));
        }
        else
        {
            PlayerPrefs.SetInt( "obdalor_screenWidth", Screen.currentResolution.width );
        }
        if( PlayerPrefs.HasKey("Screenmanager Resolution Height") )
        {
            PlayerPrefs.SetInt( "obdalor_screenHeight", PlayerPrefs.GetInt("Screenmanager Resolution Height"));
        }
        else
        {
            PlayerPrefs.SetInt( "obdalor_screenHeight", Screen.currentResolution.height );
        }
        // set the full screen
        if(Screen.fullScreen)
        {
            PlayerPrefs.SetInt( "obdalor_fullscreen", 1 );
        }
        else
        {
            PlayerPrefs.SetInt( "obdalor_fullscreen", 0 );
        }
    }
	
	/// <summary>
	/// Started once from Update. The preloader is shown before the asynchronous load begins, and
	/// yielding the AsyncOperation resumes this coroutine when loading finishes.
	/// </summary>
	public IEnumerator levelLoader()
	{
		Preloader.getInstance().showPreloader();
		
		AsyncOperation async = Application.LoadLevelAsync(levelToLoad);
        yield return async;
	}
}
