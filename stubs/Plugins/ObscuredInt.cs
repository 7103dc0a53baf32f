// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: a plain int holder (no in-memory encryption).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private int value;

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt { value = value };
		}

		public static implicit operator int(ObscuredInt obscured)
		{
			return obscured.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
