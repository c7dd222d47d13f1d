/*
 * Runs the ConfigCOMPort tool as a child process and checks that the settings it writes under the
 * Windows Ports registry key are what ComPortSetting parses back. It also checks a stop-bit value
 * read under a comma-decimal culture, and a port given with no settings string.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace DallaTix.Tests
{
    public class ConfigCOMPortTests
    {
        private const string PORTS_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Ports";

        /// <summary>
        /// Starts ConfigCOMPort.exe from the test output folder under mono. Standard error is read
        /// to the end before WaitForExit so that a full error pipe cannot stall the child, and that
        /// text becomes the failure message when the exit code is not 0.
        /// </summary>
        private static void RunConfigCOMPort(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigCOMPort.exe");
            using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
            }
        }

        [Fact]
        public void WritesThePortSettingThatComPortSettingReadsBack()
        {
            // Each part maps to one assert below: e is Even parity, 7 data bits, 1 stop bit, and x
            // is software flow control.
            RunConfigCOMPort("COM9: 9600,e,7,1,x");

            ComPortSetting setting = new ComPortSetting("COM9:");

            Assert.Equal(BaudRate.BAUDRATE_9600, setting.BaudRate);
            Assert.Equal(Parity.Even, setting.Parity);
            Assert.Equal(7, setting.DataBits);
            Assert.Equal(StopBits.One, setting.StopBits);
            Assert.Equal(ControlFlow.Software, setting.FlowControl);

            // Set in this process, since Mono's registry keeps the values it has read.
            Registry.SetValue(PORTS_KEY, "COM9:", "9600,n,8,1.5");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so this checks that "1.5" is still read
            // as OnePointFive. The finally block puts the culture back.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(StopBits.OnePointFive, new ComPortSetting("COM9:").StopBits);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Given only a port name, the tool is expected to leave no COM98: value in the key.
            RunConfigCOMPort("COM98:");

            Assert.Null(Registry.GetValue(PORTS_KEY, "COM98:", null));
        }
    }
}
