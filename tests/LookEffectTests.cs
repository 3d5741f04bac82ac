/*
 * Places effect components in the running loop scene, advances frames and checks the values they
 * write. These are a material's texture offset, a light's intensity, the scene's light probes,
 * replaced and restored materials, and sprite colour along a gradient. The last test covers a
 * faded obstacle's alpha and layer, a shifted render queue and an image effect's output. Several
 * tests also check that what an effect changed comes back once it is reset, stopped or cleared.
 */
using UnityEngine;
using Xunit;

// Looks and effects a level uses: texture scrolling, faders, pulsing lights, light probes, image effects, sprite colours.
public class LookEffectTests : BootTest {
	public LookEffectTests () { behindTheLicenceCheck (Gamestate.LOOP); }

	[Fact]
	public void TexturesScrollLightsPulseAndProbesSwapWhenThePlayerEnters () {
		var water = new Material ((Shader)null);
		// With animation speed 0.5, the offset after 30 frames is expected between 0.2 and 0.3.
		var scroller = placed<TextureAnimator> (t => { t.seamlessMaterial = water; t.seamlessStripes = new[] { 1f, 1f }; t.seamlessDirection = Direction.VERTICAL; });
		scroller.gameObject.AddComponent<CtrlTextureAnimator> ().animationSpeed = 0.5f;
		var lamp = new GameObject ("lamp").AddComponent<Light> ();
		new GameObject ("dimmer").AddComponent<CtrlPulsingLight> ()._light = lamp;
		var probes = new LightProbes ();
		var zone = new GameObject ("zone");
		zone.AddComponent<BoxCollider> ().isTrigger = true;
		// The trigger box sits at the origin; the later check that the scene's probes become these
		// shows the player counts as inside it.
		zone.AddComponent<LightProbeSwapper> ().sceneLightProbes = probes;
		Engine.Frames (30);
		Assert.InRange (water.mainTextureOffset.x, 0.2f, 0.3f);
		Assert.NotEqual (1, lamp.intensity);
		// The intensity has already left 1, and across each of the next 30 frames it must stay
		// between 0.5 and 1.
		for (int i = 0; i < 30; i++) { Engine.Frame (); Assert.InRange (lamp.intensity, 0.5f, 1); }
		Assert.Same (probes, LightmapSettings.lightProbes);
	}

	[Fact]
	public void OutlinesAndThePlayersHighlightGiveBackTheMaterialsTheyReplaced () {
		var vase = new GameObject ("vase") { tag = "Outline" };
		var look = vase.AddComponent<MeshRenderer> ();
		var glaze = new Material (Shader.Find ("Diffuse")) { name = "glaze" };
		look.sharedMaterials = new[] { glaze };
		OutlineController.getInstance ().startOutline (vase);
		Engine.Frames (3);
		Assert.NotSame (glaze, look.sharedMaterials[0]);
		// resetGame must put the original shared material back on the outlined object.
		Manager.resetGame ();
		Assert.Same (glaze, look.sharedMaterials[0]);
		// a material whose shader the highlighter leaves alone comes first
		var jim = new GameObject ("jim").AddComponent<MeshRenderer> ();
		jim.sharedMaterials = new[] { new Material (Shader.Find ("Transparent/Diffuse")), new Material (Shader.Find ("Diffuse")) { color = Color.red } };
		var highlighter = new InGameHighlighter (jim.gameObject);
		// Only the second, Diffuse material takes the outline shader; clearing the highlight
		// restores both its shader and its red colour.
		highlighter.setHighlight (HighlightType.SELECTED);
		Assert.Equal ("Toon/Lighted Outline", jim.materials[1].shader.name);
		highlighter.setHighlight (HighlightType.NONE);
		Assert.Equal ("Diffuse", jim.materials[1].shader.name);
		Assert.Equal (Color.red, jim.materials[1].color);
	}

	[Fact]
	public void SpriteColoursFollowTheirGradientAndComeBackWhenStopped () {
		var sprite = new GameObject ("sign").AddComponent<tk2dSprite> ();
		var gradient = new Gradient ();
		gradient.SetKeys (new[] { new GradientColorKey (Color.red, 0), new GradientColorKey (Color.blue, 1) }, new[] { new GradientAlphaKey (1, 0) });
		var fade = placed<FadeSpriteColor> (f => { f.sprite = sprite; f.colors = gradient; f.duration = 1; });
		Manager.hookTriggerController (fade);
		// Midway through the one-second fade from red to blue, both the red and blue channels are
		// near 0.5.
		Engine.Frames (31);
		Assert.InRange (sprite.color.r, 0.4f, 0.6f);
		Assert.InRange (sprite.color.b, 0.4f, 0.6f);
		// Turning ticking off sets the sprite back to white immediately.
		fade.isTicking = false;
		Assert.Equal (Color.white, sprite.color);
	}

	[Fact]
	public void ObjectsBetweenCameraAndPlayerFadeAndRenderQueuesAndImageEffectsApply () {
		var pillar = new GameObject ("pillar");
		pillar.AddComponent<BoxCollider> ();
		pillar.AddComponent<MeshRenderer> ().sharedMaterials = new[] { new Material ((Shader)null) };
		pillar.layer = LayerMask.NameToLayer ("FadingObject");
		var camera = Manager.ctrlPlayerCam.camComponent.transform;
		// The pillar is placed midway between camera and player so the fader's line to the player
		// passes through it; it is placed again after 120 frames because the camera moves while
		// settling.
		pillar.transform.position = (camera.position + Manager.player.transform.position) / 2;
		var fader = camera.gameObject.AddComponent<CtrlObjectFader> ();
		fader.target = Manager.player.transform;
		fader.layerMask = 1 << LayerMask.NameToLayer ("FadingObject") | 1 << LayerMask.NameToLayer ("FadingObjectFaded");
		Engine.Frames (120);
		pillar.transform.position = (camera.position + Manager.player.transform.position) / 2;
		Engine.Frames (60);
		// A faded object's material alpha drops to 0.3, checked to two decimals, and the object
		// moves to the faded layer.
		Assert.Equal (0.3f, pillar.GetComponent<Renderer> ().sharedMaterials[0].color.a, 2);
		Assert.Equal (LayerMask.NameToLayer ("FadingObjectFaded"), pillar.layer);

		var shifted = new GameObject ("glass");
		// The object starts inactive so the shift is applied when it is activated; 2020 is Unity's
		// default geometry queue of 2000 plus the shift of 20.
		shifted.SetActive (false);
		shifted.AddComponent<MeshRenderer> ().sharedMaterials = new[] { new Material ((Shader)null) };
		shifted.AddComponent<SetRenderQueue> ().shift = 20;
		shifted.SetActive (true);
		Assert.Equal (2020, shifted.GetComponent<Renderer> ().materials[0].renderQueue);

		var eye = new GameObject ("eye").AddComponent<Camera> ();
		eye.backgroundColor = Color.green;
		// The camera clears a 4 by 4 render texture to green, and with the effect applied the
		// sampled pixel must still be pure green.
		eye.targetTexture = new RenderTexture (4, 4, 0);
		var blind = eye.gameObject.AddComponent<ColorBlindnessEffect> ();
		blind.shader = Shader.Find ("Hidden/ColorBlindness");
		eye.Render ();
		RenderTexture.active = eye.targetTexture;
		var shot = new Texture2D (4, 4);
		shot.ReadPixels (new Rect (0, 0, 4, 4), 0, 0);
		Assert.Equal (Color.green, shot.GetPixel (1, 1));
	}
}
