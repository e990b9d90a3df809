// Stand-in for the SimpleJSON library (JSONNode, JSON.Parse): a read-only view over a document
// parsed by System.Text.Json. A missing key or index gives an empty node (Value "", AsInt 0, ...),
// and numbers sent as strings ("12") read as numbers.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace SimpleJSON
{
	public class JSONNode
	{
		static readonly JSONNode s_Missing = new JSONNode(default(JsonElement));

		JsonElement m_Element;

		internal JSONNode(JsonElement element)
		{
			m_Element = element;
		}

		JsonValueKind Kind { get { return m_Element.ValueKind; } }

		#region Children
		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				return Kind == JsonValueKind.Object && m_Element.TryGetProperty(key, out child) ? new JSONNode(child) : s_Missing;
			}
		}

		/// <summary>
		/// The index-th element of an array, or the index-th value of an object.
		/// </summary>
		public JSONNode this[int index]
		{
			get
			{
				if (index < 0 || index >= Count) return s_Missing;
				if (Kind == JsonValueKind.Array) return new JSONNode(m_Element[index]);
				return new JSONNode(m_Element.EnumerateObject().ElementAt(index).Value);
			}
		}

		public int Count
		{
			get
			{
				if (Kind == JsonValueKind.Array) return m_Element.GetArrayLength();
				if (Kind == JsonValueKind.Object) return m_Element.EnumerateObject().Count();
				return 0;
			}
		}
		#endregion

		#region Values
		/// <summary>
		/// A string's text, a number's or true/false's literal; "" for anything else.
		/// </summary>
		public string Value
		{
			get
			{
				switch (Kind)
				{
				case JsonValueKind.String: return m_Element.GetString();
				case JsonValueKind.Number:
				case JsonValueKind.True:
				case JsonValueKind.False: return m_Element.GetRawText();
				default: return "";
				}
			}
		}

		double Number
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0d;
			}
		}

		public int AsInt { get { return (int)Number; } }
		public uint AsUInt { get { return (uint)Number; } }
		public byte asByte { get { return (byte)Number; } }
		public float AsFloat { get { return (float)Number; } }

		/// <summary>
		/// true/false, or a number other than 0.
		/// </summary>
		public bool AsBool
		{
			get
			{
				bool b;
				return bool.TryParse(Value, out b) ? b : Number != 0d;
			}
		}

		/// <summary>
		/// The value read as a date and time ("yyyy-MM-dd HH:mm:ss"); DateTime.MinValue if it is none.
		/// </summary>
		public DateTime AsDate
		{
			get
			{
				DateTime d;
				return DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
			}
		}
		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}
		#endregion

		/// <summary>
		/// The node as JSON text; "" for a missing node.
		/// </summary>
		public override string ToString()
		{
			return Kind == JsonValueKind.Undefined ? "" : m_Element.GetRawText();
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				return new JSONNode(doc.RootElement.Clone());
			}
		}

		public static JSONNode Parse(TextAsset asset)
		{
			return Parse(asset.text);
		}
	}
}
