using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

using renralio.hardware;

namespace brilarex.hardware
{
	// The instrument on a serial line. Little-endian fields; a header is c_pribor.lengthHeader bytes:
	//   host -> device: [command][flags: bit0 = key argument of measure()][points: uint16][period: uint16, 0.1 us]
	//   device -> host: status [none][flags: bit0 = button pressed][key: uint32], the reply to `none';
	//                   measurement of points+1 samples in blocks [measure][flags][key: uint32]
	//                   [index of the block's first sample: uint32][data: up to lengthDataBlock bytes][CRC: XOR of the bytes before it]
	public class c_serial_device : i_device
	{
		const int cv_ask_ms = 300;      // the status asked by the `device' setter
		const int cv_poll_ms = 250;     // status polls while no measurement runs
		const int cv_reply_ms = 1000;   // no reply for so long (plus a block's time while measuring): the line is lost

		SynchronizationContext _context;
		/// <summary>
		/// Every field change happens under this lock. run() reads _port and the flags without it,
		/// then checks port == _port again under the lock before it acts on a reply.
		/// </summary>
		readonly object _lock = new object();
		SerialPort _port;
		Thread _thread;
		c_device_info _device;
		List<string> _valid_keys = new List<string>();
		string _key;
		bool _is_valid_key = true, _is_connected, _is_key_on, _is_start, _is_busy, _result;
		a_device.e_status _status = a_device.e_status.none;
		a_device.e_command _result_command = a_device.e_command.none;
		byte[] _buffer, _data;
		int _request, _received, _period;

		public c_serial_device()
		{
			// This may be null here; the device setter replaces it with the binding thread's
			// context.
			_context = SynchronizationContext.Current;
		}

		public List<string> valid_keys { get { return _valid_keys; } set { _valid_keys = value; } }
		public bool is_valid_key { get { return _is_valid_key; } }
		public object key { get { return _key; } }
		public string type { get { return c_serial_port.c_info.cv_device_type; } }

		public c_device_info device
		{
			get { return _device; }
			set
			{
				lock (_lock)
				{
					// the thread that binds the device (the window's timer) gets its events: the program
					// creates the driver before WPF has set the UI thread's context
					_context = SynchronizationContext.Current ?? _context;
					if (close())
						set_status(a_device.e_status.disconnect);
					_device = value;
					if (value == null)
					{
						_is_valid_key = true;   // no key read from a device now
						return;
					}
					SerialPort port = new SerialPort();
					try
					{
						port.PortName = value.identifier;
						port.ReadTimeout = port.WriteTimeout = cv_ask_ms;
						port.Open();
						// Stale bytes are dropped so that the first header read is the reply to
						// this probe.
						port.DiscardInBuffer();
						send(port, a_device.e_command.none, false, 0, 0);
						byte[] header = new byte[program.last.c_pribor.lengthHeader];
						read(port, header);
						if (header[0] == (byte)a_device.e_command.none)
							status_reply(header);
					}
					catch (Exception) { }
					if (!_is_connected)
					{
						port.Dispose();   // a probe that found no valid device changes no status
						return;
					}
					set_status(a_device.e_status.connect);
					// The short probe timeout gives way to the reply timeout for the reader
					// thread.
					port.ReadTimeout = cv_reply_ms;
					_port = port;
					_thread = new Thread(() => run(port)) { IsBackground = true };
					_thread.Start();
					set_status(a_device.e_status.wait);
				}
			}
		}

		public bool is_start { get { return _is_start; } }
		public bool is_busy { get { return _is_busy; } }
		public bool is_connected { get { return _is_connected; } }
		public bool is_key_on { get { return _is_key_on; } }

		/// <summary>
		/// This only sets a flag and opens nothing. It returns false if the flag is already set.
		/// </summary>
		public bool start()
		{
			if (_is_start)
				return false;
			_is_start = true;
			return true;
		}

