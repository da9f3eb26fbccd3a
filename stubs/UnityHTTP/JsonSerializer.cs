// Stand-in for UnityHTTP's JsonSerializer, over Newtonsoft.Json: Hashtable and ArrayList decode with integers as long.
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HTTP
{
	public static class JsonSerializer
	{
		public static string Encode(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static T Decode<T>(string json)
		{
			if (typeof(T) == typeof(Hashtable) || typeof(T) == typeof(ArrayList) || typeof(T) == typeof(object)) {
				try {
					return (T)ToPlain(JToken.Parse(json));
				}
				catch (JsonException) {
					return default(T);
				}
			}
			return JsonConvert.DeserializeObject<T>(json);
		}

		private static object ToPlain(JToken token)
		{
			switch (token.Type) {
				case JTokenType.Object:
					Hashtable table = new Hashtable();
					foreach (JProperty property in ((JObject)token).Properties()) {
						table[property.Name] = ToPlain(property.Value);
					}
					return table;
				case JTokenType.Array:
					ArrayList list = new ArrayList();
					foreach (JToken item in (JArray)token) {
						list.Add(ToPlain(item));
					}
					return list;
				case JTokenType.Integer:
					return token.Value<long>();
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
