/*
 * Prints each port and description pair from the device list, then opens the port that a
 * default-constructed viUsbAtt picks. Each argument is parsed as an invariant-culture decimal and
 * sent through SetAtt, and the trimmed reply and success flag are printed. The exit code is 1 when
 * the open fails and 0 otherwise.
 */
using System;
using System.Globalization;
using wsAtt;

namespace wsAtt.Example
{
    // Lists the attached UDA402s, opens the default one and sets each attenuation given in dB.
    static class Program
    {
        static int Main(string[] args)
        {
            viUsbAtt att = new viUsbAtt();
            uAttDeviceList devices = att.GetDeviceList();
            for (int i = 0; i < devices.portNames.Length; i++)
                Console.WriteLine(devices.portNames[i] + ": " + devices.deviceDesc[i]);

            if (!att.Open())
            {
                Console.WriteLine("Cannot open " + att.PortName);
                return 1;
            }
            foreach (string arg in args)
            {
                bool success;
                // decimal.Parse throws on an argument that is not a number, which ends the run
                // before Close is reached.
                string reply = att.SetAtt(decimal.Parse(arg, CultureInfo.InvariantCulture), out success);
                Console.WriteLine(arg + " dB: " + reply.TrimEnd() + " (success " + success + ")");
            }
            att.Close();
            return 0;
        }
    }
}
