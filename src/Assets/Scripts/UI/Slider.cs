/*
 * Horizontal slider whose knob moves along a sprite bar and follows a curve's height. Start
 * measures the bar and sends "init_" + functionName so the target can set an initial value. Every
 * drag and every setSliderValueNormalized call sends functionName with the slider itself, so the
 * target reads the value through getSliderValueNormalized. The value is always clamped to 0..1.
 */
using UnityEngine;

public class Slider : UIElement
{
    private Curve sliderCurve;
    private tk2dSprite sliderBarSprite;
    private tk2dSprite sliderSprite;
    private float sliderLength;
    private float sliderPositionXMin;
    private float sliderPositionXMax;
    private float sliderValueNormalized;

    private void Start()
    {
        if (this.targetObject == null)
        {
            this.targetObject = Manager.menu.gameObject;
        }
        this.gameObject.tag = "UIElement";
        this.isDraggable = true;
        this.spriteCollider = base.GetComponent<tk2dSprite>();
        this.text = base.transform.GetComponentInChildren<tk2dTextMesh>();
        // The "slider", "sliderBar" and "curve" children are required; there is no fallback when
        // one is missing.
        this.sliderSprite = base.transform.FindChild("slider").GetComponent<tk2dSprite>();
        this.sliderBarSprite = base.transform.FindChild("sliderBar").GetComponent<tk2dSprite>();
        this.sliderCurve = base.transform.FindChild("curve").GetComponent<Curve>();
        this.sliderLength = this.sliderBarSprite.GetBounds().size.x;
        // The world X range comes from the bar bounds. A bar at x = 2 with bounds min -0.5 and
        // size 1 gives a range of 1.5 to 2.5.
        this.sliderPositionXMin = this.sliderBarSprite.transform.position.x + this.sliderBarSprite.GetBounds().min.x;
        this.sliderPositionXMax = this.sliderPositionXMin + this.sliderLength;
        this.spriteCollider.color = new Color(1f, 1f, 1f, 0f);
        this.sliderSprite.color = Color.black;
        this.sliderBarSprite.color = Color.black;
        this.targetObject.SendMessage("init_" + this.functionName, this);
    }

    public override void drag(Vector3 dragTargetPosition)
    {
        // With that range, dragging to x = 2.25 gives (2.25 - 1.5) / 1 = 0.75. Positions outside
        // the bar clamp to 0 or 1.
        this.sliderValueNormalized = Mathf.Clamp01((dragTargetPosition.x - this.sliderPositionXMin) / this.sliderLength);
        this.setNewSliderPosition(dragTargetPosition.x);
    }

    public override Vector3 getScreenPosition()
    {
        if (this.sliderCurve != null && base.gameObject.activeInHierarchy)
        {
            // The cursor anchor sits just right of the curve's end at parameter 1. Zero is
            // returned when the curve is missing or the slider is inactive.
            return Manager.guiCamera.camera.WorldToScreenPoint(this.sliderCurve.GetPosition(1f) + base.transform.right * 0.05f);
        }
        return Vector3.zero;
    }

    public override Vector3 getCursorDisplayPosition()
    {
        return this.getScreenPosition();
    }

    public void setSliderValueNormalized(float inSliderValue)
    {
        this.sliderValueNormalized = Mathf.Clamp01(inSliderValue);
        // Converts back to world X: 0.75 on the example bar gives 1 * 0.75 + 1.5 = 2.25.
        this.setNewSliderPosition(this.sliderLength * this.sliderValueNormalized + this.sliderPositionXMin);
    }

    public float getSliderValueNormalized()
    {
        return this.sliderValueNormalized;
    }

    public override void activateHoover()
    {
        this.text.renderer.material.color = this.hooverColor;
        this.text.Commit();
        this.sliderSprite.color = this.hooverColor;
        this.sliderBarSprite.color = this.hooverColor;
    }

    public override void deactivateHoover()
    {
        this.text.renderer.material.color = this.normalColor;
        this.text.Commit();
        this.sliderSprite.color = this.normalColor;
        this.sliderBarSprite.color = this.normalColor;
    }

    private void setNewSliderPosition(float newPos)
    {
        // X is clamped separately from the value, so the knob stays on the bar even for an
        // out-of-range drag.
        if (newPos < this.sliderPositionXMin)
        {
            newPos = this.sliderPositionXMin;
        }
        else if (newPos > this.sliderPositionXMax)
        {
            newPos = this.sliderPositionXMax;
        }
        // Y comes from the curve at the current normalized value, so callers must set
        // sliderValueNormalized before calling this method, as both callers do.
        this.sliderSprite.transform.position = new Vector3(newPos, this.sliderCurve.GetPosition(this.sliderValueNormalized).y, this.sliderSprite.transform.position.z);
        this.targetObject.SendMessage(this.functionName, this);
    }
}
