/*
 * Holds the program's shared state. create() makes the data folder, loads the profile list and
 * settings, creates the serial device driver and opens the current profile's archive. The archive
 * follows the current profile only when archive_update() is called after the profile changes.
 * Dispose() releases the device before it saves profiles and settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using renralio.hardware;

namespace brilarex.program
{
	// Состояние программы: профили, настройки, архив текущего профиля, корзина, устройство
	public class c_state : IDisposable
	{
		public delegate void delegate_create_device(c_state state);
		public event delegate_create_device on_create_device;

		public static string path_work = AppContext.BaseDirectory;
		public static string path_data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "brilarex");

		protected c_profile_list _profiles;
		protected c_config _config;
		protected c_archive _archive;
		protected readonly List<c_shop_buy> _shop = new List<c_shop_buy>();
		protected bool _test_mode;
		protected brilarex.hardware.i_device _device;

		public c_profile_list profiles { get { return _profiles; } }
		public c_config config { get { return _config; } }
		public c_archive archive { get { return _archive; } }
		public bool test_mode { get { return _test_mode; } }
		public bool is_measuring { get; set; }
		public brilarex.hardware.i_device device { get { return _device; } }

		public static c_state create()
		{
			Directory.CreateDirectory(path_data);
			c_state state = new c_state();
			state._profiles = c_profile_list.load(Path.Combine(path_data, "profiles.xml"));
			state._config = c_config.load(Path.Combine(path_data, "config.xml"));
			// Test mode is on when any argument after the program path is exactly "test".
			state._test_mode = Environment.GetCommandLineArgs().Skip(1).Contains("test");
			state._device = new brilarex.hardware.c_serial_device();
			state.archive_update();
			return state;
		}

		public void archive_update()
		{
			// With no current profile the archive is null, and the home page checks for that
			// before it reads any record.
			_archive = _profiles.current == null ? null : new c_archive(Path.Combine(path_data, _profiles.current.subpath));
		}

		public string get_archive_item_filename(int id)
		{
			return Path.Combine(path_data, _profiles.current.subpath, id.ToString());
		}

		public string get_archive_item_suffix()
		{
			return ".brt3";
		}

		public void shop_add(int organ, int company, int item)
		{
			// Purchases are grouped per company, so a second item for the same company goes into
			// the existing entry.
			c_shop_buy buy = _shop.Find(b => b.company == company);
			if (buy == null)
				_shop.Add(new c_shop_buy(company, item));
			else
				buy.add(item);
		}

		public int shop_count()
		{
			return _shop.Sum(b => b.count);
		}

		public void shop_clear()
		{
			_shop.Clear();
		}

		public c_shop_buy[] shop_get()
		{
			return _shop.ToArray();
		}

		public void enumerate_devices()
		{
			// Binds each found port in turn and stops at the first one that reports a valid key.
			// If none does, the last probe leaves the driver with no open port.
			foreach (c_device_info info in _device.get_available_device_array())
			{
				_device.device = info;
				if (_device.is_connected)
					return;
			}
		}

		public void Dispose()
		{
			_device.Dispose();
			_profiles.save();
			_config.save();
		}
	}
}
