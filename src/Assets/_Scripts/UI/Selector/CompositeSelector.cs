/*
 * Forwards every call to a swappable inner selector and re-raises that selector's selection events
 * as its own. Listeners therefore stay subscribed to one object while the active selection set
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompositeSelector<T> : Selector<T> where T : ISelectable {
	
	public delegate void SelectorHandler(T element);
	
	private Selector<T> _selector;
	private Selector<T> _prevSelector;
	
	public CompositeSelector() {
		// Starting with an empty BasicSelector means forwarding never meets a null inner selector,
		// since switchSelector ignores null.
		switchSelector(new BasicSelector<T>());
	}
	
	public Selector<T> switchSelector(Selector<T> newSelector) {
		// A null argument is ignored, and the earlier previous selector is returned. Otherwise the
		// handlers move from the old inner selector to the new one, and the old selector is
		// returned so a caller can switch back.
		if (newSelector != null) {
			if (_selector != null) {
				_selector.elementSelected -= elementSelectedHandler;
				_selector.elementDeselected -= elementDeselectedHandler;
			}
			// Only one level of history is kept, so switching twice loses the first selector.
			_prevSelector = _selector;
			_selector = newSelector;
			_selector.elementSelected += elementSelectedHandler;
			_selector.elementDeselected += elementDeselectedHandler;
		}
		return _prevSelector;
	}
	
	public Selector<T> getPreviousSelector() {
		return _prevSelector;
	}
	
	private void elementSelectedHandler(T element) {
		raiseSelectedEvent(element);
	}
	
	private void elementDeselectedHandler(T element) {
		raiseDeselectedEvent(element);
	}
	
	
    public override void addSelectable(T selectable)
    {
		_selector.addSelectable(selectable);
    }

    public override bool doAxisSelection(Vector3 axis)
    {
		return _selector.doAxisSelection(axis);
    }

    public override bool doAxisSelection(Vector3 axis, Vector3 defaultPosition)
    {
		return _selector.doAxisSelection(axis, defaultPosition);
    }

    public override void doElementSelection(int id)
    {
		_selector.doElementSelection(id);
    }

    public override void doElementSelection(T element)
    {
		_selector.doElementSelection(element);
    }

    public override int elementCount()
    {
		return _selector.elementCount();
    }

    public override List<T> getSelectables()
    {
		return _selector.getSelectables();
    }

    public override T getSelected()
    {
		return _selector.getSelected();
    }

    public override bool hasSelection()
    {
		return _selector.hasSelection();
    }

    public override void removeAllSelectables()
    {
		_selector.removeAllSelectables();
    }

    public override void removeSelectable(T selectable)
    {
		_selector.removeSelectable(selectable);
    }

    public override void setSelectables(List<T> selectables)
    {
		_selector.setSelectables(selectables);
    }
    
    public override void doFirstSelection() {
        _selector.doFirstSelection();
    }
}