		public bool stop(bool wait)
		{
			Thread thread;
			lock (_lock)
			{
				_is_start = false;
				set_status(a_device.e_status.request_stop);
				close();
				thread = _thread;
			}
			// The join happens outside the lock, because run() takes _lock before it exits. A stop
			// from the reader thread itself does not wait for itself.
			if (wait && thread != null && thread != Thread.CurrentThread)
				thread.Join();
			lock (_lock)
				set_status(a_device.e_status.stoped);
			return true;
		}

		/// <summary>
		/// This is 0 before the first measure().
		/// </summary>
		public float receive_progress { get { return _request == 0 ? 0 : (float)_received / _request; } }
		public bool receive_result { get { return _result; } }
		public a_device.e_command receive_result_command { get { return _result_command; } }
		public byte[] receive_data { get { return _data; } }
		public void receive_release() { _data = null; }

		public bool measure(ushort points, ushort period, bool key)
		{
			lock (_lock)
			{
				if (_port == null || _is_busy)
					return false;
				// Counts are in bytes: points+1 samples of two bytes each. For example, points =
				// 999 gives 2000 bytes.
				_request = (points + 1) * 2;
				_received = 0;
				_buffer = new byte[_request];
				_data = null;
				_result = true;
				_period = period;
				_is_busy = true;
				set_status(a_device.e_status.send);
				try
				{
					send(_port, a_device.e_command.measure, key, points, period);
				}
				catch (Exception) { }   // a lost line is found by run()
				set_status(a_device.e_status.receive);
				return true;
			}
		}

		public bool measure_cancel()
		{
			lock (_lock)
			{
				if (!_is_busy)
					return false;
				_is_busy = false;
				_result = false;
				_result_command = a_device.e_command.measure_cancel;
				try
				{
					send(_port, a_device.e_command.measure_cancel, false, 0, 0);
				}
				catch (Exception) { }
				set_status(a_device.e_status.wait);
				return true;
			}
		}

		public event a_device.delegate_update_state update_event;
		public event a_device.delegate_update_progress update_progress_event;
		public event a_device.delegate_update_key update_key_event;

		public c_device_info[] get_available_device_array()
		{
			try
			{
				return c_serial_port.enum_device_info();
			}
			catch (Exception)   // no WMI here
			{
				return new c_device_info[0];
			}
		}

		public void Dispose()
		{
			stop(true);
		}

		// reads the replies of one open port until it is closed or lost
		void run(SerialPort port)
		{
			byte[] header = new byte[program.last.c_pribor.lengthHeader];
			DateTime reply = DateTime.Now, poll = DateTime.MinValue;
			try
			{
				// The loop ends when close() or a new device clears _port, or when a status reply
				// marks the key invalid.
				while (port == _port && _is_connected)
				{
					if (port.BytesToRead >= header.Length)
					{
						read(port, header);
						if (header[0] == (byte)a_device.e_command.none)
						{
							lock (_lock)
								if (port == _port)
									status_reply(header);
						}
						else
						{
							byte[] marker = new byte[program.last.c_pribor.lengthCurrentPointMarker];
							read(port, marker);
							// The marker is a sample index; times two, it is the byte offset into
							// _buffer.
							int first = BitConverter.ToInt32(marker, 0) * 2;
							// A block holds at most lengthDataBlock bytes and never more than
							// remain. For example, with a 256-byte block, request 2000 and first
							// 1920 read 80 bytes.
							byte[] data = new byte[Math.Max(0, Math.Min(program.last.c_pribor.lengthDataBlock, _request - first))];
							byte[] crc = new byte[program.last.c_pribor.lengthCrc];
							read(port, data);
							read(port, crc);
							// XOR of header, marker and data folded into the received CRC byte
							// leaves 0 when they agree.
							foreach (byte[] part in new[] { header, marker, data })
								foreach (byte b in part)
									crc[0] ^= b;
							lock (_lock)
								if (port == _port)
									block_reply(first, data, crc[0] == 0);
						}
						reply = DateTime.Now;
					}
					else if ((DateTime.Now - reply).TotalMilliseconds > cv_reply_ms + (_is_busy ? program.last.c_pribor.lengthDataBlock / 2L * _period / 10000 : 0))
						break;
					else
					{
						// Polls happen only while idle, so status requests are not sent during a
						// measurement.
						if (!_is_busy && (DateTime.Now - poll).TotalMilliseconds > cv_poll_ms)
						{
							// Sends on the port are made under the lock, so they never interleave
							// with measure() or measure_cancel().
							lock (_lock)
								if (port == _port)
									send(port, a_device.e_command.none, false, 0, 0);
							poll = DateTime.Now;
						}
						Thread.Sleep(10);
					}
				}
			}
			catch (Exception) { }   // closed or lost
			// Only the reader of the current port closes it and reports disconnect. A reader whose
			// port was already replaced or closed exits silently.
			lock (_lock)
				if (port == _port)
				{
					close();
					set_status(a_device.e_status.disconnect);
				}
		}

