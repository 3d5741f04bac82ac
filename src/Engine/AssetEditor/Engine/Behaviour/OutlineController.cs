  /*
   * Fades an outline in and out on renderers tagged Outline by swapping their materials for
   * outline versions and stepping the alpha of _OutlineColor in ticked. startOutline caches a
   * renderer's shared materials and queues it for fade-in. stopOutline queues a cached renderer
   * for fade-out, and once no outline alpha is above zero, the cached materials are put back and
   * the entry is dropped. Each start or stop removes the renderer from the other fade list, so a
   * renderer is in at most one of them. A game reset restores every cached renderer and clears all
   * state.
   */
  using UnityEngine;


  using System.Collections.Generic;


public class OutlineController : CtrlBase {
	private static OutlineController _myInstance = null;
	
	public float fadeSpeed = 2;
	
	/// <summary>
	/// Shader colour property whose alpha is animated; materials without it are ignored by both
	/// fades.
	/// </summary>
	private const string _fadeValueLabel = "_OutlineColor";
	
	private List<Renderer> _fadeOutRenderers = new List<Renderer>();
	private List<Renderer> _fadeInRenderers = new List<Renderer>();
	
	/// <summary>
	/// Maps each outlined renderer to the shared materials it had before the swap; resetMaterial
	/// restores from here.
	/// </summary>
	private Dictionary<Renderer, Material[]> _rendererCache = new Dictionary<Renderer, Material[]>();
	
	
	
	public Material outlineMaterialDiffuse;
	public Material outlineMaterialTransparent;
	
	
	public static OutlineController getInstance() {
		return _myInstance;
	}
	
	public void Awake() {
		_myInstance = this;
	}
	
	
	

    public void Start() {
		Manager.playerControllers.Add(this);
		Manager.eResetGame -= resetAll;
		Manager.eResetGame += resetAll;
    }
	
	public override void  ticked() {
		// The loop runs backwards so RemoveAt does not skip entries. With fadeSpeed 2 at 60 fps,
		// alpha drops by about 0.033 per frame, so a fade from 1 takes about half a second. A
		// renderer with no _OutlineColor material is reset on the first tick.
		for(int i=_fadeOutRenderers.Count-1; i>=0; i--) {
			bool removeR = true;
			foreach(Material mat in _fadeOutRenderers[i].materials) {
				if(mat.HasProperty(_fadeValueLabel)) {
					Color col = mat.GetColor(_fadeValueLabel);
					if(col.a > 0) {
						mat.SetColor(_fadeValueLabel, new Color(col.r, col.g, col.b, col.a - (fadeSpeed * Time.deltaTime)));
						removeR = false;
					}
				}
			}
			
			// Fade-out is finished: the original materials go back and the cache entry is removed.
			if(removeR) {
				resetMaterial(_fadeOutRenderers[i]);
				_fadeOutRenderers.RemoveAt(i);
			}
		}
		
		for(int i=_fadeInRenderers.Count-1; i>=0; i--) {
			bool removeR = true;
			foreach(Material mat in _fadeInRenderers[i].materials) {
				if(mat.HasProperty(_fadeValueLabel)) {
					Color col = mat.GetColor(_fadeValueLabel);
					if(col.a < 1) {
						mat.SetColor(_fadeValueLabel, new Color(col.r, col.g, col.b, col.a + (fadeSpeed * Time.deltaTime)));
						removeR = false;
					}
				}
			}
			
			// A finished fade-in leaves the cache alone, so the outline materials stay on the
			// renderer.
			if(removeR) {
				_fadeInRenderers.RemoveAt(i);
			}
		}

	}
	
	private void resetAll() {
		foreach(Renderer r in _fadeOutRenderers) {
			resetMaterial(r);
		}
		foreach(Renderer r in _fadeInRenderers) {
			resetMaterial(r);
		}
		// The keys are copied because resetMaterial removes entries while the loop runs. Renderers
		// from the two fade lists were already removed by the loops above.
		foreach(Renderer r in new List<Renderer>(_rendererCache.Keys)) {
			resetMaterial(r);
		}
		_fadeOutRenderers = new List<Renderer>();
		_fadeInRenderers = new List<Renderer>();
		
		_rendererCache = new Dictionary<Renderer, Material[]>();
	}
	
