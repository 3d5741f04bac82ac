/*
 * While shown, cycles through the preloader images every half second, drawing the current one as a
 * 50-pixel square inset 100 pixels from the bottom-right screen corner.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	
	private static Preloader _myInstance = null;
	
	public Texture2D[] preloaderImages;
	
	private bool _displaying = false;
	private int _currentImage = 0;
	private float _timeSinceSwitch = 0f;
	private float _imageSpeed = 0.5f;
	
	public void Awake() {
		_myInstance = this;
	}
	
	public static Preloader getInstance () {
		return _myInstance;
	}
	
	public void Update() {
		if (_displaying) {
			// Overshoot is dropped: the switch happens on the first frame after 0.5 s is reached,
			// and the timer restarts at 0.
			if (_timeSinceSwitch >= _imageSpeed) {
				switchImage();
				_timeSinceSwitch = 0f;
			}
			else {
				_timeSinceSwitch += Time.deltaTime;
			}
		}
	}
	
	public void OnGUI() {
		if (_displaying) {
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(Screen.width - 100, Screen.height - 100, 50, 50), preloaderImages[_currentImage]);
		}
	}
	
	public void showPreloader() {
		// Showing requires at least one image, so OnGUI has an image to index.
		if (preloaderImages.Length > 0) {
			_displaying = true;
		}
	}
	
	public void hidePreloader() {
		_displaying = false;
	}
	
	private void switchImage() {
		_currentImage = _currentImage + 1 < preloaderImages.Length ? _currentImage + 1 : 0;
	}
}
