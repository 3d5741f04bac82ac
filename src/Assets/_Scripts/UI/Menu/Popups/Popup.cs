/*
 * Base for popups that are shown by activating their object and that report a result once through
 * a callback. acceptPopup passes true and discardPopup passes false; both then hide the popup,
 * reset the callback to a no-op and call closedHook. Height and width come from the attached
 * collider's bounds, or are 0 without one.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Popup : MonoBehaviour {
	
	public delegate void PopupCallback(bool returnValue);
	
	public tk2dSprite backgroundSprite;
	public List<UIElement> selecteableElements = new List<UIElement>();
	
	private Selector<UIElement> _selector = new BasicSelector<UIElement>();
	private PopupCallback _callback = delegate {};
	
	public void openPopup() {
		openPopup(delegate{});
	}
	
	public void openPopup(PopupCallback callback) {
		_callback = callback;
		gameObject.SetActive(true);
		openedHook();
	}
	
	public void acceptPopup() {
		_callback(true);
		closePopup();
	}
	
	public void discardPopup() {
		_callback(false);
		closePopup();
	}
	
	private void closePopup() {
		gameObject.SetActive(false);
		_callback = delegate{};
		closedHook();
	}
	
	public virtual Selector<UIElement> getSelector() {
		_selector.setSelectables(selecteableElements);
		return _selector;
	}
	
	protected float getHeight() {
		if (collider != null) {
			return collider.bounds.size.y;
		}
		return 0;
	}
	
	protected float getWidth() {
		if (collider != null) {
			return collider.bounds.size.x;
		}
		return 0;
	}
	
	protected virtual void openedHook() {
	}
	protected virtual void closedHook() {
	}
}
