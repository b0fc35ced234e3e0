/*
 * The long counterpart: the value XORed with a random non-negative 64-bit key, removed again on
 * conversion back.
 */
namespace GameSecurity
{
	public struct safeLong
	{
		private long m_Value;
		private long m_Key;

		public static implicit operator safeLong(long v)
		{
			long key = System.Random.Shared.NextInt64();
			return new safeLong { m_Key = key, m_Value = v ^ key };
		}

		public static implicit operator long(safeLong v)
		{
			return v.m_Value ^ v.m_Key;
		}

		public override string ToString()
		{
			return ((long)this).ToString();
		}
	}
}
