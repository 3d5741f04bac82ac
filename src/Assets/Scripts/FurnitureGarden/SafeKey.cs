/*
 * Inspector data naming a safe key's inventory item and sprite.
 */
using UnityEngine;

public class SafeKey : MonoBehaviour
{
	public string itemID = string.Empty;
	public string spriteID = string.Empty;
}
