/*
 * Holds a profile's fields, its accessors and the text form of its shop selection, which is an
 * array of 22 integer sets. make_shop_string flattens that array into comma-separated rows, each
 * ended by '/'. parse_shop_string rebuilds an array from that text, and the XML serializer writes
 * and reads the shop attribute through this pair. The static cv_attribute_* strings name the XML
 * attributes, and cv_zerotime marks a time that was never set.
 */
namespace brilarex.program
{
   public partial class c_profile : System.Xml.Serialization.IXmlSerializable
   {
      public System.Collections.Generic.SortedSet<int>[] shop_selected { get { return _shop_selected; } }
      public string name { get { return _name; } }
      public string distr { get { return _distr; } }
      public string pass { get { return _pass; } }
      
      
      public string subpath { get { return _subpath; } }
      
      public string weight { get { return _weight; } set { _weight = value; } }
      public string length { get { return _length; } set { _length = value; } }
      
      
      #region << Serializer >>
      /// <summary>
      /// Each number is followed by ',' and each row, null or not, by '/', so rows {1,4}, null, {2}
      /// give "1,4,//2,/". A null array yields an empty string.
      /// </summary>
      public string make_shop_string()
      {
         System.Text.StringBuilder sb = new System.Text.StringBuilder();
         if (_shop_selected != null)
         {
            foreach (System.Collections.Generic.SortedSet<int> ss in _shop_selected)
            {
               if (ss != null)
               {
                  foreach (int ix in ss)
                  {
                     sb.Append(ix);
                     sb.Append(',');
                  }
               }
               sb.Append('/');
            }
         }
         
         return sb.ToString();
      }
      
      public System.Collections.Generic.SortedSet<int>[] parse_shop_string(string str)
      {
         // Rows beyond those present in the text stay null; a null str throws from Split, which
         // ReadXml catches.
         System.Collections.Generic.SortedSet<int>[] result = new System.Collections.Generic.SortedSet<int>[22];
         string[] list = str.Split('/');
         int row = 0;
         
         foreach(string ds in list)
         {
            
            // Stops at 22 rows: the written form of 22 rows ends with '/', so Split yields a 23rd
            // empty piece that this limit drops.
            if (row >= 22) break;
            result[row] = new System.Collections.Generic.SortedSet<int>();
            string[] data = ds.Split(new char[] {','}, System.StringSplitOptions.RemoveEmptyEntries);
            
            // Pieces that are not valid integers are silently skipped, and every written row, even
            // one written for a null set, comes back as an empty set rather than null.
            foreach (string ee in data)
            {
               try
               {
                  result[row].Add(int.Parse(ee));
               }
               catch
               {}
               
            }
            
            row++;
         }
         
         return result;
      }
      #endregion
      
      
      #region << Fields >>
      protected string _name;
      protected string _distr;
      protected string _pass;
      protected System.DateTime _birthday;
      protected software.e_human_sex _sex;
      protected renralio.service.c_email _mail;
      protected bool _remember;
      protected System.Collections.Generic.List<renralio.service.c_email> _send_to;
      protected System.DateTime _last_time;
      protected string _subpath;
      
      /// <summary>
      /// Holds 22 slots, all null until filled; parse_shop_string uses the same row count.
      /// </summary>
      protected System.Collections.Generic.SortedSet<int>[] _shop_selected = new System.Collections.Generic.SortedSet<int>[22];
      
      protected string _weight;
      protected string _length;
      
      
      protected static string cv_attribute_name = "name";
      protected static string cv_attribute_pass = "pass";
      protected static string cv_attribute_distr = "distr";
      protected static string cv_attribute_birthday = "birthday";
      protected static string cv_attribute_sex = "sex";
      protected static string cv_attribute_mail = "mail";
      protected static string cv_attribute_remember = "remember";
      protected static string cv_attribute_send_to = "send_to";
      protected static string cv_attribute_subpath = "subpath";
      protected static string cv_attribute_lasttime = "last_time";
      protected static string cv_attribute_shop = "shop";
      
      protected static string cv_attribute_weigth = "wight";
      protected static string cv_attribute_length = "length";
      
      /// <summary>
      /// January 1 of year 1; used as the "never" value for last_time and as the base of the age
      /// calculation.
      /// </summary>
      public static readonly System.DateTime cv_zerotime = new System.DateTime(1, 1, 1);
      
      #endregion
   }
}
