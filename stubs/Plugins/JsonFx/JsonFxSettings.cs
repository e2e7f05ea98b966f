// Stand-in for the JsonFx JSON library: the rules JsonFx reads and writes by, handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	/// <summary>
	/// The serializer settings shared by JsonReader and JsonWriter.
	/// </summary>
	internal static class JsonFxSettings
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new MemberResolver(),
			Converters = new List<JsonConverter> { new StringEnumConverter(), new UntypedConverter() },
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		/// <summary>
		/// Members by field name: public fields, public properties with a getter and a setter, and
		/// non-public ones marked JsonSerializable; JsonNonSerialized members are left out.
		/// </summary>
		private class MemberResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				foreach (FieldInfo field in objectType.GetFields(flags))
				{
					if (field.IsDefined(typeof(JsonNonSerializedAttribute), true))
					{
						continue;
					}
					if (field.IsPublic || field.IsDefined(typeof(JsonSerializableAttribute), true))
					{
						members.Add(field);
					}
				}
				foreach (PropertyInfo property in objectType.GetProperties(flags))
				{
					if (property.GetIndexParameters().Length > 0 || property.IsDefined(typeof(JsonNonSerializedAttribute), true))
					{
						continue;
					}
					MethodInfo getter = property.GetGetMethod(true);
					MethodInfo setter = property.GetSetMethod(true);
					if (getter == null || setter == null)
					{
						continue;
					}
					if ((getter.IsPublic && setter.IsPublic) || property.IsDefined(typeof(JsonSerializableAttribute), true))
					{
						members.Add(property);
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				// Only the JsonFx attributes count: the member keeps its own name and is always read and written.
				property.PropertyName = member.Name;
				property.Ignored = false;
				property.Required = Required.Default;
				property.Readable = true;
				property.Writable = !(member is FieldInfo field && field.IsInitOnly);
				// A null read into a plain value member leaves the member at its default.
				if (property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
				{
					property.NullValueHandling = NullValueHandling.Ignore;
				}
				return property;
			}
		}

		/// <summary>
		/// JSON read into an object-typed place becomes what JsonFx makes of it: an object a
		/// Dictionary&lt;string, object&gt;, an array an object[], a whole number an int (a long when too
		/// big), any other number a double.
		/// </summary>
		private class UntypedConverter : JsonConverter
		{
			public override bool CanWrite { get { return false; } }

			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return ReadValue(reader);
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			private static object ReadValue(Newtonsoft.Json.JsonReader reader)
			{
				while (reader.TokenType == JsonToken.Comment)
				{
					reader.Read();
				}
				switch (reader.TokenType)
				{
				case JsonToken.StartObject:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					while (reader.Read() && reader.TokenType != JsonToken.EndObject)
					{
						if (reader.TokenType == JsonToken.Comment)
						{
							continue;
						}
						string key = (string)reader.Value;
						reader.Read();
						dictionary[key] = ReadValue(reader);
					}
					return dictionary;
				case JsonToken.StartArray:
					List<object> list = new List<object>();
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
					{
						if (reader.TokenType == JsonToken.Comment)
						{
							continue;
						}
						list.Add(ReadValue(reader));
					}
					return list.ToArray();
				case JsonToken.Integer:
					if (reader.Value is long number && number >= int.MinValue && number <= int.MaxValue)
					{
						return (int)number;
					}
					if (reader.Value is System.Numerics.BigInteger big)
					{
						return (double)big;
					}
					return reader.Value;
				case JsonToken.Float:
					return Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				case JsonToken.Null:
				case JsonToken.Undefined:
					return null;
				default:
					return reader.Value;
				}
			}
		}
	}
}
