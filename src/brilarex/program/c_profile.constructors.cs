/*
 * Two constructors set every field before use. The parameterless one leaves the strings and the
 * subpath empty and the birthday at the current time. The full one copies the given values, builds
 * the recipient list from the address strings and assigns a fresh GUID subpath.
 */
using System;
using System.Collections.Generic;

namespace brilarex.program
{

partial class c_profile
{
	#region << Constructor - Destructor >>
	public c_profile()
	{
	   _name = string.Empty;
	   _distr = string.Empty;
	   _pass = string.Empty;
	   _birthday = DateTime.Now;
	   _sex = software.e_human_sex.none;
	   _mail = new renralio.service.c_email();
	   _remember = false;
	   _send_to = new List<renralio.service.c_email>();
	   _subpath = string.Empty;
	   _last_time = cv_zerotime;
	   _weight = string.Empty;
	   _length = string.Empty;
	}

	public c_profile(string name, string distr, string pass, renralio.service.c_email mail, DateTime birthday, software.e_human_sex sex, string[] list)
	{
	   _name = name;
	   _distr = distr;
	   _pass = pass;
	   _birthday = birthday;
	   _sex = sex;
	   _mail = mail;
	   _remember = false;
	   _send_to = new List<renralio.service.c_email>();
	   // A null list leaves the recipient list empty instead of failing.
	   if (list != null)
	   {
	      foreach (var s in list) _send_to.Add(new renralio.service.c_email(s));
	   }
	   _subpath = Guid.NewGuid().ToString();
	   _last_time = cv_zerotime;

	   _weight = string.Empty;
	   _length = string.Empty;
	}
	#endregion
}

}
