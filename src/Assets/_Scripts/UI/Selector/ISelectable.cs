/*
 * Something selectable that gives its position on the screen.
 */
using UnityEngine;

public interface ISelectable {
	Vector3 getScreenPosition();
}
