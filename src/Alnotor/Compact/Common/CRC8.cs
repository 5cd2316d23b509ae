/*
 * Computes an 8-bit CRC of a string's UTF-8 bytes, with polynomial 0x07, most significant bit
 * first, an initial value of zero and no final XOR.
 */
using System.Text;

namespace Alnotor.Compact.Common
{
	public static class CRC8
	{
		private const byte POLYNOMIAL = 0x07;

		public static byte GetCRC(string value)
		{
			byte crc = 0;
			foreach (byte b in Encoding.UTF8.GetBytes(value))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ POLYNOMIAL) : (byte)(crc << 1);
			}
			return crc;
		}
	}
}
