/*
 * Highlights an object by switching its renderers' materials to a toon outline shader and
 * restoring them later. RendererCache keeps, for one renderer, copies of its materials and their
 * shaders, leaving out materials whose shader is on an ignore list. InGameHighlighter builds one
 * cache per child renderer when constructed. setHighlight walks the renderers in the same order
 * and copies the cached properties back onto each non-ignored material. It then either restores
 * the cached shader or applies the outline shader with a preset colour and thickness.
 * materialChanged rebuilds one renderer's cache and applies the current highlight again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class RendererCache {
	public Renderer rendererCache;
	public List<Material> matsCache = new List<Material>();
	public List<Shader> shaderCache = new List<Shader>();
	
	public RendererCache(Renderer inRenderer) {
		init(inRenderer, new List<Shader>());
	}
	
	public RendererCache(Renderer inRenderer, List<Shader> inIgnoreList) {
		init(inRenderer, inIgnoreList);
	}
	
	/// <summary>
	/// Each material is copied with new Material, so later shader swaps on the live materials leave
	/// the snapshot unchanged. matsCache and shaderCache stay index-aligned.
	/// </summary>
	private void init(Renderer inRenderer, List<Shader> inIgnoreList) {
		rendererCache = inRenderer;
		foreach(Material mat in inRenderer.materials) {
			// Ignored materials get no entry, so cache indices count only non-ignored materials.
			if(!inIgnoreList.Contains(mat.shader)) {
				matsCache.Add(new Material(mat));
				shaderCache.Add(mat.shader);
			}
		}
	}
}


public class InGameHighlighter : IHighlighter {
	private List<RendererCache> cachedRenderer = new List<RendererCache>();
	private Renderer[] renderer;
	private HighlightType type = HighlightType.NONE;
	private List<Shader> ignoreShaderList = new List<Shader>();
	/// <summary>
	/// Highlight (NORMAL, HOTSPOTED) and select (SELECTED, SELECTEDOUTOFRANGE) use the same shader
	/// and thickness 0.02 and differ only in outline alpha, 0.4 against 0.8.
	/// </summary>
	private Shader shaderHighlight = Shader.Find("Toon/Lighted Outline");
	private float outlineThicknessHighlight = 0.02f;
	private Color outlineColorHighlight = new Color(1, 1, 1, 0.4f);
	
	private Shader shaderSelect = Shader.Find("Toon/Lighted Outline");
	private float outlineThicknessSelect = 0.02f;
	private Color outlineColorSelect = new Color(1, 1, 1, 0.8f);
	
	public InGameHighlighter(GameObject inGO) {
		ignoreShaderList.Add(Shader.Find("Transparent/Diffuse"));
		ignoreShaderList.Add(Shader.Find("Transparent/Cutout/Diffuse Cull Off"));
		ignoreShaderList.Add(Shader.Find("Transparent/Diffuse with Shadow"));
		ignoreShaderList.Add(Shader.Find("Particles/Additive"));
		ignoreShaderList.Add(Shader.Find("Particles/Additive (Soft)"));
		ignoreShaderList.Add(Shader.Find("Particles/Multiply"));
		
		
		// Each renderer's index here matches its RendererCache entry, and setHighlight relies on
		// that.
		renderer = inGO.GetComponentsInChildren<Renderer>(true);
	
		foreach(Renderer aRenderer in renderer) {
			cachedRenderer.Add(new RendererCache(aRenderer, ignoreShaderList));
		}
	}
	
	public void setHighlight(HighlightType inType) {
		type = inType;
		
		int i = 0;
		// i indexes both renderer and cachedRenderer; j counts only non-ignored materials,
		// matching how RendererCache skipped ignored ones. For example, materials [Toon/Lighted,
		// Particles/Additive, Diffuse] map to cache entries 0 and 1.
		int j = 0;
		switch(type) {
		case HighlightType.NONE: 
			i = 0;
			foreach(Renderer aRenderer in renderer) {
				j = 0;
				foreach(Material mat in aRenderer.materials) {
					// A material whose shader is on the ignore list was skipped when caching and
					// is left untouched here.
					if(!isInIgnoreList(mat.shader)) {
						try {
							// Copying the cached properties first clears values set by an earlier
							// highlight. A cache that no longer matches the current materials is
							// logged instead of thrown, and j still advances.
							mat.CopyPropertiesFromMaterial(cachedRenderer[i].matsCache[j]);
							mat.shader = cachedRenderer[i].shaderCache[j];
						}
						catch {
							Debug.LogError("Highlight Material Cache Error.");
						}
						j++;
					}
				}
				i++;
			}
			
			break;
			
		case HighlightType.NORMAL:
			i = 0;
			foreach(Renderer aRenderer in renderer) {
				j = 0;
				foreach(Material mat in aRenderer.materials) {
					if(!isInIgnoreList(mat.shader)) {
						try {
							mat.CopyPropertiesFromMaterial(cachedRenderer[i].matsCache[j]);
							mat.shader = shaderHighlight;
							mat.SetColor("_OutlineColor", outlineColorHighlight);
							mat.SetFloat("_Outline", outlineThicknessHighlight);
							
						}
						catch {
							Debug.LogError("Highlight Material Cache Error.");
						}
						j++;
					}
				}
				i++;
			}
			break;
			
		case HighlightType.SELECTEDOUTOFRANGE:
		case HighlightType.SELECTED:
			i = 0;
			foreach(Renderer aRenderer in renderer) {
				j = 0;
				foreach(Material mat in aRenderer.materials) {
					if(!isInIgnoreList(mat.shader)) {
						try {
							mat.CopyPropertiesFromMaterial(cachedRenderer[i].matsCache[j]);
							mat.shader = shaderSelect;
							mat.SetColor("_OutlineColor", outlineColorSelect);
							mat.SetFloat("_Outline", outlineThicknessSelect);
							
						}
						catch {
							Debug.LogError("Highlight Material Cache Error.");
						}
						j++;
					}
				}
				i++;
			}
			break;
			
		case HighlightType.HOTSPOTED:
			i = 0;
			foreach(Renderer aRenderer in renderer) {
				j = 0;
				foreach(Material mat in aRenderer.materials) {
					if(!isInIgnoreList(mat.shader)) {
						try {
							mat.CopyPropertiesFromMaterial(cachedRenderer[i].matsCache[j]);
							mat.shader = shaderHighlight;
							mat.SetColor("_OutlineColor", outlineColorHighlight);
							mat.SetFloat("_Outline", outlineThicknessHighlight);
							
						}
						catch {
							Debug.LogError("Highlight Material Cache Error.");
						}
						j++;
					}
				}
				i++;
			}
			break;
		}
	}
	
	public HighlightType getHighlight() {
		return type;
	}
	
	public bool isInIgnoreList(Shader inShader) {
		return ignoreShaderList.Contains(inShader);
	}
	
	/// <summary>
	/// Rebuilds the cache of the renderer whose materials were replaced, in the same way
	/// RendererCache does. It then applies type again so the new materials get the current
	/// highlight.
	/// </summary>
	private void materialChanged(Renderer changedRenderer) {
		for(int i=0; i<cachedRenderer.Count; i++) {
			if(Equals(cachedRenderer[i].rendererCache, changedRenderer)) {
				cachedRenderer[i].matsCache = new List<Material>();
				cachedRenderer[i].shaderCache = new List<Shader>();
				
				foreach(Material mat in changedRenderer.materials) {
					if(!isInIgnoreList(mat.shader)) {
						
						cachedRenderer[i].matsCache.Add(new Material(mat));
						cachedRenderer[i].shaderCache.Add(mat.shader);
					}
				}
				
				setHighlight(type);
			}
		}
	}
}
