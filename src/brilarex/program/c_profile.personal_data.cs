/*
 * Exposes personal details, a derived age and a short display line. It also converts the recipient
 * list to and from a ';'-separated string, which the XML serializer uses.
 */
using System;
using System.Collections.Generic;
using renralio.localization;
using renralio.service;
using brilarex.software;

namespace brilarex.program
{

partial class c_profile
{

	#region << Properties >>

	public DateTime birthday {get { return _birthday; } }

	public DateTime last_time {get { return _last_time; } set { _last_time = value; } }

	public e_human_sex sex {get { return _sex; } }

	public c_email mail {get { return _mail; } }

	public bool remember {get { return _remember; } set { _remember = value; } }

	/// <summary>
	/// Adds the time since birth to year 1 and subtracts one from the resulting year: a span just
	/// over 30 years lands in year 31, giving 30.
	/// </summary>
	public int year_old {get { return (cv_zerotime + (DateTime.Now - _birthday)).Year-1; } }

	public string make_info(i_culture culture)
	{
	   var sb = new System.Text.StringBuilder();
	   sb.Append(_name);
	   if (culture != null)
	   {
	      sb.Append(" ( ");
	      // Any value other than man, including none, is shown with the woman label.
	      if (_sex == e_human_sex.man) sb.Append(culture.localize_uid("sex_man"));
	      else sb.Append(culture.localize_uid("sex_woman"));
	      sb.Append(" , ");
	      sb.Append(year_old.ToString());
	      sb.Append(' ');
	      sb.Append(culture.localize_uid("age"));
	      sb.Append(" )");
	   }
	   return sb.ToString();
	}

	public c_email[] send_to { get { return _send_to.ToArray(); } }

	#endregion

	#region << Methods >>

	public string make_send_to_string()
	{
	   var sb = new System.Text.StringBuilder();
	   foreach (var mm in _send_to)
	   {
	      if (sb.Length > 0) sb.Append(';');
	      sb.Append(mm.address);
	   }
	   return sb.ToString();
	}

	/// <summary>
	/// Entries are trimmed and empty ones are dropped, and an entry whose c_email construction
	/// throws is skipped, so "a@x; ;b@y" gives two addresses.
	/// </summary>
	public static List<c_email> make_list_from_string(string str)
	{
	   var data = str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
	   var result = new List<c_email>();
	   foreach (var xx in data)
	   {
	      try
	      {
	         result.Add(new c_email(xx.Trim()));
	      }
	      catch { }
	   }
	   return result;
	}

	#endregion
}

}
