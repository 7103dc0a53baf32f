using UnityEngine;

// Follow camera; the menus set how it frames the player (title or run).
public class PlayerCamera : MonoBehaviour
{
	public static PlayerCamera i;

	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;

	void Awake()
	{
		i = this;
	}
}
