/*
 * Manages a set of loaded cultures and tracks which one is current. Cultures are added from XML
 * streams, indexed by name and by culture code, and filtered by an optional list of allowed names.
 * A manifest constructor reads a list of culture files and adds each one in order. The first
 * culture added becomes both the current culture and the fallback until something changes them.
 * Because a culture finds its parent only among cultures added before it, parents must be listed
 * first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Windows;
using System.Reflection;

namespace renralio.localization
{
	// =====================================================================================
	public class c_localization
	{
		// =====================================================================================
		public i_culture current
		{
			// -------------------------------------------------------------------------------------
			get
			{
				return _current;
			}
		}

		// -------------------------------------------------------------------------------------
		public i_culture[] languages
		{
			// -------------------------------------------------------------------------------------
			get
			{
				// Only cultures with a non-empty code appear here, one per distinct code.
				return _languages.Values.ToArray();
			}
		}

		// =====================================================================================
		public i_culture_info change_current_by_name( string name )
		{
			_current = null;

			if (_cultures.TryGetValue(name, out _current))
				return _current.info;

			return null;
		}

		// =====================================================================================
		public i_culture_info change_current_by_code( string code )
		{
			_current = null;

			// Tries the exact code, then its leading segment, then the fallback; for example
			// "en-US" matches an "en-US" entry, or else "en" after splitting on dashes, spaces,
			// dots, commas or semicolons.
			if (_languages.TryGetValue(code, out _current))
				return _current.info;
			else
			{
				string[] parts = code.Split(cv_code_splitters
					, StringSplitOptions.RemoveEmptyEntries);

				if (parts.Length > 0 && _languages.TryGetValue(parts[0], out _current))
					return _current.info;
				else if (_unknown != null)
				{
					_current = _unknown;
					return _current.info;
				}
			}
			return null;
		}

		// =====================================================================================
		public string localize_uid( string id )
		{
			return _current.localize_uid(id);
		}

		// =====================================================================================
		protected bool add( System.IO.Stream stream, string[] confirmation )
		{
			c_culture culture;
			// The stream is disposed once the culture is parsed, whether or not the culture is
			// accepted.
			using (stream)
				culture = new c_culture(stream, _cultures);
			string name = culture.info.name;

			// A culture is rejected if its name is already taken or, when a confirmation list is
			// given, if its name is not in that list.
			if (!_cultures.ContainsKey(name)
				&& (confirmation == null || confirmation.Contains(name))
				)
			{
				_cultures.Add(name, culture);

				if (culture.info.code != null && culture.info.code.Length > 0)
					_languages.TryAdd(culture.info.code, culture);

				// cv_none is a shared empty placeholder; comparing against it shows that no real
				// culture has been assigned yet.
				if (_unknown == cv_none)
					_unknown = culture;

				if (_current == cv_none)
					_current = culture;

				return true;
			}
			else
				return false;

		}
		public bool add_file( string file, string[] confirmation )
		{
			// The relative URI is resolved against the application's site of origin.
			return add(Application.GetRemoteStream(new Uri(file, UriKind.Relative)).Stream
				, confirmation
				);
		}

		public bool add_resource( string source, Assembly assembly, string[] confirmation )
		{
			if (assembly == null)
				return add(Application.GetResourceStream(new Uri(source, UriKind.Relative)).Stream
					, confirmation
					);
			else
			{
				// Manifest resource names use dots, so "lang/en.xml" in assembly "App" becomes
				// "App.lang.en.xml".
				string name = string.Format("{0}.{1}", assembly.GetName().Name, source);
				name = name.Replace('\\', '.');
				name = name.Replace('/', '.');

				return add(assembly.GetManifestResourceStream(name)
					, confirmation
					);
			}
		}

		// =====================================================================================
		private Dictionary<string, c_culture> _cultures = new Dictionary<string, c_culture>();
		private Dictionary<string, c_culture> _languages = new Dictionary<string, c_culture>();
		
		private c_culture _current = cv_none;
		private c_culture _unknown = cv_none;

		private string _unknown_name = null;

		// =====================================================================================
		protected static char[] cv_code_splitters = { '-', ' ', '.', ',', ';' };

		// =====================================================================================
		protected static string cv_xml_element_name = "localization";
		protected static string cv_xml_attribute_default = "default";
		protected static string cv_xml_element_file_list = "filelist";
		protected static string cv_xml_element_file = "file";
		protected static string cv_xml_attribute_path = "path";

		// =====================================================================================
		private static c_culture cv_none = new c_culture();

		// =====================================================================================
		public c_localization()
		{
		}

		// =====================================================================================
		public c_localization(
			 System.IO.Stream stream
			, Assembly assembly
			, string[] confirmation
			)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			doc.Load(stream);

			if (doc.HasChildNodes)
			{
				foreach (XmlNode node in doc)
				{
					XmlElement file_list_element = node as XmlElement;

					if (file_list_element != null && file_list_element.Name == cv_xml_element_name )
					{
						// The default attribute names the fallback culture; it is applied only
						// after all files are loaded, because it must match the name of a loaded
						// culture.
						_unknown_name = file_list_element.GetAttribute(cv_xml_attribute_default);

						foreach (XmlNode child_node in file_list_element)
						{
							file_list_element = child_node as XmlElement;

							if (file_list_element != null && file_list_element.Name == cv_xml_element_file_list)
							{
								foreach (XmlNode culture_node in file_list_element)
								{
									XmlElement culture_file_element = culture_node as XmlElement;

									if (culture_file_element != null
										&& culture_file_element.Name == cv_xml_element_file
										)
									{
										// A file that fails to load is skipped, so the remaining
										// files still load.
										try
										{
											add_resource(culture_file_element.GetAttribute(cv_xml_attribute_path), assembly, confirmation);
										}
										catch (Exception )
										{
										}
									}
								}
							}
						}
						// If the default names no loaded culture, the fallback stays the first
						// culture added.
						if (_unknown_name != null && _unknown_name.Length > 0 && _cultures.TryGetValue(_unknown_name, out c_culture found))
							_unknown = found;

						// Only the first localization element in the document is processed.
						break;
					}
				}
			}
		}
	}
	// =====================================================================================
}
