/*
 * Reads serial-port details through WMI queries on the Win32_SerialPort class. get_device_info
 * looks up one port by its device identifier, and enum_device_info lists every port. Both copy the
 * identifier, PNP id and description of each result into a c_info, which stores them in the _data
 * map inherited from c_device_info. Each query's result collection is disposed once it has been
 * read.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;

namespace renralio.hardware
{
    public class c_serial_port
        {
        public class    c_info : c_device_info
            {
            /// <summary>
            /// Passed to the base constructor as the device type of every c_info built here.
            /// </summary>
            public static readonly string           cv_device_type =          "SerialPort";
            
            public static readonly string           cv_field_device_pnp =          "PNPDeviceID";
            
            public static readonly string           cv_field_description =          "Description";
            
            
            /// <summary>
            /// Each read casts the value stored under the key to string, so a null property from
            /// WMI comes back as null.
            /// </summary>
            public string                           pnp                         {                       get { return (string)_data[cv_field_device_pnp]; } }
            
            public string                           description                 {                       get { return (string)_data[cv_field_description]; } }
            
            
            /// <summary>
            /// Starts the text with _identifier. Only a non-empty description adds " - " and the
            /// description, so a description of "Port" gives "&lt;identifier&gt; - Port", while a
            /// null or empty description gives the identifier alone.
            /// </summary>
            public override string                  ToString()
                {
                StringBuilder       alBuilder = new StringBuilder();
                
                alBuilder.Append(_identifier);
                
                string  alDescription = description;
                
                if (alDescription != null && alDescription.Length > 0)
                    {
                    alBuilder.Append(" - ");
                    alBuilder.Append(alDescription);
                    }
                return alBuilder.ToString();
                }
                
            public                                  c_info(c_info info) : base(info) { }
            
            /// <summary>
            /// Adds to _data under three keys. The identifier goes under the base class's device-id
            /// key, which sits alongside anything the base constructor stores.
            /// </summary>
            public                                  c_info(string identifier, string pnp, string desc) : base(identifier, cv_device_type)
                {
                _data.Add(cv_field_device_id,           identifier);
                _data.Add(cv_field_device_pnp,          pnp);
                _data.Add(cv_field_description,         desc);
                }
            }
        
        
        /// <summary>
        /// Returns a c_info for the first matching port, or null when the query finds nothing.
        /// </summary>
        public static c_info                        get_device_info(string identifier)
            {
            ManagementObjectCollection  alResult;
            
            // Turns null into an empty string, then doubles each backslash and escapes each single
            // quote. This lets the value sit inside the quoted WQL literal, so an id like A\B is
            // sent as A\\B.
            string  alIdentifier = (identifier ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            
            using (ManagementObjectSearcher alSearcher = new ManagementObjectSearcher("Select * From Win32_SerialPort Where " + c_device_info.cv_field_device_id + " = '" + alIdentifier + "'"))
                {
                alResult = alSearcher.Get();
                } // using (ManagementObjectSearcher alSearcher = ...
                
            // The collection is disposed on every exit, including the early return from inside the
            // loop.
            using (alResult)
            foreach (ManagementBaseObject V in alResult)
                {
                // Returning inside the loop means only the first result is used, even if several
                // ports match.
                return  new c_info(
                                    (string)V.GetPropertyValue(c_device_info.cv_field_device_id) , 
                                    (string)V.GetPropertyValue(c_info.cv_field_device_pnp), 
                                    (string)V.GetPropertyValue(c_info.cv_field_description)
                                    );
                } // foreach (ManagementBaseObject V in alResult)

            return null;
            } // public static c_info  get_device_info(string identifier)
            
        /// <summary>
        /// Returns an empty array, not null, when no serial ports are found.
        /// </summary>
        public static c_info[]                      enum_device_info()
            {
            List<c_info>                alList = new List<c_info>();
            
            ManagementObjectCollection  alResult;

            using(ManagementObjectSearcher alSearcher = new ManagementObjectSearcher("Select * From Win32_SerialPort"))
                {
                alResult = alSearcher.Get();
                }

            using (alResult)
            foreach (ManagementBaseObject V in alResult)
                {
                alList.Add( new c_info(
                                        (string)V.GetPropertyValue(c_device_info.cv_field_device_id),
                                        (string)V.GetPropertyValue(c_info.cv_field_device_pnp),
                                        (string)V.GetPropertyValue(c_info.cv_field_description)
                                        ) 
                    );
                } // foreach (ManagementBaseObject V in alResult)
                
            return alList.ToArray();
            }
        } // public class c_serial_port
} // namespace renralio.hardware
