/*
 * A Shutter that adds no behaviour of its own.
 */
using UnityEngine;

public class ShutterPanels : Shutter {
	
}
