// Stand-in for the water asset's FlowController (not its code): keeps the flow speed.
using UnityEngine;

public class FlowController : MonoBehaviour {
	public float speed = 1;
}
