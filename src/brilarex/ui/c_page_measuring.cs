/*
 * Runs one measurement session: on activation it either loads recorded measurement files (test
 * mode) or starts the connected device. A 10 ms DispatcherTimer then alternates measure windows
 * and pauses while it moves the progress bar. Device status events deliver each measurement's
 * bytes into a c_measure. After the last cycle the result is processed and archived, and the page
 * moves on to the end page. The timer and the device handler share _measure_count, _cicle_count
 * and _measuring: the handler clears _measuring once a result is stored, and at the end of each
 * pause the timer starts the next measurement only if that happened, otherwise it cancels. A
 * failure, disconnect or cancel stops the timer and shows a warning page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using renralio.localization;
using renralio.ui;
using brilarex.hardware;
namespace brilarex.ui
{
	public partial class c_page_measuring : UserControl, i_page, i_localization   //Страницы с возможностью навигации по ним
	{
		#region Private Fields
		protected readonly c_app _app = c_app.application;  //Объект C# Application 
		protected object _tag = null;   //Объект класса object
		private renralio.localization.i_culture _culture = null;    //Интерфейсный объект для получения локализованных строк по ключу
		protected brilarex.hardware.i_device _device = null;   //Интерфейсный объект для работы с устройством
		/// <summary>
		/// Holds one c_measure_data per finished measurement. It is created on activation and
		/// dropped on deactivation.
		/// </summary>
		protected brilarex.program.c_measure _result = null;
		/// <summary>
		/// Set only by the cancel button. It is acted on when the next device result arrives, and
		/// that result is then discarded.
		/// </summary>
		protected bool _canceled = false;   //Поле для проверки отмены
		protected bool _already_disconnect;
		/// <summary>
		/// The timer advances _cicle_count and _measure_count; the device handler reads
		/// _cicle_count to detect the final result.
		/// </summary>
		protected int _cicle_count; //Измерительный цикл
		protected int _measure_count;   //Измерительные замеры
		/// <summary>
		/// True from measure_device_start until a result is stored. If it is still true at the end
		/// of a pause, the timer treats the device as late and cancels.
		/// </summary>
		protected bool _measuring;  //Поле для проверки режима измерений
		protected System.DateTime _measure_begin;
		/// <summary>
		/// Snapshots taken when a measurement starts; -1 marks that no device result is awaited.
		/// </summary>
		protected int _last_cicle_count;    //Последний измерительный цикл
		protected int _last_measure_count;  //Последние измерительные замеры
		protected DispatcherTimer _timer;   //таймер измерений
		/// <summary>
		/// True while the timer is in a pause between measurements, false while a measure window
		/// runs.
		/// </summary>
		protected bool _delay;  //Задержка измерений
		/// <summary>
		/// Length of the current window or pause, measured from _measure_begin.
		/// </summary>
		protected TimeSpan _length;
		#endregion

		#region Public Constructors
		public c_page_measuring()    //Конструктор класса c_page_measuring
		{
			InitializeComponent();
			// The maximum is the full session time in seconds, so progress_update can put elapsed
			// seconds straight into Value.
			_progress_bar.Maximum = brilarex.software.c_constants.cv_time_full_s;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Only stores the culture; the test-mode report uses it to translate row names.
		/// </summary>
		public void localization(i_culture culture) //Метод, переводящий строки на выбранный язык
		{
			_culture = culture;
			if (_culture == null)
				return;
		}

		public c_page_navigation on_redirect(i_page_param param)   //Метод on_redirect класса i_page
		{
			return null;  //Возвращает null
		}

		public void on_activate(i_page_param param)   //Метод on_activate класса i_page
		{
			// Resets the session state, because the same page instance is reused on every
			// activation.
			_already_disconnect = false; 
			_progress_bar.Value = 0;
			_cicle_count = 0;
			_device = _app.states.device;
			// The handler stays subscribed until on_deactivate, even when the device turns out to
			// be disconnected below.
			_device.update_event += on_device_state_update;
			_button_cancel.IsEnabled = true;
			_canceled = false;
			if (_app.states.test_mode)
			{
				_app.main_window.toolbars_enable = false; //Делаем кнопки на панели инструментов недоступными
				_app.states.is_measuring = true;
				_result = new brilarex.program.c_measure();
				_delay = false;
				// TimeSpan counts 10,000,000 ticks per second, so for example 2.5 s becomes
				// 25,000,000 ticks.
				_length = new TimeSpan((long)(10000000 * software.c_constants.cv_time_measure_s));
				_measure_count = 0;
				_measure_begin = System.DateTime.Now;
				_timer = new DispatcherTimer();
				// 100,000 ticks is 10 ms, which gives a smooth progress bar.
				_timer.Interval = new TimeSpan(100000);
				_timer.Tick += timer_tick;
				_timer.Start();
			}
			else
			if (!_device.is_connected)
				device_disconnect();
			else
			{
				_app.main_window.toolbars_enable = false; //Делаем кнопки на панели инструментов недоступными
				_app.states.is_measuring = true;
				_result = new brilarex.program.c_measure();
				_delay = false;
				_length = new TimeSpan((long)(10000000 * software.c_constants.cv_time_measure_s));
				_measure_count = 0;
				_measure_begin = System.DateTime.Now;
				_timer = new DispatcherTimer();
				_timer.Interval = new TimeSpan(100000);
				_timer.Tick += timer_tick;
				_timer.Start();
				// The device is started after the timer so the first measure window and the device
				// measurement begin together.
				measure_device_start();
			}
		}

		public void on_deactivate()   //Метод on_deactivate вернёт доступ к кнопкам панели инструментов
		{
			if (_device != null)
			{
				// Unsubscribing keeps a page that is no longer shown from reacting to device
				// events.
				_device.update_event -= on_device_state_update;
				_device = null;
			}
			if (_result != null)
			{
				_result = null;
			}
			_app.states.is_measuring = false;
			_app.main_window.toolbars_enable = true;
		}

		public object tag         //Свойство tag
		{
			get { return (_tag); }
			set { _tag = value; }
		}
		#endregion

		#region Protected Methods
		protected void measure_device_start()
		{
			_measuring = true;
			// The snapshots make measure_device_result_ready true until measure_device_end resets
			// them.
			_last_cicle_count = _cicle_count;
			_last_measure_count = _measure_count;
			// Passes the point count minus one together with the sampling period; the result comes
			// back later through on_device_state_update.
			_device.measure((UInt16)(software.c_constants.cv_number_measure_point - 1), software.c_constants.cv_period_point, false);   //Метод measure задает параметры для измерения
		}

		protected bool measure_device_result_ready()
		{
			// Status changes that arrive while no measurement is pending are ignored by the device
			// handler.
			return (_measuring && _last_cicle_count != -1 && _last_measure_count != -1);  //Возвращает введеные данные об измерении, подходят ли они условием
		}

		protected void measure_device_end()
		{
			// Setting -1 and clearing _measuring stops later status events from storing a second
			// result for the same measurement.
			_last_cicle_count = -1;
			_last_measure_count = -1;
			_measuring = false;
		}

		protected void measure_device_result_set(brilarex.program.c_measure_data data, byte low, byte high)
		{
			// Combines two bytes little-endian: low 0x34 and high 0x12 give 0x1234, which is 4660.
			data.add((UInt16)(low | (high << 8)));
		}

		protected void measure_device_result_set(brilarex.program.c_measure_data data, UInt16 val)
		{
			data.add(val);
		}

		protected void measure_stop()
		{
			// Stopping and dropping the timer ends all further ticks; it can be called more than
			// once.
			if (_timer != null)
			{
				_timer.Stop();
				_timer = null;
			}
		}

		/// <summary>
		/// Reads a recorded text file of hex samples: a .brt3 file holds four times as many lines
		/// as a .brt2 file, and each line gives 16 values.
		/// </summary>
		protected UInt16[] load_file(string filename, bool brt3)
		{
			using System.IO.StreamReader stream = new System.IO.StreamReader(filename);
			// The first five lines are a header and are skipped.
			stream.ReadLine();
			stream.ReadLine();
			stream.ReadLine();
			stream.ReadLine();
			stream.ReadLine();
			UInt16[] data;
			if (brt3)
			{
				data = new ushort[16384 * 16];
				for (int i = 0; i < 16384; i++)
				{
					string s = stream.ReadLine();
					// Values are separated by 'h', so "0A1Fh0B20h" splits into "0A1F" and "0B20",
					// each parsed as hex.
					string[] result = s.Split(new char[] { 'h' }, StringSplitOptions.RemoveEmptyEntries);
					for (int j = 0; j < 16; j++)
						data[i * 16 + j] = UInt16.Parse(result[j], System.Globalization.NumberStyles.HexNumber);
				}
			}
			else
			{
				data = new ushort[4096 * 16];
				for (int i = 0; i < 4096; i++)
				{
					string s = stream.ReadLine();
					string[] result = s.Split(new char[] { 'h' }, StringSplitOptions.RemoveEmptyEntries);
					for (int j = 0; j < 16; j++)
						data[i * 16 + j] = UInt16.Parse(result[j], System.Globalization.NumberStyles.HexNumber);
				}
			}
			return (data);
		}
		#endregion

		#region Private Methods
		private void timer_tick(object sender, EventArgs e)
		{
			if (_app.states.test_mode)
			{
				// The timer is stopped first so the file-loading flow below runs once and does not
				// start again on later ticks.
				measure_stop();
				System.Windows.Forms.OpenFileDialog open_file_dialog = new System.Windows.Forms.OpenFileDialog();
				open_file_dialog.Title = "Выберете 12 файлов измерений";
				open_file_dialog.Filter = "Файлы измерений (*.brt2)|*.brt2|Файлы измерений (*.brt3)|*.brt3";
				open_file_dialog.Multiselect = true;
				open_file_dialog.RestoreDirectory = true;
				c_testmode_prop test_mode_prop = null;
				string filename = string.Empty;
				bool brt3 = false;
				string[] filenames = null;
				// Repeats until the files and parameters are valid. Cancelling either dialog
				// returns to the home page instead.
				while (true)
				{
					if (open_file_dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					{
						_app.main_window.page_change(_app.main_window.get_page_by_name(c_main_window.cv_page_name_home), null);
						return;
					}
					test_mode_prop = new c_testmode_prop();
					test_mode_prop.ShowDialog();
					if (test_mode_prop.param == null)
					{
						_app.main_window.page_change(_app.main_window.get_page_by_name(c_main_window.cv_page_name_home), null);
						return;
					}
					filename = string.Empty;
					bool error = true;
					brt3 = false;
					filenames = null;
					if (open_file_dialog.FileNames.Length > 0)
					{
						filename = open_file_dialog.FileNames[0];
						string ext = System.IO.Path.GetExtension(filename);
						// The extension of the first selected file decides the format; the
						// comparison ignores case.
						if (String.Compare(ext, ".brt2", true) == 0)
						{
							if (open_file_dialog.FileNames.Length == 12)
							{
								error = false;
								brt3 = false;
							}
						}
						else
						if (String.Compare(ext, ".brt3", true) == 0)
						{
							if (open_file_dialog.FileNames.Length == 3)
							{
								error = false;
								brt3 = true;
							}
						}
					}
					if (!error)
						break;
					MessageBox.Show("Требуется выбрать 12 файлов *.brt2 измерения или 3 файла *.brt3");
				}
				if (brt3)
				{
					filenames = open_file_dialog.FileNames;
					// Each .brt3 file holds 4 × 4096 × 16 samples, so it is split into four
					// measurements of 4096 × 16 samples each. Three files therefore give the same
					// 12 measurements as twelve .brt2 files.
					string[] filenames_new = new string[4 * 3];
					for (int i = 0; i < 3; i++)
					{
						UInt16[] data = load_file(filenames[i], brt3);
						int k = 0;
						for (int j = 0; j < 4; j++)
						{
							brilarex.program.c_measure_data d = new brilarex.program.c_measure_data();
							for (int l = 0; l < 4096 * 16; l++, k++)
								measure_device_result_set(d, data[k]);
							_result.add(d);
							// Builds a .brt2-style name per chunk, for example folder/a.brt3 gives
							// folder/a_0.brt2 to folder/a_3.brt2, so process receives 12 names in
							// both formats.
							filenames_new[(i * 4) + j] = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(filenames[i])) + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(filenames[i]) + "_" + j + ".brt2";
						}
					}
					filenames = filenames_new;
				}
				else
				{
					filenames = open_file_dialog.FileNames;
					for (int i = 0; i < 12; i++)
					{
						brilarex.program.c_measure_data d = new brilarex.program.c_measure_data();
						UInt16[] data = load_file(filenames[i], brt3);
						for (int j = 0; j < 4096 * 16; j++)
							measure_device_result_set(d, data[j]);
						_result.add(d);
					}
				}
				_result.process(_app.states.profiles.current, _device, true, test_mode_prop.param, filenames);
				// The report goes next to the first selected file as result + parameter suffix +
				// .txt.
				System.IO.StreamWriter stream = new System.IO.StreamWriter(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename), "result" + test_mode_prop.param.suffix + ".txt"));
				brilarex.program.c_profile profile = _app.states.profiles.current;
				// Rows 0–17 are filtered by the profile's sex and write the percent and extra
				// values. A value that is zero or below becomes empty, and a row is skipped when
				// both values are empty.
				for (int i = 0; i < 18; i++)
				{
					int index = brilarex.program.last.c_sys.cv_nosologies_indexes[i];
					if (index >= 0 &&
						(brilarex.program.last.c_sys.cv_nosologies[index].sex.is_all || (brilarex.program.last.c_sys.cv_nosologies[index].sex.is_man && profile.sex == brilarex.software.e_human_sex.man) || (brilarex.program.last.c_sys.cv_nosologies[index].sex.is_woman && profile.sex == brilarex.software.e_human_sex.woman)))
					{
						string s1, s2;
						if (_result.result[(int)e_result.Percent][i] > 0)
							s1 = _result.result[(int)e_result.Percent][i].ToString();
						else
							s1 = string.Empty;
						if (_result.result[(int)e_result.Extra][i] > 0)
							s2 = _result.result[(int)e_result.Extra][i].ToString();
						else
							s2 = string.Empty;
						if (s1 != string.Empty || s2 != string.Empty)
							stream.WriteLine(_culture.localize_uid(brilarex.program.last.c_sys.cv_nosologies_list[i]) + "\t" + s1 + "\t" + s2);
					}
				}
				// Rows 18–20 also require the profile's age to lie within the row's from and till
				// ages, and they write only the percent value.
				for (int i = 18; i < 21; i++)
				{
					int index = brilarex.program.last.c_sys.cv_nosologies_indexes[i];
					if (index >= 0 &&
						(brilarex.program.last.c_sys.cv_nosologies[index].sex.is_all || (brilarex.program.last.c_sys.cv_nosologies[index].sex.is_man && profile.sex == brilarex.software.e_human_sex.man) || (brilarex.program.last.c_sys.cv_nosologies[index].sex.is_woman && profile.sex == brilarex.software.e_human_sex.woman)) &&
						(brilarex.program.last.c_sys.cv_nosologies[index].from_age <= profile.year_old && brilarex.program.last.c_sys.cv_nosologies[index].till_age >= profile.year_old))
					{
						string s1;
						if (_result.result[(int)e_result.Percent][i] > 0)
							s1 = _result.result[(int)e_result.Percent][i].ToString();
						else
							s1 = string.Empty;
						if (s1 != string.Empty)
							stream.WriteLine(_culture.localize_uid(brilarex.program.last.c_sys.cv_nosologies_list[i]) + "\t" + s1);

					}
				}
				stream.Close();
				// The result is archived only when it holds exactly cycles × measures
				// measurements.
				if (_result != null && _result.count == software.c_constants.cv_number_cicle * software.c_constants.cv_number_measure)
				{
					program.c_archive_item item = _app.states.archive.add();
					item.result = _result.result;
					_app.states.archive.save();
					_result.write(_app.states.get_archive_item_filename(item.id), _app.states.get_archive_item_suffix());
				}
				c_page_message.modal_warning(_app, null, @"\resource\image\information.png",
											 _app.main_window.culture.localize_uid("message_measure_complete"),
											 _app.main_window.get_page_by_name(c_main_window.cv_page_name_home));
			}
			else
			{
				// Live mode: each tick compares the time elapsed since _measure_begin with the
				// length of the current window or pause.
				TimeSpan elapsed = System.DateTime.Now - _measure_begin;
				if (_delay)
				{
					// When a pause ends, a new measure window begins and the progress is redrawn.
					if (elapsed > _length)
					{
						_measure_begin = System.DateTime.Now;
						_length = new TimeSpan((long)(10000000 * software.c_constants.cv_time_measure_s));
						_delay = false;
						progress_update(0);
						// Still measuring means the device did not return the previous result
						// within the measure window and the pause, so the session is cancelled.
						if (_measuring)
						{
							_device.measure_cancel();  //Метод measure_cancel останавливает измерения
							measure_device_end();
							measure_stop();
							c_page_message.modal_warning(_app, null, @"\resource\image\information.png",
														 _app.main_window.culture.localize_uid("message_measure_cancel"),
														 _app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_begin));
						}
						else
							measure_device_start();
					}
					else
						progress_update(elapsed.Ticks / 10000000.0);
				}
				else
				{
					if (elapsed > _length)
					{
						// Example with 3 measures per cycle: counts 0, 1 and 2 are followed by the
						// short between-measure pause; the third increment wraps to 0, advances
						// the cycle and uses the longer between-cycle pause.
						if (++_measure_count >= software.c_constants.cv_number_measure)
						{
							_measure_count = 0;
							if (++_cicle_count >= software.c_constants.cv_number_cicle)
							{
								// After the last cycle no pause follows; the device handler ends
								// the session when the final result arrives.
								return;
							}
							else
								_length = new TimeSpan((long)(10000000 * software.c_constants.cv_time_cicle_between_s));
						}
						else
							_length = new TimeSpan((long)(10000000 * software.c_constants.cv_time_measure_between_s));
						_measure_begin = System.DateTime.Now;
						// The counts were already advanced above, so during the pause they point
						// at the next measurement; progress_update steps them back.
						_delay = true;
						progress_update(0);
					}
					else
						progress_update(elapsed.Ticks / 10000000.0);
				}
			}
		}

		/// <summary>
		/// Converts the cycle and measure counts plus seconds into the current window into total
		/// elapsed seconds for the bar.
		/// </summary>
		protected void progress_update(double measure_time_s)
		{
			double time_s = 0;
			int cicle_count = _cicle_count;
			int measure_count = _measure_count;
			// During a pause the counts have already moved on, so the pause counters step back
			// one: measure_count 2 becomes 1, or if it is 0, cicle_count 1 becomes 0.
			if (_delay)
			{
				if (measure_count != 0)
					measure_count--;
				else
				if (cicle_count != 0)
					cicle_count--;
			}
			// Example: cycle 1, measure 2 in a pause gives 1 full cycle + 1 cycle gap + 2 measure
			// windows + 1 measure gap + seconds into the pause.
			time_s = (_cicle_count * software.c_constants.cv_time_cicle_s) +
					  (cicle_count * software.c_constants.cv_time_cicle_between_s) +
					  (_measure_count * software.c_constants.cv_time_measure_s) +
					  (measure_count * software.c_constants.cv_time_measure_between_s) +
					  (measure_time_s);
			_progress_bar.Value = time_s;
			if (_progress_bar.Maximum > 0)
			{
				// Rounds to a whole percent: a Value of 45 with a Maximum of 180 gives 25.5, which
				// becomes 25 %.
				_label_progress.Content = ((int)(100.0 * _progress_bar.Value / _progress_bar.Maximum + 0.5)).ToString() + " %";
			}
			else
				_label_progress.Content = "";
		}

		protected void device_disconnect()
		{
			// Sets a flag and stops the timer before showing the disconnect page that leads back
			// to the measure start page.
			_already_disconnect = true;
			measure_stop();
			c_page_message.modal_warning(_app, null, @"\resource\image\usb_disconnect.png",
										 _app.main_window.culture.localize_uid("message_device_disconnect"),
										 _app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_begin));
		}

		protected void on_device_state_update(object sender, a_device.c_event_update_state_args e)
		{
			// A disconnect always ends the session, whatever state the measurement is in.
			if (e.NewStatus == a_device.e_status.disconnect)   //Если устройство отключено
			{
				device_disconnect();  //Терядется связь с устройством
			}
			else
			if (e.LastStatus == a_device.e_status.receive && e.NewStatus != a_device.e_status.receive && _device.receive_result_command == a_device.e_command.measure && measure_device_result_ready())
			{ 
				if (!_device.receive_result) 
				{
					_device.receive_release();  //Отмена связи с устройством
					_device.measure_cancel();
					measure_device_end();
					measure_stop();
					c_page_message.modal_warning(_app, null, @"\resource\image\usb_disconnect.png",
												 _app.main_window.culture.localize_uid("error_device_job"),
												 _app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_begin));
					return;
				}
				byte[] data = _device.receive_data;
				// The reply must hold exactly two bytes per point; anything else aborts with a
				// device error.
				if (data == null || data.Length != software.c_constants.cv_number_measure_point * 2)
				{
					_device.receive_release();
					_device.measure_cancel();
					measure_device_end();
					measure_stop();
					c_page_message.modal_warning(_app, null, @"\resource\image\usb_disconnect.png",
												 _app.main_window.culture.localize_uid("error_device_job"),
												 _app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_begin));
					return;
				}
				// On cancel the reply is not stored, and receive_release is not called on this
				// path.
				if (_canceled)
				{
					measure_device_end();
					measure_stop();
					c_page_message.modal_warning(_app, null, @"\resource\image\information.png",
												 _app.main_window.culture.localize_uid("message_measure_cancel"),
												 _app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_begin));
					return;
				}
				brilarex.program.c_measure_data d = new brilarex.program.c_measure_data();
				int i = 0, j = 0;
                // j moves two bytes per point: for point 0, data[0] is read before data[++j] reads
                // data[1], and the loop's ++j then moves j to 2.
                for (; i < software.c_constants.cv_number_measure_point; ++i,++j)
                    measure_device_result_set(d, data[j], data[++j]);
				// Any sample above 4090 aborts the whole session with a measuring error.
				for (i = 0; i < software.c_constants.cv_number_measure_point; ++i)
					if (d[i] > 4090)
					{
						measure_device_end();
						measure_stop();
						_app.main_window.Topmost = true;
						_app.main_window.Focusable = true;
						_app.main_window.Activate();
						c_page_message.modal_warning(_app, null, @"\resource\image\information.png",
													 _app.main_window.culture.localize_uid("error_device_measuring"),
												     _app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_begin));
						return;
					}
				// The result is stored before the end-of-session check, so the final measurement
				// is included.
				_result.add(d);
				_device.receive_release();
				// The timer has advanced _cicle_count past the last cycle by the time the final
				// result arrives.
				if (_cicle_count >= software.c_constants.cv_number_cicle)
				{
					measure_device_end();
					measure_stop();
					_result.process(_app.states.profiles.current, _device, false, null, null);
					// Only a complete session is archived, and only then are the profile's last
					// time and the profile list saved.
					if (_result != null && _result.count == software.c_constants.cv_number_cicle * software.c_constants.cv_number_measure)
					{
						program.c_archive_item item = _app.states.archive.add();
						item.result = _result.result;
						_app.states.archive.save();
						_app.states.profiles.current.last_time = System.DateTime.Now;
						_result.write(_app.states.get_archive_item_filename(item.id), _app.states.get_archive_item_suffix());
						_app.states.profiles.save(true);
					}
					// Brings the main window to the front before showing the end page.
					_app.main_window.Topmost = true;
					_app.main_window.Focusable = true;
					_app.main_window.Activate();
					_app.main_window.page_change(_app.main_window.get_page_by_name(c_main_window.cv_page_name_measure_end),
												 new c_page_measure_end.c_params(_app.main_window, _app.main_window.get_page_by_name(c_main_window.cv_page_name_home)));
				}
				else	
					measure_device_end();
			}
		}
		#endregion

		#region c_page_measuring Button
		private void on_button_cancel_click(object sender, RoutedEventArgs e)
		{
			// Disabling the button prevents repeated cancels; the actual stop happens in
			// on_device_state_update.
			_canceled = true;
			_button_cancel.IsEnabled = false;
		}
		#endregion
	}
}
