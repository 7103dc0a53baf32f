// Stand-in for NGUI's NGUITools and Localization helpers (not rebuilt here).
using UnityEngine;

public static class NGUITools
{
	// A fresh copy of the prefab under `parent` at local (0,0,0), scale 1; its Awake/OnEnable run as it enters the scene.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = Engine.CloneTree(prefab, parent == null ? null : parent.transform);
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		Engine.Enter(child);
		return child;
	}
}

public static class Localization
{
	// The system language's name, e.g. "Korean" or "English".
	public static string language => Application.systemLanguage.ToString();
}
