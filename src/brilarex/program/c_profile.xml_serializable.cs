/*
 * Serializes a profile as attributes on a single XML element and restores it. WriteXml always
 * writes the core attributes but omits weight, length and last_time when they are empty or unset.
 * ReadXml reads each attribute separately, so a missing or malformed one does not stop the rest.
 * It finishes with reader.Skip, which moves the reader past the element.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using renralio.service;
using brilarex.software;

namespace brilarex.program
{

partial class c_profile
{
	#region << IXmlSerializable >>
	public XmlSchema GetSchema()
	{
	   return null;
	}

	public void WriteXml(XmlWriter writer)
	{
	      writer.WriteAttributeString(cv_attribute_name, _name);
	      writer.WriteAttributeString(cv_attribute_distr, _distr);
	      writer.WriteAttributeString(cv_attribute_pass, _pass);
	      // Birthday and last_time use the round-trip "o" format so DateTime.Parse can read them
	      // back.
	      writer.WriteAttributeString(cv_attribute_birthday, _birthday.ToString("o"));
	      writer.WriteAttributeString(cv_attribute_sex, ((int)_sex).ToString());
	      writer.WriteAttributeString(cv_attribute_mail, _mail.address);
	      writer.WriteAttributeString(cv_attribute_remember, _remember.ToString());
	      writer.WriteAttributeString(cv_attribute_send_to, make_send_to_string());

	      writer.WriteAttributeString(cv_attribute_subpath, _subpath);
	      writer.WriteAttributeString(cv_attribute_shop, make_shop_string());

	      if (_weight != null && _weight.Length > 0)
	         writer.WriteAttributeString(cv_attribute_weigth, weight);
	      if (_length != null && _length.Length > 0)
	         writer.WriteAttributeString(cv_attribute_length, length);

	      // A last_time equal to cv_zerotime is not written; when reading, its absence resets the
	      // field to cv_zerotime.
	      if (_last_time != cv_zerotime)
	         writer.WriteAttributeString(cv_attribute_lasttime, _last_time.ToString("o"));
	}

	public void ReadXml(XmlReader reader)
	{
	      _name = reader.GetAttribute(cv_attribute_name);
	      try
	      {
	         _distr = reader.GetAttribute(cv_attribute_distr);
	      }
	      catch
	      {
	         _distr = null;
	      }
	      _pass = reader.GetAttribute(cv_attribute_pass);

	      // A missing attribute makes GetAttribute return null, DateTime.Parse then throws, and
	      // the catch leaves the field at its previous value. The same try/catch pattern guards
	      // sex, mail, remember and send_to.
	      try
	      {
	         _birthday = DateTime.Parse(reader.GetAttribute(cv_attribute_birthday));
	      }
	      catch
	      { }

	      try
	      {
	         _sex = (e_human_sex)int.Parse(reader.GetAttribute(cv_attribute_sex));
	      }
	      catch
	      { }

	      try
	      {
	         _mail = new c_email(reader.GetAttribute(cv_attribute_mail));
	      }
	      catch
	      { }

	      try
	      {
	         _remember = bool.Parse(reader.GetAttribute(cv_attribute_remember));
	      }
	      catch
	      { }

	      try
	      {
	         _send_to = make_list_from_string(reader.GetAttribute(cv_attribute_send_to));
	      }
	      catch
	      { }


	      try
	      {
	         _last_time = DateTime.Parse(reader.GetAttribute(cv_attribute_lasttime));
	      }
	      catch
	      {
	         _last_time = cv_zerotime;
	      }

	      try
	      {
	         // An empty or missing subpath is replaced by a new GUID, so every loaded profile has
	         // one.
	         _subpath = reader.GetAttribute(cv_attribute_subpath);
	         if (_subpath == null || _subpath.Length == 0)
	            throw new Exception();
	      }
	      catch
	      {
	         _subpath = Guid.NewGuid().ToString();
	      }

	      try
	      {
	         _shop_selected = parse_shop_string(reader.GetAttribute(cv_attribute_shop));
	      }
	      catch
	      {
	         // If the shop attribute is missing, parsing throws and the selection resets to 22
	         // null slots.
	         _shop_selected = new System.Collections.Generic.SortedSet<int>[22];
	      }

	       try
	      {
	         _weight = reader.GetAttribute(cv_attribute_weigth);
	      }
	      catch
	      { }

	       try
	      {
	         _length = reader.GetAttribute(cv_attribute_length);
	      }
	      catch
	      { }

	   reader.Skip();
	}
	#endregion
}

}
