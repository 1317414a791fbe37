// Small replacement of the SimpleJSON parser, written from the callers: JSONNode (indexers, AsInt,
// AsBool, AsFloat, Count, Parse, string conversions, == null for a missing key or a JSON null) and
// JSONClass (with Add, for a POST body). A missing key reads as a node whose string is null; a JSON
// null keeps the text "null".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		string value;	// text of a string, number, bool or JSON null; null for a missing key
		bool quoted;

		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } }
		public virtual int Count { get { return 0; } }
		protected virtual bool IsNull { get { return value == null || (!quoted && value == "null"); } }

		public int AsInt { get { return (int)AsDouble(); } }
		public float AsFloat { get { return (float)AsDouble(); } }
		/// <summary>
		/// A value other than "true" or "false", such as "1", reads false in this stub, unlike
		/// SimpleJSON, which gives true for any non-empty text that is not a bool.
		/// </summary>
		public bool AsBool { get { bool b; return bool.TryParse(value, out b) && b; } }

		double AsDouble()
		{
			double d;
			return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		}

		public static implicit operator JSONNode(string s) { return new JSONNode { value = s, quoted = true }; }
		public static implicit operator string(JSONNode d) { return d is null ? null : d.value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b is null)
				return a is null || a.IsNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return value == null ? "null" : quoted ? Quote(value) : value; }

		protected static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			return sb.Append('"').ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			Skip(aJSON, ref i);
			if (i < aJSON.Length)
				throw new FormatException("JSON: unexpected '" + aJSON[i] + "' at " + i);
			return node ?? new JSONNode();
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
		static char At(string s, int i) { if (i < s.Length) return s[i]; throw new FormatException("JSON: unexpected end"); }

		// An empty value (ServerAPI.ParseData strips "null" from replies) reads as a missing key.
		static JSONNode ParseValue(string s, ref int i)
		{
			Skip(s, ref i);
			if (i >= s.Length || s[i] == ',' || s[i] == '}' || s[i] == ']')
				return null;
			char c = s[i];
			if (c == '"')
				return new JSONNode { value = ReadString(s, ref i), quoted = true };
			if (c == '{' || c == '[')
			{
				JSONClass obj = c == '{' ? new JSONClass() : null;
				JSONArray arr = c == '[' ? new JSONArray() : null;
				char end = c == '{' ? '}' : ']';
				i++;
				while (true)
				{
					Skip(s, ref i);
					if (At(s, i) == end)
					{
						i++;
						return (JSONNode)obj ?? arr;
					}
					string key = null;
					if (obj is not null)
					{
						key = ReadString(s, ref i);
						Skip(s, ref i);
						if (At(s, i++) != ':')
							throw new FormatException("JSON: ':' expected at " + (i - 1));
					}
					JSONNode item = ParseValue(s, ref i);
					if (item is not null)
					{
						if (obj is not null) obj.items.Add(new KeyValuePair<string, JSONNode>(key, item));
						else arr.items.Add(item);
					}
					Skip(s, ref i);
					if (At(s, i) == ',') i++;
					else if (s[i] != end) throw new FormatException("JSON: unexpected '" + s[i] + "' at " + i);
				}
			}
			int start = i;
			while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
			string token = s.Substring(start, i - start);
			double d;
			if (token != "true" && token != "false" && token != "null" && !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new FormatException("JSON: bad value '" + token + "' at " + start);
			return new JSONNode { value = token };
		}

		static string ReadString(string s, ref int i)
		{
			if (At(s, i) != '"')
				throw new FormatException("JSON: '\"' expected at " + i);
			StringBuilder sb = new StringBuilder();
			for (i++; At(s, i) != '"'; i++)
			{
				if (s[i] != '\\') { sb.Append(s[i]); continue; }
				char e = At(s, ++i);
				switch (e)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			i++;
			return sb.ToString();
		}
	}

	public class JSONClass : JSONNode
	{
		internal List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey] { get { int k = items.FindLastIndex(p => p.Key == aKey); return k < 0 ? new JSONNode() : items[k].Value; } }
		public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : new JSONNode(); } }
		public override int Count { get { return items.Count; } }
		public void Add(string aKey, JSONNode aItem) { items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem)); }
		protected override bool IsNull { get { return false; } }
		public override string ToString() { return "{" + string.Join(",", items.Select(p => Quote(p.Key) + ":" + p.Value.ToString())) + "}"; }
	}

	internal class JSONArray : JSONNode
	{
		internal List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONNode(); } }
		public override int Count { get { return items.Count; } }
		protected override bool IsNull { get { return false; } }
		public override string ToString() { return "[" + string.Join(",", items) + "]"; }
	}
}
