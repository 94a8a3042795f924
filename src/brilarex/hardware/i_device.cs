using System;
using System.Collections.Generic;

using renralio.ui;
using renralio.hardware;

namespace brilarex.hardware
{
	/// <summary>
	/// Owners must dispose an instance when they are done with it, since the interface extends
	/// IDisposable.
	/// </summary>
	public interface i_device : IDisposable
	{
		/// <summary>
		/// The list of accepted keys has a setter, so callers can replace it on a live device.
		/// </summary>
		List<string> valid_keys { get; set; }
		bool is_valid_key /*is equal to key of last operation*/ { get; }
		object key /*last key*/ { get; }
		c_device_info device { get; set; }
		string type { get; }
		
		bool is_start /*is call start() and do not call stop()*/ { get; }
		bool is_busy /*measure in work right now*/ { get; }
		bool is_connected /*device bound to the port*/ { get; }
		bool is_key_on /*starup key is on (in CR2 mode)*/ { get; }

		bool start();
		bool stop(bool wait);

		float receive_progress { get; }
		bool receive_result { get; }
		a_device.e_command receive_result_command { get; }
		byte[] receive_data { get; }
		void receive_release();
		

		/// <summary>
		/// Points and period are ushort, so each ranges from 0 to 65535.
		/// </summary>
		bool measure(ushort points, ushort period, bool key);
		bool measure_cancel();

		// delegates
		event a_device.delegate_update_state update_event;
		event a_device.delegate_update_progress update_progress_event;
		event a_device.delegate_update_key update_key_event;

		// utils
		c_device_info[] get_available_device_array();
	}
}
