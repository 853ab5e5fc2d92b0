// Stand-in for Unity.IO.Compression: deflate input/output buffers and a GZipStream that hands on to System.IO.Compression.
using System;
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode { Decompress = 0, Compress = 1 }

    public class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int Count { get; set; }
        public int StartIndex { get; set; }
        public void ConsumeBytes(int n) { StartIndex += n; Count -= n; }
    }

    public class OutputBuffer
    {
        /// <summary>
        /// The buffer is never set in this stub, so FreeBytes and every write throw
        /// NullReferenceException; the library's OutputBuffer is given its array through
        /// UpdateBuffer, which also resets the write position.
        /// </summary>
        byte[] buffer;
        int pos;
        uint bitBuf;
        int bitCount;
        public int FreeBytes => buffer.Length - pos;
        public int BitsInBuffer => bitCount / 8 + 1;

        public void WriteUInt16(ushort value)
        {
            buffer[pos++] = (byte)value;
            buffer[pos++] = (byte)(value >> 8);
        }

        public void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8) { buffer[pos++] = (byte)bitBuf; bitBuf >>= 8; bitCount -= 8; }
        }

        public void FlushBits()
        {
            if (bitCount > 0) buffer[pos++] = (byte)bitBuf;
            bitBuf = 0;
            bitCount = 0;
        }

        public void WriteBytes(byte[] bytes, int offset, int count)
        {
            if (bitCount == 0) { Array.Copy(bytes, offset, buffer, pos, count); pos += count; }
            else for (int i = 0; i < count; i++) WriteBits(8, bytes[offset + i]);
        }
    }

    public class GZipStream : Stream
    {
        readonly System.IO.Compression.GZipStream inner;

        public GZipStream(Stream stream, CompressionMode mode) : this(stream, mode, false) { }
        public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen)
        {
            inner = new System.IO.Compression.GZipStream(stream, (System.IO.Compression.CompressionMode)(int)mode, leaveOpen);
        }
        public override bool CanRead => inner.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => inner.CanWrite;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => inner.Flush();
        public override int Read(byte[] array, int offset, int count) => inner.Read(array, offset, count);
        public override void Write(byte[] array, int offset, int count) => inner.Write(array, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
