/*
 * Computes the standard CRC-32 of a byte array, using a 256-entry lookup table built in the
 * constructor from the reflected polynomial 0xEDB88320, and can format the result as hyphenated
 * hex bytes.
 */
using System;
using UnityEngine;
using System.Text;

public class RYChecksumGenerator : MonoBehaviour
{
    private uint[] table;
    public RYChecksumGenerator()
    {
        uint polynomial = 0xEDB88320;
        table = new uint[256];
        uint temp = 0;        
        for (uint i = 0; i < table.Length; ++i)
        {
            temp = i;
            for (int j = 8; j > 0; --j)
            {
                if ((temp & 1) == 1)
                    temp = ((temp >> 1) ^ polynomial);
                else
                    temp >>= 1;
            }
            table[i] = temp;
        }
    }

    public uint ComputeChecksum(byte[] bytes)
    {
        uint crc = 0xffffffff;
        for (int i = 0; i < bytes.Length; ++i)
        {
            // Each byte is mixed with the low byte of the running value to pick a table entry; the
            // value starts as all ones and is inverted at the end.
            byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
            crc = (uint)((crc >> 8) ^ table[index]);
        }
        return ~crc;
    }

    public string ComputeChecksumBytes(byte[] bytes)
    {
        // Byte order follows the platform's endianness, so on little-endian machines the least
        // significant byte comes first.
        return BitConverter.ToString(BitConverter.GetBytes(ComputeChecksum(bytes)));
    }

}
