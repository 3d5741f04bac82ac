using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// Animates the texture of a gameobject
/// </summary>
public class CtrlTextureAnimator : CtrlBase
{
	public	TextureAnimator				textureAnimatorComponent;
	public	float						animationSpeed			= 1f;


	/// <summary>
	/// Registered in effectControllers on Start; falls back to a TextureAnimator on the same
	/// object.
	/// </summary>
	public void Start()
	{
		// add this controller to the effect group
		Manager.effectControllers.Add(this);

		// find texture animator
		if(this.textureAnimatorComponent == null)
		{
			this.textureAnimatorComponent					= GetComponent<TextureAnimator>();
		}
	}
	
	public override void ticked()
	{
		// Needs a TextureAnimator by now; e.g. speed 1 with a global factor of 0.5 animates at
		// half rate.
		textureAnimatorComponent.animate(animationSpeed * Time.deltaTime * Manager.settings.globalSpeedFactor);
	}
}
