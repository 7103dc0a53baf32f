// Stand-in for the Unity engine's Object base class (not rebuilt here): name, Destroy, Instantiate and Unity's null check.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool dead;     // destroyed: compares equal to null from now on
		internal bool doomed;   // Destroy was called; takes effect at the end of the frame

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string value) { objName = value; }

		// Clears the engine's bookkeeping on a fresh copy made by Instantiate.
		internal virtual void ResetForClone()
		{
			dead = false;
			doomed = false;
		}

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.dead;

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		// Equal to null once destroyed; otherwise the same object only (so lists can find destroyed objects).
		public override bool Equals(object other)
		{
			if (other == null)
				return dead;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj);

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null);
	}
}
