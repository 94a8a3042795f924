/*
 * Runs `c_serial_device` against the instrument program, which listens on the other end of a
 * pseudo-terminal pair that socat creates. Each test instance gets fresh link names and its own
 * socat process. `connect` starts the instrument and waits for it to answer "ready" before the
 * driver is pointed at the host end. The driver raises `update_event`; each change is recorded in
 * `_statuses` under a lock, and tests poll with `wait_for`. `Dispose` releases the driver first,
 * then stops the processes, then deletes the links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using renralio.hardware;
using brilarex.hardware;

namespace brilarex.Tests
{
    // The driver against the stand-in instrument (stubs/instrument) on the other end of a socat pty pair.
    public class device_tests : IDisposable
    {
        const string cv_key = "0x12345678";   // a test key, in no list of the program

        /// <summary>
        /// `_host` is the end the driver opens and `_line` the end the instrument opens; both are
        /// symlinks made by socat.
        /// </summary>
        readonly string _host, _line;
        readonly Process _socat;
        Process _instrument;
        // made on a thread without a SynchronizationContext: the events come in order, on the driver's thread
        readonly c_serial_device _device = Task.Run(() => new c_serial_device()).Result;
        /// <summary>
        /// Holds (last, new) status pairs appended on the driver's thread and read on the test
        /// thread, so every access takes the lock.
        /// </summary>
        readonly List<(a_device.e_status, a_device.e_status)> _statuses = new List<(a_device.e_status, a_device.e_status)>();

        public device_tests()
        {
            // A new Guid per instance keeps the link paths of different tests apart.
            string name = Path.Combine(Path.GetTempPath(), "brilarex_" + Guid.NewGuid().ToString("N"));
            _host = name + "_host";
            _line = name + "_instrument";
            // Two raw pty endpoints with echo off, linked to each other; `link=` makes socat
            // create symlinks at the two paths.
            _socat = Process.Start("socat", $"pty,raw,echo=0,link={_host} pty,raw,echo=0,link={_line}");
            // Nothing may open the links before socat has created them.
            wait_for(() => File.Exists(_host) && File.Exists(_line));
            // Only the test key counts as valid, so a different key from the instrument must fail
            // to connect.
            _device.valid_keys = new List<string> { cv_key };
            _device.update_event += (sender, e) => { lock (_statuses) _statuses.Add((e.LastStatus, e.NewStatus)); };
        }

        public void Dispose()
        {
            _device.Dispose();
            foreach (Process p in new[] { _instrument, _socat })
                if (p != null)
                {
                    // A process may already be gone, as the instrument is after
                    // `a_lost_instrument_gives_disconnect`; `WaitForExit` then lets it finish
                    // before the links are deleted.
                    if (!p.HasExited)
                        p.Kill();
                    p.WaitForExit();
                }
            File.Delete(_host);
            File.Delete(_line);
        }

        void connect(string key)
        {
            // Starts `instrument.dll` from the test output through the dotnet host. Stdin is
            // redirected so a test can press the button by writing a line, and stdout so the test
            // can read "ready".
            ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "instrument.dll"));
            info.ArgumentList.Add(_line);
            info.ArgumentList.Add(key);
            _instrument = Process.Start(info);
            // The instrument prints "ready" only after it has opened its port and started its
            // button thread.
            Assert.Equal("ready", _instrument.StandardOutput.ReadLine());
            // Assigning `device` makes the driver open the host end and read the key, as the
            // following `is_connected` and `key` checks show.
            _device.device = new c_serial_port.c_info(_host, "", "");
        }

        static void wait_for(Func<bool> done)
        {
            // Polls at most 500 times, 10 ms apart (about 5 s). The final assert calls the
            // condition once more, so a timeout fails the test.
            for (int i = 0; i < 500 && !done(); i++)
                Thread.Sleep(10);
            Assert.True(done());
        }

        a_device.e_status last_status()
        {
            // Returns the newest status, or `none` if no event has come yet.
            lock (_statuses)
                return _statuses.Count == 0 ? a_device.e_status.none : _statuses[_statuses.Count - 1].Item2;
        }

        void assert_measurement(int points)
        {
            // Waits until the driver is idle and back in `wait`, so the data is complete before it
            // is read.
            wait_for(() => !_device.is_busy && last_status() == a_device.e_status.wait);
            Assert.True(_device.receive_result);
            Assert.Equal(a_device.e_command.measure, _device.receive_result_command);
            byte[] data = _device.receive_data;
            // Two bytes per sample: 3000 samples give 6000 bytes.
            Assert.Equal(points * 2, data.Length);
            for (int i = 0; i < data.Length; i += 2)
                Assert.True((data[i] | data[i + 1] << 8) < 4090);   // little-endian 12-bit samples
        }

        [Fact]
        public void a_short_measurement_arrives_complete_after_the_status_sequence()
        {
            connect(cv_key);
            Assert.True(_device.is_connected);
            Assert.Equal(cv_key, _device.key);

            // The instrument sends 2048 and then 952 samples. At 100 ticks per sample each block
            // waits about 20.5 ms and 9.5 ms.
            Assert.True(_device.measure(2999, 100, false));   // 3000 samples: two blocks
            assert_measurement(3000);
            // The list must match exactly. Connecting gives none→connect→wait, and one measurement
            // gives wait→send→receive→wait.
            Assert.Equal(new[] {
                (a_device.e_status.none, a_device.e_status.connect), (a_device.e_status.connect, a_device.e_status.wait),
                (a_device.e_status.wait, a_device.e_status.send), (a_device.e_status.send, a_device.e_status.receive),
                (a_device.e_status.receive, a_device.e_status.wait) }, _statuses);
        }

        [Fact]
        public void a_key_not_in_valid_keys_leaves_the_device_unconnected()
        {
            // No pty lies behind this path, so there is no key and no connection; with no key,
            // `is_valid_key` still holds.
            _device.device = new c_serial_port.c_info(_host + "_none", "", "");   // no port: no key read
            Assert.False(_device.is_connected);
            Assert.True(_device.is_valid_key);

            connect("0x0BADBEEF");
            Assert.Equal("0x0BADBEEF", _device.key);
            Assert.False(_device.is_connected);
            Assert.False(_device.is_valid_key);
            Assert.False(_device.measure(99, 100, false));
            Assert.Empty(_statuses);   // a probe that binds nothing raises no disconnect (the measuring page would stop)

            // Clearing the device drops the key, so `is_valid_key` is true again.
            _device.device = null;
            Assert.True(_device.is_valid_key);
        }

        [Fact]
        public void no_device_is_found_without_wmi()
        {
            Assert.Empty(_device.get_available_device_array());
        }

        [Fact]
        public void measure_cancel_ends_a_running_measurement()
        {
            connect(cv_key);
            // 65536 samples in blocks of 2048 make 32 blocks. Each block takes 2048 × 1526 ticks,
            // about 0.31 s, so the whole run is about 10 s.
            Assert.True(_device.measure(65535, 1526, false));   // 10 s, 32 blocks
            // Waits for some progress, so the cancel meets a measurement that is really running.
            wait_for(() => _device.receive_progress > 0);
            // The instrument looks for a waiting 6-byte command only between blocks, so it sees
            // the cancel at the next block boundary, at most about 0.31 s later.
            Assert.True(_device.measure_cancel());
            Assert.Equal(a_device.e_command.measure_cancel, _device.receive_result_command);
            // The status is already back in `wait` when `measure_cancel` returns.
            Assert.Equal(a_device.e_status.wait, last_status());

            // the instrument takes the next request only once it has stopped
            Assert.True(_device.measure(2999, 100, false));
            assert_measurement(3000);
        }

        [Fact]
        public void a_button_press_reaches_update_key_event()
        {
            List<bool> keys = new List<bool>();
            _device.update_key_event += (sender, key) => { lock (keys) keys.Add(key); };
            connect(cv_key);

            // Each line toggles the instrument's button bit; the driver reads it from the status
            // reply.
            _instrument.StandardInput.WriteLine();
            // The list must be exactly `[true]`, so a second report of the same state before this
            // check would fail the test.
            wait_for(() => { lock (keys) return keys.SequenceEqual(new[] { true }); });
            _instrument.StandardInput.WriteLine();
            wait_for(() => { lock (keys) return keys.SequenceEqual(new[] { true, false }); });
        }

        [Fact]
        public void a_lost_instrument_gives_disconnect()
        {
            connect(cv_key);
            Assert.True(_device.is_connected);

            // Once the instrument's end of the line is gone, the driver is expected to raise
            // `disconnect` within `wait_for`'s time.
            _instrument.Kill();
            wait_for(() => last_status() == a_device.e_status.disconnect);
            Assert.False(_device.is_connected);
        }
    }
}
