// Stand-in for Parse's Unity SDK and the game's Parse backend, written from this game's calls: the
// backend's rows are kept in a JSON file, {"ClassName": [row, ...], ...}, named by the PARSE_DATA
// setting (default: parse-data.json beside the program). Queries find the rows of a registered
// subclass, SaveAsync writes a row back to the file, and analytics prints what it would send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse {
	[AttributeUsage(AttributeTargets.Class)]
	public class ParseClassNameAttribute : Attribute {
		public readonly string className;

		public ParseClassNameAttribute(string className) {
			this.className = className;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class ParseFieldNameAttribute : Attribute {
		public readonly string fieldName;

		public ParseFieldNameAttribute(string fieldName) {
			this.fieldName = fieldName;
		}
	}

	public class ParseObject {
		internal static readonly HashSet<Type> subclasses = new HashSet<Type>();
		internal JsonObject row = new JsonObject();

		public static void RegisterSubclass<T>() where T : ParseObject, new() {
			subclasses.Add(typeof(T));
		}

		internal string className {
			get { return GetType().GetCustomAttribute<ParseClassNameAttribute>().className; }
		}

		// A field the row lacks reads as the type's default.
		protected T GetProperty<T>(string key) {
			JsonNode value;
			return row.TryGetPropertyValue(key, out value) && value != null ? value.Deserialize<T>() : default(T);
		}

		protected void SetProperty<T>(T value, string key) {
			row[key] = JsonSerializer.SerializeToNode(value);
		}

		public void Increment(string key) {
			SetProperty(GetProperty<long>(key) + 1, key);
		}

		public Task SaveAsync() {
			ParseInitializeBehaviour.Save(this);
			return Task.CompletedTask;
		}
	}

	public class ParseQuery<T> where T : ParseObject, new() {
		public Task<T> FirstAsync() {
			return Task.Run(() => Find().First());
		}

		public Task<IEnumerable<T>> FindAsync() {
			return Task.Run(() => Find());
		}

		static IEnumerable<T> Find() {
			if (!ParseObject.subclasses.Contains(typeof(T)))
				throw new InvalidOperationException(typeof(T) + " is not a registered ParseObject subclass");
			string className = new T().className;
			List<T> found = ParseInitializeBehaviour.Rows(className).Select(row => new T { row = row }).ToList();
			Console.WriteLine("Parse: " + found.Count + " " + className + " rows found");
			return found;
		}
	}

	public static class ParseAnalytics {
		public static Task TrackAppOpenedAsync() {
			Console.WriteLine("ParseAnalytics: app opened");
			return Task.CompletedTask;
		}

		public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions) {
			Console.WriteLine("ParseAnalytics: event " + name + " " + string.Join(",", dimensions.Select(kv => kv.Key + "=" + kv.Value)));
			return Task.CompletedTask;
		}
	}

	/// <summary>
	/// Loads the backend's rows when it wakes; fetched rows are saved back in place.
	/// </summary>
	public class ParseInitializeBehaviour : MonoBehaviour {
		static string path;
		static JsonObject data = new JsonObject();

		public virtual void Awake() {
			path = Environment.GetEnvironmentVariable("PARSE_DATA") ?? Path.Combine(AppContext.BaseDirectory, "parse-data.json");
			data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
		}

		internal static List<JsonObject> Rows(string className) {
			lock (data) {
				JsonNode rows;
				return data.TryGetPropertyValue(className, out rows) ? rows.AsArray().Select(row => row.AsObject()).ToList() : new List<JsonObject>();
			}
		}

		internal static void Save(ParseObject o) {
			lock (data) {
				File.WriteAllText(path, data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
				Console.WriteLine("Parse: saved " + o.className + " " + o.row.ToJsonString());
			}
		}
	}
}
