namespace RensaVoJSON
{
	public static class Json
	{
		public static object Deserialize(string inJson)
		{
			return MiniJSON.Json.Deserialize(inJson);
		}

		public static string Serialize(object inObject)
		{
			return MiniJSON.Json.Serialize(inObject);
		}
	}
}
