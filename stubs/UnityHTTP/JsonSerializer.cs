// Stand-in for UnityHTTP's JsonSerializer, over Newtonsoft.Json: Hashtable and ArrayList decode with integers as long.
using System.Collections;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace HTTP
{
	/// <summary>
	/// Encode writes only members that can be set back. Decode to Hashtable, ArrayList or object
	/// turns the parsed tokens into plain collections, and a JsonException from Newtonsoft gives
	/// default(T) instead of escaping.
	/// </summary>
	public static class JsonSerializer
	{
		// Public fields and the properties that can be set back, so that what is encoded decodes again.
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new WritableResolver() };

		private class WritableResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.ShouldSerialize = _ => property.Writable;
				return property;
			}
		}

		public static string Encode(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}

		public static T Decode<T>(string json)
		{
			try {
				if (typeof(T) == typeof(Hashtable) || typeof(T) == typeof(ArrayList) || typeof(T) == typeof(object)) {
					return (T)ToPlain(JToken.Parse(json));
				}
				return JsonConvert.DeserializeObject<T>(json);
			}
			catch (JsonException) {
				return default(T);
			}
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
