/*
 * Tracks a list of selectable elements and at most one selected element, raising a deselect event
 * and then a select event when the selection changes. The selection can be set by element or
 * index, taken as the first element with a non-zero screen position, or moved along a direction to
 * the nearest fitting element.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Selector<T> where T : ISelectable {
	
	public delegate void SelectorHandler(T element);
	/// <summary>
	/// Both events start with an empty handler, so raising them needs no null check.
	/// </summary>
	public event SelectorHandler elementSelected = delegate{};
	public event SelectorHandler elementDeselected = delegate{};
	
	private List<T> _selectables = new List<T>();
	
	private T _selected = default(T);
	
	protected void raiseSelectedEvent(T element) {
	     elementSelected(element);
	}
	
	protected void raiseDeselectedEvent(T element) {
	    elementDeselected(element);
	}
	
	public virtual void setSelectables(List<T> selectables) {
		// The list is stored by reference, not copied. The current selection is cleared first if
		// the new list lacks it.
		if (!selectables.Contains(getSelected())) {
			changeSelection(default(T));
		}
		_selectables = selectables;
	}

	public virtual void addSelectable(T selectable) {
		if (!_selectables.Contains(selectable)) {
			_selectables.Add(selectable);
		}
	}
	
	public virtual void removeSelectable(T selectable) {
		if (_selected != null && _selected.Equals(selectable)) {
			changeSelection(default(T));
		}
		_selectables.Remove(selectable);
	}
	
	public virtual void removeAllSelectables() {
		setSelectables(new List<T>());
	}
	
	public virtual T getSelected() {
		return _selected;
	}
	
	public virtual bool doAxisSelection(Vector3 axis) {
		// With nothing selected, the search starts from the screen origin.
		if (_selected != null) {
			return doAxisSelection(axis, getSelected().getScreenPosition());
		}
		return doAxisSelection (axis, Vector3.zero);
	}

	/// <summary>
	/// Elements at zero screen position and the current selection are skipped. A 30-degree cone
	/// around the axis is tried first, then an 85-degree one, and the element nearest the start
	/// point wins. E.g. from (100,100) along (1,0), (200,150) is 26.6 degrees off and is chosen in
	/// the first pass, so (150,200), at 63.4 degrees, is never considered. The method returns false
	/// and leaves the selection unchanged when nothing qualifies.
	/// </summary>
	public virtual bool doAxisSelection(Vector3 axis, Vector3 defaultPosition) {
		Vector2 sP = new Vector2(defaultPosition.x, defaultPosition.y);
		Vector2 cP;
		float distance = Mathf.Infinity;
		T selectionCandidate = default(T);
		foreach (T s in _selectables) {
			if (s != null)
			{
				cP = new Vector2(s.getScreenPosition().x, s.getScreenPosition().y);
				if (cP != Vector2.zero && Vector2.Angle(new Vector2(axis.x, axis.y) , cP - sP) < 30 && !s.Equals(getSelected())) {
					if (Vector2.Distance(sP, cP) < distance) {
						distance = Vector2.Distance(sP, cP);
						selectionCandidate = s;
					}
				}
			}
		}
		if (selectionCandidate == null) {
			foreach (T s in _selectables) {
				if (s != null) {
					cP = new Vector2(s.getScreenPosition().x, s.getScreenPosition().y);
					if (cP != Vector2.zero && Vector2.Angle(new Vector2(axis.x, axis.y) , cP - sP) < 85 && !s.Equals(getSelected())) {
						if (Vector2.Distance(sP, cP) < distance) {
							distance = Vector2.Distance(sP, cP);
							selectionCandidate = s;
						}
					}
				}
			}
		}
		if (selectionCandidate != null) {
			doElementSelection(selectionCandidate);
			return true;
		}
		return false;
	}
    
    public virtual void doFirstSelection() {
        foreach (T s in _selectables) {
            if (s.getScreenPosition() != Vector3.zero) {
                doElementSelection (s);
                return;
            }
        }
    }

	public virtual void doElementSelection(T element) {
		// An element not in the list gives index -1, which clears the selection.
		doElementSelection(_selectables.IndexOf(element));
	}
	
	public virtual void doElementSelection(int id) {
		if (id >= 0 && id < _selectables.Count) {
			changeSelection(_selectables[id]);
		}
		else {
			changeSelection(default(T));
		}
	}

	public virtual List<T> getSelectables() {
		return _selectables;
	}

	public virtual bool hasSelection() {
		return !(_selected == null);
	}
	
	public virtual int elementCount() {
		return _selectables.Count;
	}
	
	private void changeSelection(T newSelected) {
		// Selecting the already selected element raises no events; otherwise the old element is
		// deselected before the new one is selected.
		if (_selected == null || !_selected.Equals(newSelected)) {
			if (_selected != null) {
				elementDeselected(_selected);
			}
			_selected = newSelected;
			if (_selected != null) {
				elementSelected(_selected);
			}
		}
	}
}
