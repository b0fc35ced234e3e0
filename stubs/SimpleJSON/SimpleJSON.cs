// Stand-in for the SimpleJSON library (the maker's fork, with JSONClass.getKeyAt): parsing by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(null, null); } }

		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(null, null); }
			set { }
		}

		public virtual string Value { get { return ""; } }

		public virtual int Count { get { return 0; } }

		internal virtual void Set(JSONData aData) { }

		internal virtual void Write(StringBuilder aSB) { aSB.Append("null"); }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public int AsInt
		{
			get
			{
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsDouble;
			}
			set { Set(new JSONData(value.ToString(CultureInfo.InvariantCulture), false)); }
		}

		public long AsLong
		{
			get
			{
				long v;
				return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (long)AsDouble;
			}
			set { Set(new JSONData(value.ToString(CultureInfo.InvariantCulture), false)); }
		}

		public double AsDouble
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
			set { Set(new JSONData(value.ToString("R", CultureInfo.InvariantCulture), false)); }
		}

		public float AsFloat
		{
			get { return (float)AsDouble; }
			set { Set(new JSONData(value.ToString("R", CultureInfo.InvariantCulture), false)); }
		}

		public bool AsBool
		{
			get
			{
				bool v;
				// Text that is neither true nor false counts as true only when its number is
				// non-zero, so "0" and "abc" give false; SimpleJSON's AsBool gives true for any
				// non-empty text.
				return bool.TryParse(Value, out v) ? v : AsDouble != 0;
			}
			set { Set(new JSONData(value ? "true" : "false", false)); }
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s, s != null);
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		// a missing key (lazy creator) and JSON null equal null, as in SimpleJSON
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null)
				return a is null || a is JSONLazyCreator || (a is JSONData d && d.m_Data == null);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
				return From(doc.RootElement);
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
						c[p.Name] = From(p.Value);
					return c;
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement i in e.EnumerateArray())
						a.m_List.Add(From(i));
					return a;
				case JsonValueKind.String:
					return new JSONData(e.GetString(), true);
				case JsonValueKind.Null:
					return new JSONData(null, false);
				default:
					return new JSONData(e.GetRawText(), false);
			}
		}

		internal static void Quote(StringBuilder aSB, string s)
		{
			aSB.Append(JsonSerializer.Serialize(s));
		}
	}

	public class JSONClass : JSONNode
	{
		OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();

		public JSONClass()
		{
		}

		/// <summary>
		/// An index outside the object throws ArgumentOutOfRangeException from GetAt here, where
		/// SimpleJSON's JSONClass returns null.
		/// </summary>
		public override JSONNode this[int aIndex] { get { return m_Dict.GetAt(aIndex).Value; } }

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				return m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey);
			}
			set { m_Dict[aKey] = value ?? new JSONData(null, false); }
		}

		public override int Count { get { return m_Dict.Count; } }

		public string getKeyAt(int index)
		{
			return m_Dict.GetAt(index).Key;
		}

		internal override void Write(StringBuilder aSB)
		{
			aSB.Append('{');
			foreach (KeyValuePair<string, JSONNode> p in m_Dict)
			{
				if (aSB[aSB.Length - 1] != '{')
					aSB.Append(',');
				Quote(aSB, p.Key);
				aSB.Append(':');
				p.Value.Write(aSB);
			}
			aSB.Append('}');
		}
	}

	internal class JSONArray : JSONNode
	{
		internal List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			// An index past the end gives a lazy creator with no parent, so a value assigned
			// through it is lost; SimpleJSON's JSONArray passes itself to the creator, which then
			// appends the value to the array.
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONLazyCreator(null, null); }
		}

		public override int Count { get { return m_List.Count; } }

		internal override void Write(StringBuilder aSB)
		{
			aSB.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
					aSB.Append(',');
				m_List[i].Write(aSB);
			}
			aSB.Append(']');
		}
	}

	// a string (quoted), a number or bool (raw JSON text), or JSON null (m_Data == null)
	internal class JSONData : JSONNode
	{
		internal string m_Data;
		bool m_Str;

		public JSONData(string aData, bool aStr)
		{
			m_Data = aData;
			m_Str = aStr;
		}

		public override string Value { get { return m_Data ?? ""; } }

		internal override void Set(JSONData aData)
		{
			m_Data = aData.m_Data;
			m_Str = aData.m_Str;
		}

		internal override void Write(StringBuilder aSB)
		{
			if (m_Str)
				Quote(aSB, m_Data);
			else
				aSB.Append(m_Data ?? "null");
		}
	}

	// what a missing key gives: equals null, and puts itself into its parent when assigned
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Node;
		string m_Key;
		JSONClass m_Made;

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		public override JSONNode this[string aKey]
		{
			get { return m_Made != null ? m_Made[aKey] : new JSONLazyCreator(this, aKey); }
			set
			{
				if (m_Made == null)
				{
					m_Made = new JSONClass();
					if (m_Node is not null)
						m_Node[m_Key] = m_Made;
				}
				m_Made[aKey] = value;
			}
		}

		internal override void Set(JSONData aData)
		{
			if (m_Node is not null)
				m_Node[m_Key] = aData;
		}
	}
}
