using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Remy;
using UnityEngine;

/// <summary>
/// Helpers used all over the game: files under the persistent data path, text encodings, time texts, logging and device checks.
/// </summary>
public static class RYUtilities
{
	#region VARIABLES

	private const string kGameSettingsFile = "game_settings";
	private const string kAdvertisementIdKey = "android_advertisement_id";
	private const int kLowEndMemoryMB = 2048;
	private const float kHighDisplayAspectRatio = 2.0f;
	private const int kSmallResolutionWidth = 720;

	private static bool mPausedFromOS ;
	private static int mAndroidSDKLevel = -1 ;

	private static readonly MethodInfo mMemberwiseClone = typeof( object ).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic );

	#endregion

	#region PROPERTIES

	/// <summary>
	/// True while the game is in the background because it opened something of the OS (store, Facebook).
	/// </summary>
	public static bool PAUSED_FROM_OS
	{
		get{ return mPausedFromOS ;}
		set{ mPausedFromOS = value ;}
	}

	public static bool IS_LOW_END => SystemInfo.systemMemorySize <= kLowEndMemoryMB ;

	public static DeviceResolution DEVICE_RESOLUTION => Math.Min( Screen.width, Screen.height ) <= kSmallResolutionWidth ? DeviceResolution.eSmallResolution : default( DeviceResolution );

	#endregion

	#region LOGGING

	public static void LogText( object inMessage )
	{
		Debug.Log( inMessage );
	}

	public static void LogWarning( object inMessage )
	{
		Debug.LogWarning( inMessage );
	}

	public static void LogError( object inMessage )
	{
		Debug.LogError( inMessage );
	}

	#endregion

	#region FILES

	/// <summary>
	/// Writes the bytes to inPath/inFileName; with inWriteSafely the old file is replaced only once the new one is complete.
	/// </summary>
	public static void SaveToFile( string inFileName, byte[] inBytes, string inPath, bool inWriteSafely )
	{
		string folder = string.IsNullOrEmpty( inPath ) ? Application.persistentDataPath : inPath ;
		Directory.CreateDirectory( folder );
		string filePath = Path.Combine( folder, inFileName );
		byte[] bytes = inBytes ?? new byte[0];
		if( inWriteSafely )
		{
			string tempPath = filePath + ".tmp";
			File.WriteAllBytes( tempPath, bytes );
			File.Move( tempPath, filePath, true );
		}
		else
		{
			File.WriteAllBytes( filePath, bytes );
		}
	}

	/// <summary>
	/// The text of a file under the persistent data path, or null when there is none.
	/// </summary>
	public static string LoadFromFile( string inFileName )
	{
		string filePath = Path.Combine( Application.persistentDataPath, inFileName );
		if( !File.Exists( filePath ))
		{
			return( null );
		}
		try
		{
			return( Encoding.UTF8.GetString( File.ReadAllBytes( filePath )));
		}
		catch( IOException e )
		{
			LogError( "RYUtilities : LoadFromFile : " + inFileName + " : " + e.Message );
			return( null );
		}
	}

	public static void Delete( string inFileName )
	{
		string filePath = Path.Combine( Application.persistentDataPath, inFileName );
		if( File.Exists( filePath ))
		{
			File.Delete( filePath );
		}
	}

	/// <summary>
	/// Removes every file and folder saved under the persistent data path.
	/// </summary>
	public static void DeletePersistentPath()
	{
		DirectoryInfo folder = new DirectoryInfo( Application.persistentDataPath );
		if( !folder.Exists )
		{
			return ;
		}
		foreach( FileInfo file in folder.GetFiles())
		{
			file.Delete();
		}
		foreach( DirectoryInfo subFolder in folder.GetDirectories())
		{
			subFolder.Delete( true );
		}
	}

	/// <summary>
	/// Applies the preferences kept in the game settings file to PlayerPrefs keys that are not set yet.
	/// </summary>
	public static void SetUpPreferenceFromFile()
	{
		Dictionary< string, object > settings = MiniJSON.Json.Deserialize( LoadFromFile( kGameSettingsFile )) as Dictionary< string, object >;
		if( settings == null )
		{
			return ;
		}
		foreach( KeyValuePair< string, object > setting in settings )
		{
			if( PlayerPrefs.HasKey( setting.Key ) || setting.Value == null )
			{
				continue ;
			}
			if( setting.Value is long || setting.Value is int || setting.Value is bool )
			{
				PlayerPrefs.SetInt( setting.Key, Convert.ToInt32( setting.Value ));
			}
			else if( setting.Value is double || setting.Value is float )
			{
				PlayerPrefs.SetFloat( setting.Key, Convert.ToSingle( setting.Value ));
			}
			else
			{
				PlayerPrefs.SetString( setting.Key, setting.Value.ToString());
			}
		}
		PlayerPrefs.Save();
	}

	#endregion

	#region ENCODING

	public static byte[] GetUTF8EncodedBytes( string inText )
	{
		return( inText == null ? null : Encoding.UTF8.GetBytes( inText ));
	}

	public static string GetUTF8EncodedString( byte[] inBytes )
	{
		return( inBytes == null ? null : Encoding.UTF8.GetString( inBytes ));
	}

	/// <summary>
	/// Decodes base64 text into the UTF-8 text it holds.
	/// </summary>
	public static string ConvertFromBase64( string inBase64 )
	{
		if( string.IsNullOrEmpty( inBase64 ))
		{
			return( inBase64 );
		}
		return( Encoding.UTF8.GetString( Convert.FromBase64String( inBase64 )));
	}

	#endregion

	#region OBJECTS

	/// <summary>
	/// Copies an object with everything it refers to, so that changing the copy leaves the original as it was.
	/// Engine objects are shared, not copied.
	/// </summary>
	public static T DeepCopy< T >( T inObject )
	{
		return( ( T )CopyObject( inObject, new Dictionary< object, object >( ReferenceEqualityComparer.Instance )));
	}

	private static object CopyObject( object inSource, Dictionary< object, object > inCopies )
	{
		if( inSource == null )
		{
			return( null );
		}
		Type type = inSource.GetType();
		if( type.IsPrimitive || type.IsEnum || type.IsPointer || inSource is string || inSource is decimal || inSource is Type
			|| inSource is Delegate || inSource is UnityEngine.Object || inSource is MemberInfo )
		{
			return( inSource );
		}
		object done ;
		if( inCopies.TryGetValue( inSource, out done ))
		{
			return( done );
		}
		if( inSource is Array sourceArray )
		{
			Array arrayCopy = ( Array )sourceArray.Clone();
			inCopies[ inSource ] = arrayCopy ;
			if( arrayCopy.Rank == 1 && !type.GetElementType().IsPrimitive )
			{
				for( int i = 0; i < arrayCopy.Length; i++ )
				{
					arrayCopy.SetValue( CopyObject( sourceArray.GetValue( i ), inCopies ), i );
				}
			}
			return( arrayCopy );
		}

		object copy = mMemberwiseClone.Invoke( inSource, null );
		inCopies[ inSource ] = copy ;
		for( Type level = type; level != null; level = level.BaseType )
		{
			foreach( FieldInfo field in level.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ))
			{
				if( field.FieldType.IsPrimitive || field.FieldType.IsEnum || field.FieldType.IsPointer )
				{
					continue ;
				}
				field.SetValue( copy, CopyObject( field.GetValue( inSource ), inCopies ));
			}
		}
		return( copy );
	}

	/// <summary>
	/// True when the object is missing, or is an engine object that has been destroyed.
	/// </summary>
	public static bool isGameObjectNull( object inObject )
	{
		UnityEngine.Object engineObject = inObject as UnityEngine.Object ;
		if( !ReferenceEquals( engineObject, null ))
		{
			return( engineObject == null );
		}
		return( inObject == null );
	}

	#endregion

	#region TIME DISPLAY

	/// <summary>
	/// Hours, minutes and seconds left: "HH:MM:SS".
	/// </summary>
	public static string timeDisplay( TimeSpan inTime )
	{
		if( inTime.Ticks < 0 )
		{
			inTime = TimeSpan.Zero ;
		}
		return( string.Format( "{0:00}:{1:00}:{2:00}", ( int )inTime.TotalHours, inTime.Minutes, inTime.Seconds ));
	}

	/// <summary>
	/// The largest units of the time left: "2d 5h", "5h 20m", "20m 10s".
	/// </summary>
	public static string timeDisplayWithDHMS( TimeSpan inTime, bool showSecondsDigit = false, bool showhour = false )
	{
		if( inTime.Ticks < 0 )
		{
			inTime = TimeSpan.Zero ;
		}
		if( inTime.Days > 0 )
		{
			return( showhour ? string.Format( "{0}d {1}h {2}m", inTime.Days, inTime.Hours, inTime.Minutes ) : string.Format( "{0}d {1}h", inTime.Days, inTime.Hours ));
		}
		if( inTime.Hours > 0 || showhour )
		{
			return( showSecondsDigit ? string.Format( "{0}h {1}m {2}s", inTime.Hours, inTime.Minutes, inTime.Seconds ) : string.Format( "{0}h {1}m", inTime.Hours, inTime.Minutes ));
		}
		return( showSecondsDigit ? string.Format( "{0}m {1}s", inTime.Minutes, inTime.Seconds ) : string.Format( "{0}m", inTime.Minutes ));
	}

	public static string timeDisplaySubscriptionWithDHM( TimeSpan inTime )
	{
		if( inTime.Ticks < 0 )
		{
			inTime = TimeSpan.Zero ;
		}
		return( string.Format( "{0}d {1}h {2}m", inTime.Days, inTime.Hours, inTime.Minutes ));
	}

	/// <summary>
	/// How long a timed gift lasts, from its length in minutes: "24h", "1h 30m", "45m".
	/// </summary>
	public static string GetTotalTimerForTimedGift( int inMinutes )
	{
		TimeSpan duration = TimeSpan.FromMinutes( Math.Max( 0, inMinutes ));
		int hours = ( int )duration.TotalHours ;
		if( hours > 0 )
		{
			return( duration.Minutes > 0 ? string.Format( "{0}h {1}m", hours, duration.Minutes ) : string.Format( "{0}h", hours ));
		}
		return( string.Format( "{0}m", duration.Minutes ));
	}

	#endregion

	#region DEVICE

	public static bool IsDeviceIPhoneX()
	{
		return( false );
	}

	/// <summary>
	/// A tall Android screen (18:9 or taller) that needs the notch offsets.
	/// </summary>
	public static bool IsHighDisplayAndroidDevice()
	{
		int shortSide = Math.Min( Screen.width, Screen.height );
		int longSide = Math.Max( Screen.width, Screen.height );
		return( shortSide > 0 && ( float )longSide / shortSide >= kHighDisplayAspectRatio );
	}

	/// <summary>
	/// The Android API level of the device, read from the operating system text.
	/// </summary>
	public static int GetAndroidSDKLevel()
	{
		if( mAndroidSDKLevel < 0 )
		{
			Match match = Regex.Match( SystemInfo.operatingSystem ?? string.Empty, @"API-(\d+)" );
			mAndroidSDKLevel = match.Success ? Convert.ToInt32( match.Groups[ 1 ].Value ) : 0 ;
		}
		return( mAndroidSDKLevel );
	}

	public static void SetGraphicSettings()
	{
		Application.targetFrameRate = IS_LOW_END ? 30 : 60 ;
		Screen.sleepTimeout = SleepTimeout.NeverSleep ;
	}

	public static string GetDeviceIdentifier()
	{
		return( SystemInfo.deviceUniqueIdentifier );
	}

	/// <summary>
	/// The advertising id of this install; made once and kept.
	/// </summary>
	public static string GetAdvertisementID()
	{
		string advertisementId = PlayerPrefs.GetString( kAdvertisementIdKey, string.Empty );
		if( string.IsNullOrEmpty( advertisementId ))
		{
			advertisementId = Guid.NewGuid().ToString();
			PlayerPrefs.SetString( kAdvertisementIdKey, advertisementId );
		}
		return( advertisementId );
	}

	public static SystemLanguage GetUserLanguage()
	{
		return( Application.systemLanguage );
	}

	/// <summary>
	/// The short language code the server and the localisation files use.
	/// </summary>
	public static string getFileNameForLanguage( SystemLanguage inLanguage )
	{
		switch( inLanguage )
		{
			case SystemLanguage.French:		return( "fr" );
			case SystemLanguage.German:		return( "de" );
			case SystemLanguage.Italian:	return( "it" );
			case SystemLanguage.Japanese:	return( "ja" );
			case SystemLanguage.Portuguese:	return( "pt" );
			case SystemLanguage.Russian:	return( "ru" );
			case SystemLanguage.Spanish:	return( "es" );
			default:						return( "en" );
		}
	}

	#endregion

	#region FACEBOOK

	/// <summary>
	/// A share is rewarded only for a player logged in to Facebook.
	/// </summary>
	public static bool CanFBReward()
	{
		return( RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN );
	}

	public static bool CanUseFBFeedShare()
	{
		return( true );
	}

	public static bool CanUseFBOpenGraphStory()
	{
		return( !CanUseFBFeedShare());
	}

	#endregion
}
