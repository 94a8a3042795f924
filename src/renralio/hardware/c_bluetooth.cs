/*
 * Reads Bluetooth devices through the InTheHand library and stores each one as a type tag, an
 * identifier and a string-keyed property bag. c_info fills the bag with the device address, name
 * and remembered flag and reads them back by key. c_device_info holds the bag and copies it
 * whenever it is constructed from another bag.
 */
namespace renralio.hardware
{
    using System.Collections.Generic;
    using System.Linq;

    public class c_bluetooth
    {
        /// <summary>
        /// Returns null on any exception, including an identifier that BluetoothAddress.Parse
        /// rejects.
        /// </summary>
        public static c_info get_device_info(string identifier)
        {
            try
            {
                InTheHand.Net.Sockets.BluetoothDeviceInfo   info    = new InTheHand.Net.Sockets.BluetoothDeviceInfo(InTheHand.Net.BluetoothAddress.Parse(identifier));
                return new c_info(info.DeviceAddress.ToString(), info.DeviceName, info.Remembered);
            }
            catch
            {
                return null;
            }
        }

        public static c_info[] enum_device_info()
        {
            List<c_info>                                    ret = new List<c_info>();
            using InTheHand.Net.Sockets.BluetoothClient     bc  = new InTheHand.Net.Sockets.BluetoothClient();
            // The client declared above is disposed when the method returns. A discovery that
            // finds nothing gives an empty array.
            foreach (InTheHand.Net.Sockets.BluetoothDeviceInfo i in bc.DiscoverDevices())
            {
                ret.Add(new c_info(i.DeviceAddress.ToString(), i.DeviceName, i.Remembered));
            }
            return ret.ToArray();
        }

        public class c_info : c_device_info
        {
            public c_info(c_info info) : base(info)
            {}

            /// <summary>
            /// Keys are the shared cv_field_* names. Dictionary.Add throws on a repeated key, so
            /// each key is added once here.
            /// </summary>
            public c_info(string identifier, string name, bool remem) : base(identifier, cv_device_type)
            {
                _data.Add(cv_field_device_id, identifier);
                _data.Add(cv_field_name, name);
                _data.Add(cv_field_remember, remem);
            }

            public string name
            {
                get
                {
                    // The cast throws if the bag holds a different type under this key.
                    return (string)_data[cv_field_name];
                }
            }

            public bool remember
            {
                get
                {
                    return (bool)_data[cv_field_remember];
                }
            }

            /// <summary>
            /// Shows the device name, where the base class would show the identifier.
            /// </summary>
            public override string ToString()
            {
                return (string)_data[cv_field_name];
            }

            public static readonly string   cv_device_type      = "BlueTooth";
            public static readonly string   cv_field_name       = "Name";
            public static readonly string   cv_field_remember   = "Remember";
        }
    }


    public class c_device_info
    {
        /// <summary>
        /// Copies the dictionary, so later additions to either object stay separate; the stored
        /// values themselves are shared.
        /// </summary>
        public c_device_info(c_device_info info)
        {
            _type       = info.type;
            _identifier = info.identifier;
            _data       = new Dictionary<string, object>(info._data);
        }

        public c_device_info(string identifier, string type, Dictionary<string, object> info)
        {
            _type       = type;
            _identifier = identifier;
            _data       = new Dictionary<string, object>(info);
        }

        public c_device_info(string identifier, string type)
        {
            _type       = type;
            _identifier = identifier;
            _data       = new Dictionary<string, object>();
        }

        public string           type
        {
            get
            {
                return _type;
            }
        }

        public string           identifier
        {
            get
            {
                return _identifier;
            }
        }

        /// <summary>
        /// A snapshot of the keys, taken at the time of the call.
        /// </summary>
        public string[]         fields
        {
            get
            {
                return _data.Keys.ToArray();
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a field that is not in the bag; fields lists the valid
        /// keys.
        /// </summary>
        public object this[string field]
        {
            get
            {
                return _data[field];
            }
        }

        public override string ToString()
        {
            return _identifier;
        }

        public static readonly string   cv_field_device_id          = "DeviceID";

        protected string            _type;
        protected string            _identifier;
        protected Dictionary<string, object>
                                    _data;
    }
}
