using System;
using wsAtt;
using Xunit;

namespace wsAtt.Tests
{
    // Runs against the UDA402 stand-in that stubs/run starts at $UDA402_PORT.
    public class AttTests
    {
        static readonly string port = Environment.GetEnvironmentVariable("UDA402_PORT");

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
            Assert.True(att.AllocateDefaultPort());
            Assert.Equal(port, new viUsbAtt().PortName);
        }

        [Fact]
        public void GetDeviceList_lists_the_attached_attenuator()
        {
            uAttDeviceList devices = new viUsbAtt().GetDeviceList();
            Assert.Equal(new[] { port }, devices.portNames);
            Assert.Equal(new[] { "UDA402_60 on Port" + port.Substring(3) }, devices.deviceDesc);
        }

        [Fact]
        public void Open_and_Close_the_port_that_PortName_picks()
        {
            viUsbAtt att = new viUsbAtt();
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
            Assert.Equal("UATT 42.0\n", att.SetAtt(10.5m, out success));
            Assert.True(success);
            att.Close();
        }

        [Fact]
        public void Write_returns_the_reply_to_each_command()
        {
            viUsbAtt att = OpenAtt();
            bool success;
            Assert.Equal("FIRST\n", att.Write("FIRST", out success));
            Assert.Equal("SECOND\n", att.Write("SECOND", out success));
            Assert.True(success);
            att.Close();
        }
    }
}
