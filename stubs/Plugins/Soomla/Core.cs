// Stand-in for Soomla core: the debug log and the small JSON object the profile prints.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message)
		{
			Debug.Log(tag + " " + message);
		}
	}

	public class JSONObject
	{
		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		internal void AddField(string name, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(name, value));
		}

		public string print(bool pretty)
		{
			List<string> parts = _fields.ConvertAll(f => "\"" + f.Key + "\":\"" + f.Value + "\"");
			return pretty ? "{\n\t" + string.Join(",\n\t", parts) + "\n}" : "{" + string.Join(",", parts) + "}";
		}
	}
}
