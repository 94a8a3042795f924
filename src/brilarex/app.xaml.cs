/*
 * Creates the shared state and loads the mode when the application is constructed, and disposes
 * the state on exit. It also exposes the main window and its culture, and appends serial-port
 * device info to a list the caller supplies.
 */
using System.Windows;
using renralio.hardware;
using renralio.localization;
using mode_controller;
using brilarex.program;
using brilarex.ui;

namespace brilarex
{
	/// <summary>
	/// Логика взаимодействия для App.xaml
	/// </summary>
	public partial class c_app : Application
	{
		protected c_state _states = null;
		protected mode _mode = null;

		public mode mode => _mode;

		/// <summary>
		/// The cast throws if Application.Current is not a c_app.
		/// </summary>
		public static c_app application => (c_app)Application.Current;
		public c_main_window main_window => (c_main_window)MainWindow;
		public i_culture culture => main_window.culture;
		public c_state states => _states;

		public c_app() : base()
		{
			_states = c_state.create();
			_mode = controller.loadMode(c_state.path_work, c_state.path_data);
		}

		protected override void OnExit(ExitEventArgs e)
		{
			// The state is disposed before base.OnExit runs, and states returns null afterwards.
			_states.Dispose();
			_states = null;

			base.OnExit(e);
		}
		/// <summary>
		/// Appends to the caller's list without clearing it, so entries already in the list stay.
		/// </summary>
		public void enum_devices(System.Collections.Generic.List<c_device_info> list)
		{
			list.AddRange(c_serial_port.enum_device_info());
		}
	}
}
