// Stand-in for the Unity engine's Transform (not rebuilt here): the object tree and positions (rotation and scale do not affect positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 eulerAngles { get; set; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Like Unity, setting the parent keeps the world position; null makes the object a scene root.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == parentTransform)
				return;
			Vector3 world = position;
			bool wasActive = go.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				Engine.RemoveRoot(go);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				Engine.AddRoot(go);
			if (worldPositionStays)
				position = world;
			if (wasActive != go.activeInHierarchy)
				Engine.Refresh(go);
		}

		public int childCount => children.Count;

		public int GetChildCount() => children.Count;

		public Transform GetChild(int index) => children[index];

		// A direct child by name.
		public Transform FindChild(string name) => children.Find(child => child.name == name);

		// Enumerates a snapshot, so children may be re-parented or destroyed in the loop.
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
