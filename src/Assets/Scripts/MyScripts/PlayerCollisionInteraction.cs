/*
 * In Start, subscribes one interaction's interact method to every listed collision handler, so any
 * of their triggers runs it.
 */
using UnityEngine;

public class PlayerCollisionInteraction : MonoBehaviour
{
	public PlayerCollisionHandler[] collisionHandler;

	public InteractionObject interaction;

	public void Start()
	{
		foreach(PlayerCollisionHandler playerCollisionHandler in collisionHandler)
		{
			playerCollisionHandler.collideWithPlayer += interaction.interact;
		}
	}
}
