using System;
using System.IO.Ports;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections.ObjectModel;


namespace wsAtt
{
    //device list
    public class uAttDeviceList
    {
        public string[] portNames;
        public string[] deviceDesc;
    }

    //class to handle device selection
    public enum viUsbAttModel
    {
        UDA402_60 = 0,
        UDA402_30

    }

    public class viUsbAtt
    {
        private string VID { get; set; }
        private string PID { get; set; }
        public string PortName
        {
            get
            {
                return serPort.PortName;
            }
            set
            {
                this.serPort.PortName = value;
            }
        }

        public SerialPort serPort = new SerialPort() { ReadTimeout = 1000 };
        private decimal attFactor = 4;

        public viUsbAtt(viUsbAttModel model)
        {
            VID = "2047";

            switch (model)
            {
                case viUsbAttModel.UDA402_60:
                    PID = "0931"; //this hexidecimal value comes from the registry
                    attFactor = 4;
                    break;
                case viUsbAttModel.UDA402_30:
                    PID = "0931"; //this hexidecimal value comes from the registry
                    attFactor = 4;
                    break;
                default:
                    PID = "0931"; //this hexidecimal value comes from the registry
                    attFactor = 4;
                    break;
            }
            //select port based on device
            AllocateDefaultPort();
        }

        public viUsbAtt()
            : this(viUsbAttModel.UDA402_60)
        {

        }

        //-------------------------------
        //Procedures for UsbUda402 
        //-------------------------------

        public bool AllocateDefaultPort()
        {

            bool retVal;

            //get all ports for a particular VID
            Collection<string> ports = GetActivePorts(PID);

            //number of ports with this VID PID is number of devices
            if (ports.Count > 0)
            {
                // When several units are attached, the first port the system lists is used.
                serPort.PortName = ports[0];
                retVal = true;
            }
            else
            {
                // Placeholder name, so Open fails instead of reaching some other port; retVal
                // false tells the caller no device was found.
                serPort.PortName = "No Port";
                retVal = false;
            }
            return retVal;

        }

        public bool Open()
        {
            try
            {
                serPort.Open();
                return true;

            }
            catch
            {
                return false;
            }
        }
        public bool Close()
        {
            try
            {
                serPort.Close();
                return true;
            }
            catch
            {
                return false;
            }

        }

        // <summary>
        //  SetAtt sets the Attenuation level of the Attenuator.
        // </summary>
        // <param name="att">Attenuation that the attenuator will be set in dBm</param>
        public string SetAtt(decimal _att, out bool sucess)
        {
            //Usually you would just send the value of the attenuation
            //but because this attenuator operates in 0.25dBm units the value is multiplied 
            //by factor of 4

            string cmd = "UATT " + (attFactor * _att).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return Write(cmd, out sucess);

        }

        
        public string Write(string cmd, out bool sucess)
        {

            try
            {
                serPort.WriteLine(cmd);

                // Waits for the first character, then takes what else has arrived, so the reply can
                // come back partial. ReadChar throws when nothing arrives within the port's read
                // timeout, so a silent device is reported as a failure.
                string ret = (char)serPort.ReadChar() + serPort.ReadExisting();

                sucess = true;
                return ret;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), "Fail To Write Usb Port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                sucess = false;
                return string.Empty;
            }
        }


        //returns a list of uat402 connected on the usb bus
        public uAttDeviceList GetDeviceList()
        {
            // Lists only devices with this fixed PID, whatever model this instance was built for.
            Collection<string> activePorts = GetActivePorts("0931");
            uAttDeviceList devices = new uAttDeviceList();

            devices.portNames = new string[activePorts.Count];
            devices.deviceDesc = new string[activePorts.Count];

            for (int i = 0; i < activePorts.Count; i++)
            {
                //assign dynamic active ports 
                devices.portNames[i] = activePorts[i];
                // Assumes port names begin with a three-letter prefix such as "COM" and keeps the
                // rest; "COM7" gives the description "UDA402_60 on Port7". A name shorter than
                // three characters throws.
                devices.deviceDesc[i] = "UDA402_60" + " on Port" + devices.portNames[i].Substring(3, devices.portNames[i].Length - 3);
            }

            return devices;

        }

        //this function returns a list of active ports based on the device type 
        public Collection<string> GetActivePorts(string pid)
        {
            string[] ports = SerialPort.GetPortNames();
            Collection<string> activePorts = new Collection<string>();

            for (int i = 0; i < ports.Length; i++)
            {
                if (CheckPort(ports[i], pid))
                {
                    activePorts.Add(ports[i]);
                }
            }



            return activePorts;
        }


        // checks for a particualr port & product to return the 
        // port name
        public bool CheckPort(string portname, string pid)
        {
            bool retvalue = false;
            string[] instances;
            RegistryKey reg;
            int start;
            int end;

            // VID and PID are hex strings matched against the registry key name, for example
            // "Vid_2047&Pid_0931".
            string DeviceId = "Vid_" + VID + "&Pid_" + pid;
            try
            {
                // OpenSubKey returns null when no device with this VID/PID has ever been
                // enumerated; then no port belongs to it.
                reg = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + DeviceId);
                if (reg == null)
                    return retvalue;

                instances = reg.GetSubKeyNames();

                foreach (string key in instances)
                {
                    // Reopens the device key for each instance, because reg was moved to the
                    // previous subkey.
                    reg = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + DeviceId);
                    reg = reg.OpenSubKey(key);
                    string friendlyName = reg.GetValue("FriendlyName")?.ToString();
                    if (friendlyName == null)
                        continue;
                    // FriendlyName is expected to end in "(COMn)"; the text inside the last
                    // parentheses is compared with the port name. An instance without the value is
                    // skipped; missing parentheses throw, and the catch reports it and returns false.
                    start = friendlyName.LastIndexOf('(') + 1;
                    end = friendlyName.LastIndexOf(')');

                    if (friendlyName.Substring(start, end - start) == portname)
                        retvalue = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(),
                    "Fail To Update Port Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return retvalue;

        }
    }




}
