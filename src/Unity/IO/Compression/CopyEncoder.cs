using System;

namespace Unity.IO.Compression {
	internal class CopyEncoder
	{
		private const int PaddingSize = 5;    // copying algorithm adds padding bytes at the end - 3 for header, 2 for Len/NLen
		private const int MaxUncompressedBlockSize = 65536;    // RFC 1951

		public CopyEncoder()
		{

		}
		/// <summary>
		/// Writes one stored deflate block. Its length is capped by free output space minus header
		/// and LEN/NLEN bytes, and by 65536 - 5. Null input gives an empty block.
		/// </summary>
		public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
		{
			int len = 0;
			if(input != null)
			{
				len = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
				if(len > MaxUncompressedBlockSize - PaddingSize)
				{
					len = MaxUncompressedBlockSize - PaddingSize;
				}
			}

			if(isFinal)
			{
				output.WriteBits(3, 0x1);    // Final stored block
			}
			else
			{
				output.WriteBits(3, 0x0);
			}
			// LEN and NLEN must start on a byte boundary.
			output.FlushBits(); // output is byte aligned after writing block header

			WriteLenNLen((UInt16)len, output);

			if(input != null && len > 0)
			{
				output.WriteBytes(input.Buffer, input.StartIndex, len);
				input.ConsumeBytes(len);
			}
		}

		private void WriteLenNLen(UInt16 len, OutputBuffer output)
		{
			output.WriteUInt16(len);

			// Write NLEN
			UInt16 nLen = (UInt16)~len;
			output.WriteUInt16(nLen);
		}

	}
}
