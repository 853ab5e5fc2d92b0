/*
 * Converts strings to and from gzip in two ways: through static Java methods reached over JNI, or
 * in managed code with GZipStream. Compress and DecompressBase64 share one static Java class
 * handle, which InitializeAndroidGZip creates on first use, so callers need no set-up call
 * beforehand. UniversalGZCompress encodes text as UTF-8, gzips it and Base64-encodes the result,
 * and UniversalGZDecompress reverses those steps.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using UnityEngine;

public class RYGZip : IDisposable
{
	private static AndroidJavaClass m_pluginGZAndroidJavaClass;

	[DllImport("__Internal")]
	private static extern string _Compress(string raw);

	[DllImport("__Internal")]
	private static extern string _DecompressBase64(string gzip);

	public static void InitializeAndroidGZip()
	{
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// JNI calls need the calling thread attached to the Java VM, so this happens before the
		// Java class is looked up.
		AndroidJNI.AttachCurrentThread();
		m_pluginGZAndroidJavaClass = new AndroidJavaClass("com.ZaldaLia.fan.GZPluginAndroid");
	}

	public static string Compress(string raw)
	{
		string result = raw;
		// The first call creates the shared handle, and later calls reuse it.
		if (m_pluginGZAndroidJavaClass == null)
		{
			InitializeAndroidGZip();
		}
		result = m_pluginGZAndroidJavaClass.CallStatic<string>("GZcompress", new object[1]
		{
			raw
		});
		return result;
	}

	public static string DecompressBase64(string gzip)
	{
		string result = null;
		if (m_pluginGZAndroidJavaClass == null)
		{
			InitializeAndroidGZip();
		}
		result = m_pluginGZAndroidJavaClass.CallStatic<string>("GZdecompress", new object[1]
		{
			gzip
		});
		return result;
	}

	public static string UniversalGZDecompress(string inCompressedText)
	{
		byte[] bytes = Convert.FromBase64String(inCompressedText);
		RYUtilities.GetUTF8EncodedString(bytes);
		using (GZipStream gZipStream = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
		{
			// The read chunk is the compressed length plus one, so 40 bytes give a 41-byte buffer.
			// The loop runs until Read returns 0, so output many times larger than the buffer is
			// still collected.
			int bufferSize = bytes.Length + 1;
			byte[] buffer = new byte[bufferSize];
			using (MemoryStream memoryStream = new MemoryStream())
			{
				int bytesRead = 0;
				do
				{
					bytesRead = gZipStream.Read(buffer, 0, bufferSize);
					if (bytesRead > 0)
					{
						memoryStream.Write(buffer, 0, bytesRead);
					}
				}
				while (bytesRead > 0);
				byte[] decompressed = memoryStream.ToArray();
				return System.Text.Encoding.UTF8.GetString(decompressed, 0, decompressed.Length);
			}
		}
	}

	public static string UniversalGZCompress(string inDecompressedText)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(inDecompressedText);
		MemoryStream memoryStream = new MemoryStream();
		// leaveOpen is true so that disposing the GZipStream, which flushes the final block and
		// gzip footer, leaves memoryStream open to be read back below.
		using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
		{
			gZipStream.Write(bytes, 0, bytes.Length);
		}
		// Writing left the position at the end, so rewind before copying out.
		memoryStream.Position = 0L;
		byte[] compressed = new byte[memoryStream.Length];
		memoryStream.Read(compressed, 0, compressed.Length);
		return Convert.ToBase64String(compressed);
	}

	public void Dispose()
	{
	}
}
