/*
 * Wraps Newtonsoft.Json behind an interface. Serializing passes straight through. A JsonException
 * while deserializing is logged as an error and returns default(T), which is null for reference
 * types.
 */
using Newtonsoft.Json;
using UnityEngine;

public interface IJsonWrapper
{
	string Serialize<T>(T inObject);

	T Deserialize<T>(string inJson);
}

public class JsonWrapper : IJsonWrapper
{
	public string Serialize<T>(T inObject)
	{
		return JsonConvert.SerializeObject(inObject);
	}

	public T Deserialize<T>(string inJson)
	{
		try
		{
			return JsonConvert.DeserializeObject<T>(inJson);
		}
		catch (JsonException e)
		{
			Debug.LogError("JsonWrapper: " + e.Message);
			return default(T);
		}
	}
}
