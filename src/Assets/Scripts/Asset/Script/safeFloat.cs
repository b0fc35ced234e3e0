/*
 * Holds a float as its bit pattern XORed with a random key chosen on each conversion in.
 * Converting out XORs the same key off, so the exact bits come back.
 */
namespace GameSecurity
{
	public struct safeFloat
	{
		private int m_Value;
		private int m_Key;

		public static implicit operator safeFloat(float v)
		{
			int key = System.Random.Shared.Next();
			return new safeFloat { m_Key = key, m_Value = System.BitConverter.SingleToInt32Bits(v) ^ key };
		}

		public static implicit operator float(safeFloat v)
		{
			return System.BitConverter.Int32BitsToSingle(v.m_Value ^ v.m_Key);
		}

		public override string ToString()
		{
			return ((float)this).ToString();
		}

		public string ToString(string format)
		{
			return ((float)this).ToString(format);
		}
	}
}
