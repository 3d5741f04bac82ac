// Stand-in for Unity's HeadLookController sample script (not its code): keeps how strongly the head looks and at what.
using UnityEngine;

public class HeadLookController : MonoBehaviour {
	public Transform rootNode;
	public float effect = 1;
	public Transform targetTransform;
	public Transform standardTransform;
}
