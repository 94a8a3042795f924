/*
 * Builds one culture from an XML stream. The root element's attributes fill the culture's
 * descriptive data, and its string child elements fill an identifier-to-text table. Lookups check
 * that table first and then walk the parent chain, so a culture only needs the strings that differ
 * from its parent's. The parent is looked up once, during loading, in the dictionary passed in, so
 * it must already be there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Windows;

namespace renralio.localization
{
	class c_culture : i_culture
	{
		// =====================================================================================
		public i_culture_info info
		{
			// -------------------------------------------------------------------------------------
			get
			{
				return _info;
			}
		}

		// =====================================================================================
		public string localize_uid( string id )
		{
			string res;

			// A missing identifier falls through to the parent, recursively, and yields null only
			// when no culture in the chain defines it.
			if (_localize.TryGetValue(id, out res)) return res;

			if (_info._parent != null)
				return _info._parent.localize_uid(id);

			return null;
		}

		// =====================================================================================
		protected c_culture_info _info = new c_culture_info();
		protected Dictionary<string, string> _localize = new Dictionary<string, string>();

		// =====================================================================================
		protected static string cv_xml_attribute_name = "name";
		protected static string cv_xml_attribute_code = "code";
		protected static string cv_xml_attribute_text = "text";
		protected static string cv_xml_attribute_image = "image";
		protected static string cv_xml_attribute_parent = "parent";

		// =====================================================================================
		protected readonly char[] cv_string_trim = { ' ', '\t', '\r', '\n' };

		// =====================================================================================
		public c_culture()
		{
		}

		// =====================================================================================
		public c_culture(
			System.IO.Stream stream
			, Dictionary<string, c_culture> list
			)
		{
			XmlDocument doc = new XmlDocument();
			// Clearing the resolver stops the loader from fetching external DTDs or entities that
			// the document references.
			doc.XmlResolver = null;

			doc.Load(stream);

			if (doc.HasChildNodes)
			{
				// Enumerating the document visits its top-level nodes; any element among them,
				// normally just the root, supplies the culture's attributes and strings.
				foreach (XmlNode node in doc)
				{
					XmlElement culture_element = node as XmlElement;

					if (culture_element != null)
					{
						_info._name = culture_element.GetAttribute(cv_xml_attribute_name);
						_info._code = culture_element.GetAttribute(cv_xml_attribute_code);
						_info._text = culture_element.GetAttribute(cv_xml_attribute_text);
						_info._image = culture_element.GetAttribute(cv_xml_attribute_image);
						_info._parent_name = culture_element.GetAttribute(cv_xml_attribute_parent);

						// An empty code leaves the CultureInfo unset; a code the platform does not
						// recognize makes GetCultureInfo throw.
						if (_info._code != null && _info._code.Length > 0)
							_info._culture = CultureInfo.GetCultureInfo(_info._code);

						if (_info._parent_name != null && _info._parent_name.Length > 0)
							list.TryGetValue(_info._parent_name, out _info._parent);

						// localize

						foreach (XmlNode child_node in culture_element.ChildNodes)
							load_node(child_node);
					}
				}
			}
		}

		// =====================================================================================
		protected void load_node(XmlNode node)
		{
			XmlElement string_element = node as XmlElement;

			if (string_element != null)
			{
				if (string_element.Name == "string")
				{
					string uid = string_element.GetAttribute("uid");
					// ToLower makes the format attribute case-insensitive; a missing attribute
					// reads as an empty string and is treated like trim.
					string format = string_element.GetAttribute("format").ToLower();

					if (format == null || format.Length == 0 || format == "trim")
					{
						// The first definition of a uid wins and later duplicates are ignored; for
						// example, inner text "  Hello\r\n" is stored as "Hello".
						if (!_localize.ContainsKey(uid))
							_localize.Add(uid, string_element.InnerText.Trim(cv_string_trim));
					}
					else if (format == "full")
					{
						// Full keeps the element's inner markup untrimmed, tags included; a string
						// with any other format value is dropped.
						if (!_localize.ContainsKey(uid))
							_localize.Add(uid, string_element.InnerXml);
					}
				}
			}
		}
		// =====================================================================================
	}
}
