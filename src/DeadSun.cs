using UnityEngine;

// The ghost that chases the player; the menus show it in a run and hide it on the title.
public class DeadSun : MonoBehaviour
{
	public static DeadSun i;

	void Awake()
	{
		i = this;
	}
}
