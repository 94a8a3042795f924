/*
 * Updates a profile in place and reports whether any field actually changed. The shorter overload
 * keeps the current name and forwards to the full one, passing its pass and distr arguments in the
 * full overload's order. Mail is compared by address only, with null on either side allowed.
 */
using System;
using System.Linq;
using renralio.service;
using brilarex.software;

namespace brilarex.program
{

partial class c_profile
{
   public override string ToString()
   {
      return _name;
   }

   public bool edit(string pass, string distr, c_email mail, DateTime dt, e_human_sex sex, string[] list)
   {
      return edit(_name, distr, pass, mail, dt, sex, list);
   }

   public bool edit(string name, string distr, string pass, c_email mail, DateTime dt, e_human_sex sex, string[] list)
   {
      var result = false;

      // The recipient list is rebuilt from list when the lengths differ or any current address is
      // missing from list; otherwise it is kept, even if list orders the addresses differently.
      if (_send_to.Count != list.Length)
      {
         _send_to.Clear();
         foreach (var s in list)
         {
            _send_to.Add(new c_email(s));
         }
         result = true;
      }
      else
      {
         foreach (var mm in _send_to)
            if (!list.Contains(mm.address))
            {
               _send_to.Clear();
               foreach (var s in list)
               {
                  _send_to.Add(new c_email(s));
               }
               result = true;
               break;
            }
      }

      if (_name != name)
      {
         _name = name;
         result = true;
      }

      if (_distr != distr)
      {
         _distr = distr;
         result = true;
      }

      if (_pass != pass)
      {
         _pass = pass;
         result = true;
      }

      if (_mail?.address != mail?.address)
      {
         _mail = mail;
         result = true;
      }

      if (_birthday != dt)
      {
         _birthday = dt;
         result = true;
      }

      if (_sex != sex)
      {
         _sex = sex;
         result = true;
      }

      return result;
   }
}

}