	public void startOutline(GameObject obj) {
		if(obj != null) {
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
			
			foreach(Renderer r in renderers) {
				// Only renderers tagged Outline are affected; passing true to
				// GetComponentsInChildren includes inactive children.
				if(r.tag == "Outline") {
					if(!_fadeInRenderers.Contains(r)) {
						// setOutlineMaterial does nothing for a renderer already in the cache, so
						// a renderer that is still fading out keeps its outline materials and
						// turns back from its current alpha.
						setOutlineMaterial(r);
						_fadeOutRenderers.Remove(r);
						_fadeInRenderers.Add(r);
					}
				}
			}
		}
	}
	
	public void stopOutline(GameObject obj) {
		if(obj != null) {
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
			
			foreach(Renderer r in renderers) {
				if(r.tag == "Outline") {
					// Only renderers in the cache, that is ones that were outlined, can fade out.
					if(_rendererCache.ContainsKey(r)) {
						if(!_fadeOutRenderers.Contains(r)) {
							_fadeInRenderers.Remove(r);
							_fadeOutRenderers.Add(r);
						}
					}
				}
			}
		}
	}
	
	private void setOutlineMaterial(Renderer r) {
		try {
			if(!_rendererCache.ContainsKey(r) && r != null) {
				// The shared materials are cached before r.materials is read, because reading
				// materials gives the renderer its own instances.
				_rendererCache.Add(r, r.sharedMaterials);
				
				Material[] tempMats = r.materials;
				for(int i=0; i<tempMats.Length; i++) {
					tempMats[i] = getOutlinedMat(tempMats[i]);
				}
				r.materials = tempMats;
				for(int i=0; i<tempMats.Length; i++) {
					// Names are copied from the cached shared materials, so the swapped materials
					// carry the original names.
					r.materials[i].name = _rendererCache[r][i].name;
				}
			}
		}
		catch (System.Exception e) {
			Manager.logger.error("Outline material could not be set: " + e, this);
		}
	}
	
	/// <summary>
	/// Used for an already outlined renderer whose materials have changed: it caches the new shared
	/// materials and builds new outline versions. A cached renderer in neither fade list has
	/// finished fading in, so its new materials get alpha 1 to match.
	/// </summary>
	public void overwriteOutlineMaterial(Renderer r) {
		try {
			if(_rendererCache.ContainsKey(r) && r != null) {
				_rendererCache[r] = r.sharedMaterials;
				Material[] tempMats = r.materials;
				for(int i=0; i<tempMats.Length; i++) {
					tempMats[i] = getOutlinedMat(tempMats[i]);
				}
				r.materials = tempMats;
				for(int i=0; i<tempMats.Length; i++) {
					r.materials[i].name = _rendererCache[r][i].name;
				}
				
				if(!_fadeInRenderers.Contains(r) && !_fadeOutRenderers.Contains(r)) {
					foreach(Material mat in r.materials) {
						if(mat.HasProperty(_fadeValueLabel)) {
							Color col = mat.GetColor(_fadeValueLabel);
							mat.SetColor(_fadeValueLabel, new Color(col.r, col.g, col.b, 1));
						}
					}
				}
			}
		}
		catch (System.Exception e) {
			Manager.logger.error("Outline material could not be overwritten: " + e, this);
		}
	}
	
	/// <summary>
	/// Chooses the outline template by source shader name and copies the texture and colour, plus
	/// _Ramp for the two toon lit shaders. Any other shader returns the source material itself, so
	/// that material gets no outline and is never faded.
	/// </summary>
	private Material getOutlinedMat(Material sourceMat) {
		Material returnMat; 
		switch(sourceMat.shader.name) {
		case "Toon/Lighted Outline":
		case "Toon/Lighted":
			returnMat = new Material(outlineMaterialDiffuse);
			returnMat.mainTexture = sourceMat.mainTexture;
			returnMat.color = sourceMat.color;
			returnMat.SetTexture("_Ramp", sourceMat.GetTexture("_Ramp"));
			break;
			
		case "Toon/LightedTransparent":
			returnMat = new Material(outlineMaterialTransparent);
			returnMat.mainTexture = sourceMat.mainTexture;
			returnMat.color = sourceMat.color;
			break;
			
		case "Diffuse":
			returnMat = new Material(outlineMaterialDiffuse);
			returnMat.mainTexture = sourceMat.mainTexture;
			returnMat.color = sourceMat.color;
			break;
		
		default:
			returnMat = sourceMat;
			break;
		}
		
		returnMat.name = sourceMat.name;
		
		return returnMat;
	}
	
	private void resetMaterial(Renderer r) {
		if(r != null) {
			// Puts back the materials recorded when the outline was set and forgets the renderer.
			r.materials = _rendererCache[r];
			_rendererCache.Remove(r);
		}
	}
}