		void status_reply(byte[] header)
		{
			// The key is an 8-digit hex string such as 0x0001A2F3; valid_keys must hold keys in
			// this same form.
			_key = string.Format("0x{0:X8}", BitConverter.ToUInt32(header, 2));
			_is_valid_key = _valid_keys != null && _valid_keys.Contains(_key);
			// A key missing from valid_keys counts as not connected. The setter then drops the
			// probe, and run() leaves its loop.
			_is_connected = _is_valid_key;
			bool on = (header[1] & 1) != 0;
			if (on == _is_key_on)
				return;
			_is_key_on = on;
			raise(() =>
			{
				a_device.delegate_update_key handler = update_key_event;
				if (handler != null)
					handler(this, on);
			});
		}

		void block_reply(int first, byte[] data, bool crc_ok)
		{
			if (!_is_busy)
				return;   // a block sent before measure_cancel() reached the device
			// A bad or out-of-order block marks the result failed but is still stored, so the
			// measurement runs to its end.
			if (!crc_ok || first != _received)
				_result = false;
			Array.Copy(data, 0, _buffer, first, data.Length);
			// _received follows the end of the last block, not a sum of block sizes.
			_received = first + data.Length;
			a_device.c_event_update_progress_args args = new a_device.c_event_update_progress_args(_request, _received);
			raise(() =>
			{
				a_device.delegate_update_progress handler = update_progress_event;
				if (handler != null)
					handler(this, args);
			});
			if (_received < _request)
				return;
			_is_busy = false;
			_data = _buffer;
			_result_command = a_device.e_command.measure;
			set_status(a_device.e_status.wait);
		}

		/// <summary>
		/// The caller holds _lock. This returns whether a port was open, and clears the flags that
		/// keep run() looping.
		/// </summary>
		bool close()
		{
			if (_port == null)
				return false;
			_port.Dispose();
			_port = null;
			_is_connected = _is_busy = _is_key_on = false;
			return true;
		}

		/// <summary>
		/// A repeat of the current status raises nothing. The args carry the old and the new
		/// status.
		/// </summary>
		void set_status(a_device.e_status status)
		{
			if (status == _status)
				return;
			a_device.c_event_update_state_args args = new a_device.c_event_update_state_args(_status, status);
			_status = status;
			raise(() =>
			{
				a_device.delegate_update_state handler = update_event;
				if (handler != null)
					handler(this, args);
			});
		}

		// the handlers are read when the event is delivered: a page that unsubscribed meanwhile gets nothing
		void raise(Action action)
		{
			if (_context != null)
				_context.Post(state => action(), null);
			else
				action();
		}

		static void send(SerialPort port, a_device.e_command command, bool key, ushort points, ushort period)
		{
			// lengthHeader bytes are written from this six-byte array, so lengthHeader must not
			// exceed 6.
			port.Write(new byte[] { (byte)command, (byte)(key ? 1 : 0), (byte)points, (byte)(points >> 8), (byte)period, (byte)(period >> 8) }, 0, program.last.c_pribor.lengthHeader);
		}

		static void read(SerialPort port, byte[] buffer)
		{
			// Read may return fewer bytes than asked, so it is repeated until the buffer is full.
			// A ReadTimeout throws out of the loop.
			for (int n = 0; n < buffer.Length; )
				n += port.Read(buffer, n, buffer.Length - n);
		}
	}
}
