/*
 * Decompression behind a one-method interface, with gzip as the implementation given here.
 */
using System.IO;
using System.IO.Compression;

namespace ZaldaLia
{
    public interface ICompression
    {
        byte[] Decompress(byte[] inData);
    }

    public class GZip : ICompression
    {
        public byte[] Decompress(byte[] inData)
        {
            // A null input yields null rather than an exception.
            if (inData == null)
                return null;
            // Disposing the gzip stream also closes the memory stream it wraps. Input that is not
            // valid gzip makes the copy throw.
            using (GZipStream zip = new GZipStream(new MemoryStream(inData), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
