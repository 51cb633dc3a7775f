// Stands in for the ES2 save-file add-on: each value is kept as JSON in a file under Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// A path is a file name ("History.jo"), optionally with "?tag=name" so that several named values
/// share one file. A file holds one JSON object whose keys are the tags; a value saved without a
/// tag is kept under the empty key and replaces the whole file.
/// </summary>
public static class ES2 {

	static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
		ContractResolver = new FieldsOnlyResolver(),
		ObjectCreationHandling = ObjectCreationHandling.Replace,
		Converters = { new HashtableConverter() }
	});

	public static bool Exists(string identifier) {
		string file, tag;
		Parse(identifier, out file, out tag);
		if (!File.Exists(file))
			return false;
		if (tag == "")
			return true;
		return ReadFile(file)[tag] != null;
	}

	public static void Save<T>(T data, string identifier) {
		string file, tag;
		Parse(identifier, out file, out tag);
		JObject root = (tag != "" && File.Exists(file)) ? ReadFile(file) : new JObject();
		root[tag] = data == null ? JValue.CreateNull() : JToken.FromObject(data, serializer);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, root.ToString(Formatting.Indented));
	}

	public static T Load<T>(string identifier) {
		string file, tag;
		Parse(identifier, out file, out tag);
		if (!File.Exists(file))
			throw new FileNotFoundException("ES2: no file for " + identifier, file);
		JToken value = ReadFile(file)[tag];
		if (value == null)
			throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + identifier);
		return value.ToObject<T>(serializer);
	}

	/// <summary>
	/// Deletes the whole default folder (Application.persistentDataPath) and leaves it empty.
	/// </summary>
	public static void DeleteDefaultFolder() {
		string folder = Application.persistentDataPath;
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		Directory.CreateDirectory(folder);
	}

	static JObject ReadFile(string file) {
		string text = File.ReadAllText(file);
		return text.Trim() == "" ? new JObject() : JObject.Parse(text);
	}

	static void Parse(string identifier, out string file, out string tag) {
		tag = "";
		string name = identifier;
		int q = identifier.IndexOf('?');
		if (q >= 0) {
			name = identifier.Substring(0, q);
			foreach (string part in identifier.Substring(q + 1).Split('&')) {
				if (part.StartsWith("tag="))
					tag = part.Substring(4);
			}
		}
		file = Path.IsPathRooted(name) ? name : Path.Combine(Application.persistentDataPath, name);
	}

	/// <summary>
	/// Stores what the engine's serializer stores: public instance fields, not properties. A field
	/// holding an engine object (a Sprite, a GameObject...) is left out and so comes back as the
	/// constructor left it; so are the engine's own fields of a component.
	/// </summary>
	class FieldsOnlyResolver : DefaultContractResolver {

		protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
			List<MemberInfo> members = new List<MemberInfo>();
			foreach (FieldInfo f in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || IsEngineObject(f.FieldType))
					continue;
				if (typeof(UnityEngine.Object).IsAssignableFrom(f.DeclaringType) && f.DeclaringType.Assembly == typeof(UnityEngine.Object).Assembly)
					continue;
				members.Add(f);
			}
			return members;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			p.Readable = true;
			p.Writable = true;
			return p;
		}

		static bool IsEngineObject(Type t) {
			if (t.IsArray)
				t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				t = t.GetGenericArguments()[0];
			return typeof(UnityEngine.Object).IsAssignableFrom(t);
		}
	}

	/// <summary>
	/// Keeps each key and value of a Hashtable with its type, so that an int key comes back an int
	/// (and not a string or a long): [[keyType, key, valueType, value], ...].
	/// </summary>
	class HashtableConverter : JsonConverter {

		public override bool CanConvert(Type objectType) {
			return objectType == typeof(Hashtable);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			writer.WriteStartArray();
			foreach (DictionaryEntry e in (Hashtable)value) {
				writer.WriteStartArray();
				WriteTyped(writer, e.Key, serializer);
				WriteTyped(writer, e.Value, serializer);
				writer.WriteEndArray();
			}
			writer.WriteEndArray();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			if (reader.TokenType == JsonToken.Null)
				return null;
			Hashtable table = new Hashtable();
			foreach (JToken entry in JArray.Load(reader)) {
				object key = ReadTyped(entry[0], entry[1], serializer);
				table[key] = ReadTyped(entry[2], entry[3], serializer);
			}
			return table;
		}

		static void WriteTyped(JsonWriter writer, object value, JsonSerializer serializer) {
			writer.WriteValue(value == null ? null : value.GetType().FullName);
			serializer.Serialize(writer, value);
		}

		static object ReadTyped(JToken typeName, JToken value, JsonSerializer serializer) {
			if (typeName.Type == JTokenType.Null)
				return null;
			return value.ToObject(FindType((string)typeName), serializer);
		}

		static Type FindType(string fullName) {
			Type t = Type.GetType(fullName);
			if (t != null)
				return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				t = a.GetType(fullName);
				if (t != null)
					return t;
			}
			throw new JsonSerializationException("ES2: unknown type " + fullName);
		}
	}
}
