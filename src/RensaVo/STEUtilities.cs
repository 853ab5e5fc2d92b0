/*
 * Static helpers for JSON persistence under Application.persistentDataPath, MD5 hex hashing, an
 * Android device-ID fallback chain, and gzip and base64 conversions. The dictionary and list
 * readers and writers sit on top of ReadStringFromFile and WriteStringToFile, and passing null to
 * a Save method deletes the file instead of writing it. The file readers return null for missing,
 * empty or unreadable files instead of throwing. compress and decompress share CopyTo, and both
 * GzipInflate overloads go through decompress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using MiniJSON;
using System.IO.Compression;

namespace RensaVo {
public class STEUtilities
{
	private static bool mIsRootedDevice;
	private static bool mJBDevice;
	private static bool mCheckForJBDevice = true;

	private static List<string> mToolConfig;
	private static List<string> mPackageList;
	//File operations
	public static Dictionary<string, object> ReadDictionaryFromFile(string filename)
	{
		Dictionary<string, object> dictionary = null;

		//Read The String from File and Deserialize it

		string dataString = ReadStringFromFile(filename);

		if(!String.IsNullOrEmpty(dataString))
		{
			try
			{
				dictionary = Json.Deserialize(dataString) as Dictionary<string, object>;
			}
			catch
			{
				return null;
			}
		}

		return dictionary;
	}

	/// <summary>
	/// A null dictionary deletes the file; if serialization yields an empty string, nothing is
	/// written and any existing file is kept.
	/// </summary>
	public static void SaveDictionaryToFile(Dictionary<string, object> inDictionary, string filename)
	{
		if(inDictionary != null)
		{
			//Serialize the object
			var serString = Json.Serialize(inDictionary).ToString();
			if(!String.IsNullOrEmpty(serString))
			{
				WriteStringToFile(serString, filename);
			}
		}
		else
		{
			//Delete the file
			DeleteFile(filename);
		}
	}

	/// <summary>
	/// Same rules as ReadDictionaryFromFile, except that the top-level JSON value must be an array.
	/// </summary>
	public static List<object> ReadObjectListFromFile(string filename)
	{
		List<object> jsonArray = null;

		//Read The String from File and Deserialize it

		string dataString = ReadStringFromFile(filename);

		if(!String.IsNullOrEmpty(dataString))
		{
			try
			{
				jsonArray = Json.Deserialize(dataString) as List<object>;
			}
			catch
			{
				return null;
			}
		}

		return jsonArray;
	}

	public static void SaveListToFile(List<object> inList, string filename)
	{
		if(inList != null)
		{
			//Serialize the object
			var serString = Json.Serialize(inList).ToString();
			if(!String.IsNullOrEmpty(serString))
			{
				WriteStringToFile(serString, filename);
			}
		}
		else
		{
			//Delete the file
			DeleteFile(filename);
		}
	}

	//File Operations
	public static string ReadStringFromFile(string fileName)
	{
		string dataString 	= null;
		string strPath 		= Application.persistentDataPath + "/" + fileName;
		

		if(File.Exists(strPath))
		{
			byte[] data = null;
			try
			{
				data = File.ReadAllBytes(strPath);
				if (data != null && data.Length > 0)
				{
	       			dataString = Encoding.UTF8.GetString(data, 0, data.Length);
				}    
			}
			catch(Exception ex)
			{
				Debug.Log(ex.Message);
				return null;
			}
		}

		return dataString;
	}

	/// <summary>
	/// A null or empty string writes nothing and leaves any existing file as it is. File.Create
	/// truncates an existing file. A failure to open the file returns quietly, and later write
	/// errors are swallowed by the outer catch.
	/// </summary>
	public static void WriteStringToFile(string writeData, string filename)
	{
		if(!String.IsNullOrEmpty(writeData))
		{
			try
			{
				//Path to save data on
				string filePath =  Application.persistentDataPath + "/" + filename;

				//Get data in bytes
				byte[] buffer = Encoding.UTF8.GetBytes(writeData);

				//Create file
				FileStream fStream = null;
				try
				{
					fStream = File.Create(filePath);
				}
				catch(Exception ex)
				{
					Debug.Log(ex.Message);
					return;
				}

				//Write to the file
				fStream.Write(buffer, 0, buffer.Length);

				//Close the fileStream
				fStream.Close();
			}
			catch
			{}
		}
	}

	/// <summary>
	/// Does nothing when the file is missing; exceptions from File.Delete reach the caller.
	/// </summary>
	public static void DeleteFile(string filename)
	{
		string filePath =  Application.persistentDataPath + "/" + filename;

		if(File.Exists(filePath))
		{
			File.Delete(filePath);
		}
	}

	/// <summary>
	/// Returns 32 lowercase hex characters, since each of the 16 hash bytes becomes two digits
	/// (byte 0x0A gives "0a"); only an empty input short-circuits to an empty result.
	/// </summary>
	public static string GetMd5Hash(string input)
	{
		if(input == string.Empty)
		{
			return string.Empty;
		}

		MD5 md5Hash = System.Security.Cryptography.MD5.Create();
		byte[] data = md5Hash.ComputeHash((Encoding.Default).GetBytes(input));
		StringBuilder sBuilder = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			sBuilder.Append(data[i].ToString("x2"));
		}
		return sBuilder.ToString();
	}

	/// <summary>
	/// Tries the telephony device ID, then Settings.Secure values, then the wlan0 MAC address, then
	/// a fixed fallback string; the result is always passed through GetMd5Hash.
	/// </summary>
	public static string GenerateDeviceUniqueIdentifier(bool oldBehavior)
	{
		string        deviceIdentifier        = string.Empty;

		AndroidJavaClass      up                = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject  currentActivity      = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass      ac                = new AndroidJavaClass("android.content.Context");
		string             textV                = ac.GetStatic<string>("TELEPHONY_SERVICE");
		AndroidJavaObject  phoneObject          = currentActivity.Call<AndroidJavaObject>("getSystemService", textV);
		bool				androidEmptyDeviceID = false;
		try
		{
			deviceIdentifier = phoneObject.Call<string> ("getDeviceId");
		}
		catch
		{
			androidEmptyDeviceID = true;
		}

		if(deviceIdentifier == null)
		{
			deviceIdentifier = string.Empty;
		}

		// With oldBehavior false, this lookup runs only when getDeviceId threw. With oldBehavior
		// true, it runs only when getDeviceId returned nothing without throwing. In old behavior,
		// a throw skips this step and falls through to the lookup below.
		if((androidEmptyDeviceID && !oldBehavior) || (!androidEmptyDeviceID && deviceIdentifier == string.Empty && oldBehavior))
		{
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");


			// Reads the key name held in the ANDROID_ID field and then uses it to query the
			// content resolver.
			string android_id = secure.GetStatic<string>("ANDROID_ID");
			AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject> ("getContentResolver");

			deviceIdentifier = secure.CallStatic<string>("getString", contentResolver, android_id);
			if(deviceIdentifier == null)
			{
				deviceIdentifier = string.Empty;
			}
		}

		if(deviceIdentifier == string.Empty)
		{
			// The second lookup passes the key as a literal string and is skipped in the editor.
			if(!Application.isEditor)
			{
				try
				{
					AndroidJavaClass up2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject currentActivity2 = up2.GetStatic<AndroidJavaObject>("currentActivity");

					AndroidJavaObject contentResolver = currentActivity2.Call<AndroidJavaObject>("getContentResolver");
					AndroidJavaClass secureData = new AndroidJavaClass("android.provider.Settings$Secure");
					deviceIdentifier = secureData.CallStatic<string>("getString", contentResolver, "android_id");
				}
				catch(Exception ex)
				{
					Debug.Log(ex.ToString());
					deviceIdentifier = string.Empty;
				}
			}

			if(deviceIdentifier == string.Empty)
			{
				String wifiMacAddr = string.Empty;
				try
				{
					// Any failure leaves wifiMacAddr empty; an address such as "aa:bb:cc:dd:ee:ff"
					// becomes "aabbccddeeff".
					System.IO.StreamReader macReader = new System.IO.StreamReader("/sys/class/net/wlan0/address");
					wifiMacAddr = macReader.ReadLine();
		    		macReader.Close();
		    	}
		  		catch
		  		{
		  		}
	  			deviceIdentifier = wifiMacAddr.Replace(":", string.Empty);
	  			if(deviceIdentifier == string.Empty)
	  			{
	  				deviceIdentifier = "00000000000000000000000000000000";
	  			}
			}
		}
			
		return GetMd5Hash(deviceIdentifier);
	}


	/// <summary>
	/// The GZipStream is disposed before ToArray so its trailer is flushed; MemoryStream.ToArray
	/// still works after the gzip stream has closed it.
	/// </summary>
	public static byte[] compress(byte[] data)
	{
		using(MemoryStream memory = new MemoryStream())
		{
			using(GZipStream zip = new GZipStream(memory, CompressionMode.Compress))
			{
				using(MemoryStream wrapperStream = new MemoryStream(data))
				{
					STEUtilities.CopyTo(wrapperStream, zip);
				}
			}

			return memory.ToArray();
		}
	}

	/// <summary>
	/// Reads the whole gzip stream through CopyTo; corrupt input surfaces as an exception from the
	/// gzip stream.
	/// </summary>
	public static byte[] decompress(byte[] compressed) 
	{
		using (MemoryStream memory = new MemoryStream(compressed))
		{
			using (GZipStream zip = new GZipStream(memory, CompressionMode.Decompress))
			{
				using (MemoryStream readStream = new MemoryStream())
				{
					STEUtilities.CopyTo(zip, readStream);

					return readStream.ToArray();
				}
			}
		}
	}



	/// <summary>
	/// Copies in 16 KB chunks until Read returns 0; a 40,000-byte input is read as 16384, 16384 and
	/// then 7232 bytes. The output is neither flushed nor rewound.
	/// </summary>
	public static void CopyTo(Stream input, Stream output)
	{
		byte[] buffer = new byte[16 * 1024];

		int bytesRead;

		while((bytesRead = input.Read(buffer, 0 ,buffer.Length)) > 0)
		{
			output.Write(buffer, 0, bytesRead);
		}
	}


	/// <summary>
	/// Output is base64 of a 4-byte prefix holding the uncompressed UTF-8 length (in BitConverter's
	/// byte order) followed by the gzip data; "hello" gets a length of 5. leaveOpen is true so ms
	/// can still be read after the zip stream is disposed.
	/// </summary>
	public static string CompressString(string text)
	{
		var buffer = Encoding.UTF8.GetBytes(text);
		var ms = new MemoryStream();
		using (var zip = new GZipStream(ms, CompressionMode.Compress, true))
		{
			zip.Write(buffer, 0, buffer.Length);
		}

		ms.Position = 0;
		var compressed = new byte[ms.Length];
		ms.Read(compressed, 0, compressed.Length);

		var gzBuffer = new byte[compressed.Length + 4];
		Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
		Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
		return Convert.ToBase64String(gzBuffer);

	}

	/// <summary>
	/// Reverses CompressString: it reads the length prefix, decompresses into a buffer of exactly
	/// that size, and stops when the buffer is full or the stream ends. If the data is shorter than
	/// the prefix claims, the remaining zero bytes decode as '\0' characters.
	/// </summary>
	public static string DecompressString(string compressedText)
	{
		byte[] gzBuffer = Convert.FromBase64String(compressedText);
		using (var ms = new MemoryStream())
		{
			int msgLength = BitConverter.ToInt32(gzBuffer, 0);
			ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

			var buffer = new byte[msgLength];

			ms.Position = 0;
			using (var zip = new GZipStream(ms, CompressionMode.Decompress))
			{
				int offset = 0, bytesRead;
				while (offset < buffer.Length && (bytesRead = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
				{
					offset += bytesRead;
				}
			}

			return Encoding.UTF8.GetString(buffer);
		}

	}

	/// <summary>
	/// Treats the string's UTF-8 bytes as gzip data; it returns true whenever it completes, and
	/// decompression failures reach the caller as exceptions.
	/// </summary>
	public static bool GzipInflate(string compressedBytes, out string uncompressedBytes, bool useZip = false)
	{
		byte[] encodedBytes = Encoding.UTF8.GetBytes(compressedBytes);
		bool success = true;
	    uncompressedBytes = Encoding.UTF8.GetString(decompress(encodedBytes));
		return success;
	}

	public static bool GzipInflate(byte[] rawBytes, out string uncompressedBytes, bool useZip = false)
	{
		bool success = true;
        uncompressedBytes = Encoding.UTF8.GetString(decompress(rawBytes));
		return success;
	}
	public static string Base64Encode(string plainStr)
	{
		if(plainStr == null)
		{
			plainStr = string.Empty;
		}

		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainStr);
		return System.Convert.ToBase64String(plainTextBytes);
	}

	public static string Base64Decode(string base64EncodedData)
	{
		// Pads to a multiple of 4: a length of 6 gets (4-2)%4 = 2 '=' characters, and a length of
		// 8 gets (4-0)%4 = 0.
		base64EncodedData =  base64EncodedData + new string('=', (4- base64EncodedData.Length % 4 ) %4);
		var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
	}

	public static byte[] Base64DecodeToByte(string base64EncodedData)
	{
		base64EncodedData =  base64EncodedData + new string('=', (4- base64EncodedData.Length % 4 ) %4);
		
		var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		return base64EncodedBytes;
	}

	/// <summary>
	/// ReferenceEquals bypasses Unity's overloaded ==, so a destroyed UnityEngine.Object is still
	/// reported as non-null; a value-type T always returns false.
	/// </summary>
	public static bool  isGameObjectNull<T> (T inGO)
	{
		if ( System.Object.ReferenceEquals(inGO, null) )
		    return true;
		    
		return false;
	}


	public static bool isJailBroken()
	{
		return false;
	}
}
}
