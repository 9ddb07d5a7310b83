namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// The Adler-32 checksum that ends a zlib stream (RFC 1950): two sums modulo 65521, the
	/// second over the running first; a new sum starts at 1.
	/// </summary>
	internal static class Adler32
	{
		const uint Base = 65521;

		public static uint Add(uint adler, byte[] buffer, int offset, int count)
		{
			uint a = adler & 0xffff;
			uint b = adler >> 16;
			int end = offset + count;
			while (offset < end)
			{
				// 5552 bytes is the most that can be summed before the 32-bit sums could overflow.
				int block = System.Math.Min(5552, end - offset);
				for (int i = 0; i < block; i++)
				{
					a += buffer[offset++];
					b += a;
				}
				a %= Base;
				b %= Base;
			}
			return (b << 16) | a;
		}
	}
}
