/// <summary>
/// Reads and writes unsigned integers packed at any bit offset in a byte array, lowest bit first.
/// GetInt(data, 6, 4) takes bits 6–7 of data[0] as its low bits and bits 0–1 of data[1] as its high
/// bits. SetInt changes only those bits.
/// </summary>
public static class BitArreyUtil
{
	//theBitOffset ビット目から theBitCount ビットの符号なし整数（下位ビットから、各バイトの下位ビットから）
	public static int GetInt(byte[] theData, int theBitOffset, int theBitCount)
	{
		int theValue = 0;
		for (int i = theBitCount - 1; 0 <= i; i--)
		{
			int theBit = theBitOffset + i;
			theValue = (theValue << 1) | ((theData[theBit / 8] >> (theBit % 8)) & 1);
		}
		return theValue;
	}

	public static void SetInt(byte[] theData, int theBitOffset, int theBitCount, int theValue)
	{
		for (int i = 0; i < theBitCount; i++)
		{
			int theBit = theBitOffset + i;
			if (((theValue >> i) & 1) != 0)
				theData[theBit / 8] |= (byte)(1 << (theBit % 8));
			else
				theData[theBit / 8] &= (byte)~(1 << (theBit % 8));
		}
	}
}
