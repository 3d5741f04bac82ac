/*
 * Redirects a camera into a render texture shown by a material. While rendering, everything the
 * main camera draws is hidden, and its culling mask is restored afterwards.
 */
using UnityEngine;

public class RenderImage : MonoBehaviour {
	
	public Color backgroundColor = Color.black;
	public Camera cameraToRender;
	public Vector3 camOffset = Vector3.zero;
	
	public Material materialWithTheTexture;
	public int[] aspectRatio;
	
	public bool isRendering = false;
	
	private RenderTexture renderTexture;
	private LayerMask cacheCullingMask;
	
	private Color cachedColor = Color.black;
	
	public void Awake () {
		cacheCullingMask = Camera.main.cullingMask;
		cachedColor = cameraToRender.backgroundColor;	
	}
	
	public void Start() {	
	}
	
	public void startRendering () {
		if (renderTexture == null) {
			// Width is derived from the screen height by integer arithmetic; e.g. height 1080 with
			// aspectRatio {16, 9} gives 1080/9*16 = 1920. The texture is created once and then
			// reused.
			renderTexture = new RenderTexture(Manager.settings.screenHeight/aspectRatio[1]*aspectRatio[0], Manager.settings.screenHeight, 8);
			renderTexture.antiAliasing = Mathf.Max(1, QualitySettings.antiAliasing);
			renderTexture.Create();
			materialWithTheTexture.mainTexture = renderTexture;
		}
		isRendering = true;
		cameraToRender.gameObject.SetActive(true);
		cameraToRender.backgroundColor = backgroundColor;
		cameraToRender.targetTexture = renderTexture;
		// A zero culling mask makes the main camera draw no layers.
		Camera.main.cullingMask = 0;
	}
	
	public void stopRendering () {
		isRendering = false;
		cameraToRender.gameObject.SetActive(false);
		cameraToRender.targetTexture = null;
		Camera.main.cullingMask = cacheCullingMask;
	}

	public void OnDestroy () {
		if (renderTexture != null)
			Destroy(renderTexture);
	}
}
