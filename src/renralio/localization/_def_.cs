/*
 * Declares the contracts for cultures: descriptive data about one culture, a lookup from a string
 * identifier to localized text, and a hook for objects that apply a culture to themselves.
 */
using System.Globalization;

namespace renralio.localization
{
	public interface i_culture_info
	{
		// =====================================================================================
		string name { get; }
		string code { get; }
		string text { get; }
		string image { get; }
		string parent_name { get; }
		CultureInfo culture { get; }
		/// <summary>
		/// Culture whose strings are consulted when this one lacks an identifier.
		/// </summary>
		i_culture_info parent { get; }
	}

	// =====================================================================================
	public interface i_culture
	{
		// =====================================================================================
		i_culture_info info { get; }
		string localize_uid( string id );
	}

	// =====================================================================================
	public interface i_localization
	{
		// =====================================================================================
		void localization( i_culture culture );
	}
}
