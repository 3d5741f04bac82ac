using UnityEngine;
/// <summary>
/// This finite state controller fades the alpha of a material
/// </summary>
public class FadeMaterialAlpha : CtrlFinite {

    /// <summary>
    /// the renderer holding the material
    /// </summary>
    public Renderer renderer;
    /// <summary>
    /// the material ID for a mesh with several materials
    /// </summary>
    public int matID;
    /// <summary>
    /// the value to lerp to
    /// </summary>
    public float targetValue = 0.5f;
    /// <summary>
    /// the duration of the fade
    /// </summary>
    public float duration = 1f;
    /// <summary>
    /// the name of the color to fade
    /// </summary>
    public string colorName = string.Empty;

    /// <summary>
    /// the material of the renderer
    /// </summary>
    private Material _mat;
    /// <summary>
    /// the elapsed time of the fade
    /// </summary>
    private float _elapsed = 0;
    /// <summary>
    /// the value to start from
    /// </summary>
    private float _startValue;

    /// <summary>
    /// Called by the Unity3D Api
    /// </summary>
    public void Awake() {
        //the material has to be cached in awake if the object will be disabled at start
        if (this.renderer != null && this.renderer.materials.Length > matID && this.renderer.materials[matID] != null) {
            // Reading renderer.materials gives this renderer its own material instances, so the
            // fade leaves other objects that share the material untouched.
            this._mat = renderer.materials[matID];
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
		// The start alpha comes from the main color when colorName is empty, otherwise from the
		// named color property.
		if (this._mat != null) {
			//get start alpha value
			this._startValue = (this.colorName == string.Empty ? this._mat.color : this._mat.GetColor(this.colorName)).a;
		}
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
		// Without a cached material, the state finishes at once.
		if (this._mat != null) {
			//cehck if material fade is complete
			if (this._elapsed >= this.duration) {
				// Clamps elapsed to duration so the last update writes exactly targetValue, then
				// resets it to 0 for the next run.
				this._elapsed = this.duration;
				this.updateColor();
				this._elapsed = 0;
				this.finish();
			}
			else {//fade material
				// elapsed is advanced before the update, so it can pass duration by one frame.
				// Lerp clamps t to 0..1, so alpha does not go beyond targetValue.
				this._elapsed += Time.deltaTime;
				this.updateColor();
			}
		}
		else {
            this.finish();
        }
    }
    /// <summary>
    /// updates the materials alpha color value
    /// </summary>
    private void updateColor() {
        // For example, start 1, target 0.5, duration 1 and elapsed 0.4 give an alpha of 0.8.
        this.updateColor(Mathf.Lerp(this._startValue, this.targetValue, this._elapsed / this.duration));
    }
    /// <summary>
    /// updates the materials alpha color value
    /// </summary>
    /// <param name="alpha">new alpha value</param>
    private void updateColor(float alpha) {
        // Only alpha changes; red, green and blue are copied from the current color.
        Color oldColor = this.colorName == string.Empty ? this._mat.color : this._mat.GetColor(this.colorName);
        Color newColor = new Color(oldColor.r, oldColor.g, oldColor.b, alpha);

        if (this.colorName == string.Empty) {
            this._mat.color = newColor;
        }
        else {
            this._mat.SetColor(this.colorName, newColor);
        }
    }
	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public override SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();
        if(this._mat != null) {
            savegameObject.addData("elapsed", this._elapsed);
            savegameObject.addData("targetValue", this.targetValue);
            savegameObject.addData("startValue", this._startValue);
            // currentValue is the alpha on the material at save time and is applied directly on
            // load. elapsed, start and target let the fade continue from that point.
            savegameObject.addData("currentValue", (this.colorName == string.Empty ? this._mat.color : this._mat.GetColor(this.colorName)).a);
        }
        else {
            Manager.logger.error("material missing!", this);
        }
		return savegameObject;
	}
	/// <summary>
	/// loads the last savestate for this object
	/// </summary>
	/// <param name="loadedData">the last saved state</param>
	public override void setLoadedData(SaveData loadedData) {
		if (loadedData != null) {
			base.setLoadedData(loadedData);
            if (this._mat != null) {
                this._elapsed = (float)loadedData.getData("elapsed");
                this.targetValue = (float)loadedData.getData("targetValue");
                this._startValue = (float)loadedData.getData("startValue");
                this.updateColor((float)loadedData.getData("currentValue"));
            }
            else {
                Manager.logger.error("material missing!", this);
            }
		}
	}
}
