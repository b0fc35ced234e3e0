/*
 * Holds an int XORed with a random key drawn on each conversion in; converting out XORs it off
 * again, so the value comes back exactly.
 */
namespace GameSecurity
{
	public struct safeInt
	{
		private int m_Value;
		private int m_Key;

		public static implicit operator safeInt(int v)
		{
			int key = System.Random.Shared.Next();
			return new safeInt { m_Key = key, m_Value = v ^ key };
		}

		public static implicit operator int(safeInt v)
		{
			return v.m_Value ^ v.m_Key;
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}

		public string ToString(string format)
		{
			return ((int)this).ToString(format);
		}
	}
}
