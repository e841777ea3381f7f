// Stand-in for the Unity engine's JsonUtility (not the real engine): System.Text.Json over public fields only, as the engine's serializer does.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions mv_options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
		};

		/// <summary>
		/// Public fields marked [NonSerialized] are kept, and private [SerializeField] fields are
		/// left out, unlike Unity's serializer.
		/// </summary>
		static void FieldsOnly(JsonTypeInfo typeInfo)
		{
			if (typeInfo.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
			{
				if (!(typeInfo.Properties[i].AttributeProvider is FieldInfo))
				{
					typeInfo.Properties.RemoveAt(i);
				}
			}
		}

		public static string ToJson(object obj)
		{
			if (obj == null)
			{
				return "";
			}
			return JsonSerializer.Serialize(obj, obj.GetType(), mv_options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, mv_options);
		}
	}
}
