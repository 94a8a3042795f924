// Stand-in for the 32feet.NET v3 Bluetooth library (InTheHand.Net.Personal.dll), which no package
// registry serves. It holds only the members that renralio.hardware.c_bluetooth calls: address parsing
// and formatting are real; there is no Bluetooth radio here, so discovery finds no devices.
using System;
using System.Globalization;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        private readonly ulong _value;

        public BluetoothAddress(ulong value)
        {
            _value = value & 0xFFFFFFFFFFFFUL;
        }

        // Twelve hex digits, alone or in six pairs split by ':' or '-'.
        public static BluetoothAddress Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            string digits = text.Trim();
            if (digits.Length == 17)
            {
                char sep = digits[2];
                if (sep != ':' && sep != '-')
                    throw new FormatException("Invalid Bluetooth address: " + text);
                for (int i = 2; i < 17; i += 3)
                    if (digits[i] != sep)
                        throw new FormatException("Invalid Bluetooth address: " + text);
                digits = digits.Replace(sep.ToString(), string.Empty);
            }
            ulong value;
            if (digits.Length != 12 || !ulong.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                throw new FormatException("Invalid Bluetooth address: " + text);
            return new BluetoothAddress(value);
        }

        public override string ToString()
        {
            return _value.ToString("X12", CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is BluetoothAddress other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    // Present so that the namespace exists (program/last/c_sys.cs imports it); no member is called.
    public class BluetoothRadio
    {
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address)
        {
            DeviceAddress = address ?? throw new ArgumentNullException(nameof(address));
        }

        public BluetoothAddress DeviceAddress { get; }

        // Without a radio the name cannot be asked for; the address stands for it.
        public string DeviceName
        {
            get { return DeviceAddress.ToString(); }
        }

        /// <summary>
        /// Fixed false in this stub, whereas in 32feet.NET it reports whether the device is
        /// remembered by the system.
        /// </summary>
        public bool Remembered
        {
            get { return false; }
        }
    }

    public class BluetoothClient : IDisposable
    {
        public BluetoothDeviceInfo[] DiscoverDevices()
        {
            // This stand-in has no radio: discovery finds nothing.
            return new BluetoothDeviceInfo[0];
        }

        public void Dispose()
        {
            // no radio handle to release
        }
    }
}
