/*
 * Raises collideWithPlayer when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{
	public delegate void EventHandler();

	/// <summary>
	/// The empty default delegate lets it be raised without a null check.
	/// </summary>
	public event EventHandler collideWithPlayer = delegate {};

	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Player")
		{
			collideWithPlayer();
		}
	}
}
