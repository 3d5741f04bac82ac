// Stand-in for Unity Standard Assets' image effect base (not its code): a material for the effect; nothing is drawn.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material _material;
	protected Material material {
		get { if (_material == null) _material = new Material (shader) { hideFlags = HideFlags.HideAndDontSave }; return _material; }
	}
}

public static class ImageEffects {
	// the blit draws nothing here: the destination takes the source's pixels
	public static void BlitWithMaterial (Material material, RenderTexture source, RenderTexture destination) {
		if (source == null || destination == null) return;
		for (int y = 0; y < destination.height; y++)
			for (int x = 0; x < destination.width; x++) destination.set (x, y, source.get (x, y));
	}
}
