/*
 * Tests viUsbAtt against a serial device at the port named by an environment variable. Both the
 * default constructor and the model constructor are expected to resolve PortName to that port, and
 * SetAtt and Write to return one newline-terminated reply per command. The silent-device test
 * starts an external process that makes a pseudo-terminal pair with no responder. It runs Write on
 * its own thread, because Write then shows a modal error box that a timer must close.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using wsAtt;
using Xunit;

namespace wsAtt.Tests
{
    // Runs against the UDA402 stand-in that stubs/run starts at $UDA402_PORT.
    public class AttTests
    {
        /// <summary>
        /// This is read once for the class, and every test compares against it; if the variable is
        /// unset it is null and those comparisons fail.
        /// </summary>
        static readonly string port = Environment.GetEnvironmentVariable("UDA402_PORT");

        /// <summary>
        /// Helper for tests that need an open device; it asserts that Open succeeds on the default
        /// port.
        /// </summary>
        static viUsbAtt OpenAtt()
        {
            viUsbAtt att = new viUsbAtt();
            Assert.True(att.Open());
            return att;
        }

        [Fact]
        public void Each_model_finds_the_attached_port()
        {
            viUsbAtt att = new viUsbAtt(viUsbAttModel.UDA402_30);
            Assert.Equal(port, att.PortName);
            // With the device present AllocateDefaultPort returns true, and a fresh instance
            // afterwards resolves to the same port.
            Assert.True(att.AllocateDefaultPort());
            Assert.Equal(port, new viUsbAtt().PortName);
        }

        [Fact]
        public void GetDeviceList_lists_the_attached_attenuator()
        {
            uAttDeviceList devices = new viUsbAtt().GetDeviceList();
            Assert.Equal(new[] { port }, devices.portNames);
            // The description ends with the port name minus its first three characters; for
            // example, a port named COM7 gives the suffix 7.
            Assert.Equal(new[] { "UDA402_60 on Port" + port.Substring(3) }, devices.deviceDesc);
        }

        [Fact]
        public void Open_and_Close_the_port_that_PortName_picks()
        {
            viUsbAtt att = new viUsbAtt();
            // The appended suffix names a port that does not exist, so Open must fail before the
            // real name is restored.
            att.PortName = port + "_missing";
            Assert.False(att.Open());
            att.PortName = port;
            Assert.True(att.Open());
            Assert.True(att.Close());
        }

        [Fact]
        public void SetAtt_sends_four_times_the_dB()
        {
            viUsbAtt att = OpenAtt();
            bool success;
            // The reply equals the command sent: 10.5 times 4 is 42, formatted with one decimal
            // and ended by a newline.
            Assert.Equal("UATT 42.0\n", att.SetAtt(10.5m, out success));
            Assert.True(success);
            att.Close();
        }

        [Fact]
        public void Write_returns_the_reply_to_each_command()
        {
            viUsbAtt att = OpenAtt();
            bool success;
            // Each write gets its own reply, so the second command must not see anything left over
            // from the first.
            Assert.Equal("FIRST\n", att.Write("FIRST", out success));
            Assert.Equal("SECOND\n", att.Write("SECOND", out success));
            Assert.True(success);
            att.Close();
        }

        [Fact]
        public void Write_fails_when_the_device_stays_silent()
        {
            // a pseudo-terminal that takes every command and never answers
            Process silent = Process.Start("socat", "PTY,link=" + port + "_silent,raw,echo=0 PTY,raw,echo=0");
            // The finally block kills the process and removes the link even when an assertion
            // fails.
            try
            {
                while (!File.Exists(port + "_silent") && !silent.HasExited) Thread.Sleep(100);
                viUsbAtt att = new viUsbAtt();
                att.PortName = port + "_silent";
                Assert.True(att.Open());
                string reply = null, box = null;
                bool success = true;
                // Write blocks on a modal box, so it runs on its own thread; the Windows Forms
                // timer ticks through that box's message loop on the same thread, records the
                // caption and closes the box.
                Thread write = new Thread(() =>
                {
                    // closes the error box that Write shows
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += delegate { if (Application.OpenForms.Count > 0) { box = Application.OpenForms[0].Text; Application.OpenForms[0].Close(); } };
                    timer.Start();
                    reply = att.Write("UATT 40", out success);
                });
                // A background thread cannot keep the test process alive if Write never returns.
                write.IsBackground = true;
                write.Start();
                // Join waits at most ten seconds, so a hung write fails the test instead of
                // stalling it.
                Assert.True(write.Join(10000));
                // A write with no answer gives an empty reply, a false success flag and an error
                // box with this caption.
                Assert.Equal("", reply);
                Assert.False(success);
                Assert.Equal("Fail To Write Usb Port", box);
                att.Close();
            }
            finally
            {
                silent.Kill();
                // Deleting the link keeps the next run's wait loop from finding a stale path.
                File.Delete(port + "_silent");
            }
        }
    }
}
