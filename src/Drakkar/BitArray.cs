namespace Drakkar
{
	// Fixed-size bit set; Bits is what a save stores
	public class BitArray
	{
		public int[] Bits;
		
		public BitArray(int n)
		{
			Bits = new int[(n + 31) / 32];
		}
		
		public bool this[int i]
		{
			get { return (Bits[i >> 5] & (1 << (i & 31))) != 0; }
			set
			{
				if(value) Bits[i >> 5] |= 1 << (i & 31);
				else Bits[i >> 5] &= ~(1 << (i & 31));
			}
		}
	}
}
