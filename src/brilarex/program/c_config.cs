/*
 * Program settings kept as XML through XmlSerializer. load() falls back to defaults when the file
 * is missing or unreadable and stores the file name that save() writes to, so save() needs an
 * instance made by load().
 */
using System.IO;
using System.Xml.Serialization;

namespace brilarex.program
{
	// Настройки программы (config.xml в папке данных)
	public class c_config
	{
		protected string _filename;

		public string localize { get; set; } = "ru";
		public string mail_server { get; set; } = string.Empty;
		public int mail_port { get; set; } = 25;
		public string mail_sender { get; set; } = string.Empty;

		public void save()
		{
			using (StreamWriter writer = new StreamWriter(_filename))
				new XmlSerializer(typeof(c_config)).Serialize(writer, this);
		}

		public static c_config load(string filename)
		{
			c_config config = null;
			try
			{
				using (StreamReader reader = new StreamReader(filename))
					config = (c_config)new XmlSerializer(typeof(c_config)).Deserialize(reader);
			}
			catch
			{
			}
			if (config == null)
				config = new c_config();
			config._filename = filename;
			return config;
		}
	}
}
