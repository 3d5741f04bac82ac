/*
 * Splits its UI elements into pages that fit its collider height and shows one page at a time,
 * with a page counter and arrows. Clicking any element accepts the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaginationPopup : Popup {
	
	public tk2dTextMesh paginationText;
	public tk2dSprite nextArrow;
	public tk2dSprite prevArrow;
	
	public List<UIElement> uiElements = new List<UIElement>();
	
	private int _currentPage = 0;
	private List<List<UIElement>> _paginated = new List<List<UIElement>>();
	
	protected override void openedHook() {
		foreach (UIElement e in uiElements) {
			// Removing the handler before adding it keeps one subscription per element across
			// repeated opens.
			e.eClicked -= clickedHandler;
			e.eClicked += clickedHandler;
			e.gameObject.SetActive(true);
		}
		setupList();
	}
	
	private void clickedHandler(UIElement e) {
		acceptPopup();
		foreach (UIElement el in uiElements) {
			el.eClicked -= clickedHandler;
		}
	}
	
	public void addElement(UIElement element) {
		if (!uiElements.Contains(element)) {
			uiElements.Add(element);
			setupList();
		}
	}
	
	public void addElement(List<UIElement> elements) {
		// Stores the given list itself rather than a copy.
		uiElements = elements;
		setupList();
	}
	
	public void removeElement(UIElement element) {
		if (uiElements.Contains(element)) {
			uiElements.Remove(element);
			setupList();
		}
	}
	
	public void nextPage() {
		if (_currentPage + 1 < _paginated.Count) {
			_currentPage++;
			setupSprites();
		}
	}
	
	public void prevPage() {
		if (_currentPage > 0) {
			_currentPage--;
			setupSprites();
		}
	}
	
	private void setupList() {
		foreach (List<UIElement> l in _paginated) {
			l.Clear();
		}
		_paginated.Clear();
		int c = 0;
		float cHeight = 0f;
		_paginated.Add(new List<UIElement>());
		foreach (UIElement e in uiElements) {
			// Pages are packed greedily by height, and a page's first element is always taken even
			// if it is taller than the popup. E.g. popup height 3 and element heights 1, 1, 1.5, 2
			// give pages [1, 1], [1.5], [2]. With no collider the limit is 0, so each element of
			// positive height gets its own page.
			if (cHeight == 0f || cHeight + e.getHeight() <= getHeight()) {
				_paginated[c].Add(e);
				cHeight += e.getHeight();
			}
			else {
				_paginated.Add(new List<UIElement>());
				c++;
				_paginated[c].Add(e);
				cHeight = e.getHeight();
			}
		}
		_currentPage = 0;
		setupSprites();
	}
	
	private void setupSprites() {
		for (int i = 0; i < _paginated.Count; i++) {
			float currentPos = 0f;
			float currentHeight = 0f;
			foreach (UIElement e in _paginated[i]) {
				e.gameObject.SetActive(i == _currentPage);
				currentHeight += e.getHeight();
			}
			foreach (UIElement e in _paginated[i]) {
				// Elements stack downward from half the page's total height above the centre, at
				// the left edge and just in front. E.g. two elements of height 1 sit at y offsets
				// 1 and 0.
				e.transform.position = (collider != null ? collider.bounds.center : transform.position) + new Vector3(-(getWidth()/2), currentHeight/2 - currentPos, -0.1f);
				currentPos += e.getHeight();
			}
		}
		if (paginationText != null) {
			paginationText.gameObject.SetActive(_paginated.Count > 1);
			paginationText.text = (_currentPage + 1) + "/" + _paginated.Count;
			paginationText.Commit();
		}
		if (nextArrow != null) {
			nextArrow.gameObject.SetActive(_paginated.Count > 1 && _currentPage < _paginated.Count - 1);
		}
		if (prevArrow != null) {
			prevArrow.gameObject.SetActive(_paginated.Count > 1 && _currentPage != 0);
		}
	}
	
	public override Selector<UIElement> getSelector() {
		Selector<UIElement> s = base.getSelector();
		// base.getSelector stores selecteableElements by reference, so these additions go into
		// that list.
		foreach (UIElement e in uiElements) {
			s.addSelectable(e);
		}
		return s;
	}
}
