/*
 * Drives each printer task end to end over a loopback TCP connection to a StandInPrinter, getting
 * the device from PrinterPortSearcher. Every task runs synchronously through Run, which calls Work
 * and hands back the untyped Result for the caller to cast. Settings tests follow one cycle: read,
 * clone, edit through a helper, diff, save, read again. Other tests cover printer information, a
 * handshake timeout, fonts, feeding and the UDP search.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DallaTix.Font;
using DallaTix.Model;
using DallaTix.PrinterOperator;
using DallaTix.Properties;
using DallaTix.Task;
using PrinterStandIn;
using Xunit;

namespace DallaTix.Tests
{
    /// <summary>
    /// One test a job, each against its own printer stand-in reached through the network entry
    /// that the select window hands on.
    /// </summary>
    public class PrinterJobTests : IDisposable
    {
        private readonly StandInPrinter _printer;
        private readonly IDevice _device;

        /// <summary>
        /// Cultures are pinned to en-US because the asserts compare localized text such as "Ready"
        /// and formatted numbers such as "100.00". The port is read back from _printer after Start
        /// rather than fixed. Single fails unless exactly one network entry is returned.
        /// </summary>
        public PrinterJobTests()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            _printer = new StandInPrinter();
            _printer.Start(0, 0);
            NetworkSetting networkSetting = new NetworkSetting() { IPAddress = IPAddress.Loopback, Port = _printer.Port };
            _device = PrinterPortSearcher.GetPrinterPorts(new ComPortSetting(), networkSetting)
                .Single(port => port.PortType == ConnectionType.NETWORK);
        }

        public void Dispose()
        {
            _printer.Dispose();
        }

        /// <summary>
        /// Work runs on the calling thread and fills Result. Its shape depends on the task: a
        /// SettingsInfo, a SystemInfo, or an object[] for the combined settings-and-schema task and
        /// the font list.
        /// </summary>
        private object Run(PrinterTask task)
        {
            task.Work();
            return task.Result;
        }

        private SettingsInfo ReadSettings()
        {
            return (SettingsInfo)Run(new GetPrinterSettingTask(_device));
        }

        /// <summary>
        /// Sends only the fields where current differs from original, so original must hold the
        /// state from before the helper edits.
        /// </summary>
        private void Save(SettingsInfo original, SettingsInfo current)
        {
            Run(new SavePrinterSettingTask(_device, new SettingCommandGenerator().GenerateCommand(original, current)));
        }

        [Fact]
        public void PrinterInformationIsShownInTheUILanguage()
        {
            PrinterInformationHelper information = new PrinterInformationHelper((SystemInfo)Run(new GetPrinterInformationTask(_device)));

            Assert.Equal("1.0.0", information.FWVersion);
            Assert.Equal("Ready", information.PrinterStatus);

            // A device that keeps talking without ever answering the handshake times out after
            // the handshake's two seconds.
            TcpListener chatter = new TcpListener(IPAddress.Loopback, 0);
            chatter.Start();
            // Accepts one client and sends "busy\n" every 100 ms without ever answering. A
            // SocketException ends the loop, and IsBackground keeps the thread from holding the
            // process open.
            new Thread(() =>
            {
                try
                {
                    using (Socket client = chatter.AcceptSocket())
                    {
                        while (true)
                        {
                            client.Send(Encoding.ASCII.GetBytes("busy\n"));
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            NetworkSetting chatterSetting = new NetworkSetting() { IPAddress = IPAddress.Loopback, Port = ((IPEndPoint)chatter.LocalEndpoint).Port };
            IDevice chattering = PrinterPortSearcher.GetPrinterPorts(new ComPortSetting(), chatterSetting)
                .Single(port => port.PortType == ConnectionType.NETWORK);
            Exception failure = null;
            // The connect runs on its own thread so that a hang shows up as a failed 15-second
            // Join rather than a stuck run. Record.Exception hands the thrown exception back
            // through failure.
            Thread connect = new Thread(() => failure = Record.Exception(() => Run(new GetPrinterInformationTask(chattering)))) { IsBackground = true };
            connect.Start();

            Assert.True(connect.Join(15000));
            Assert.IsType<TimeoutException>(failure);
            chatter.Stop();
        }

        [Fact]
        public void SettingsAreReadWithTheirSchemaUnit()
        {
            object[] result = (object[])Run(new GetPrinterSettingAndConfigSchemaTask(_device));
            PrinterSettingHelper settings = new PrinterSettingHelper((SettingsInfo)result[0], (ConfigSchema)result[1]);

            // The schema unit is millimetres, so the width reads "100.00". In dots the same width
            // reads 800, which is eight dots per millimetre.
            Assert.Equal(PrintSpeed._100mmPerSec, settings.PrintSpeed);
            Assert.Equal("100.00", settings.MediaWidth);
            settings.DisplayUnit = UnitType.Dot;
            Assert.Equal("800", settings.MediaWidth);
        }

        [Fact]
        public void ChangedSettingsAreSavedAndAnUnknownFieldIsRejected()
        {
            object[] result = (object[])Run(new GetPrinterSettingAndConfigSchemaTask(_device));
            SettingsInfo current = (SettingsInfo)result[0];
            SettingsInfo original = (SettingsInfo)current.Clone();
            PrinterSettingHelper settings = new PrinterSettingHelper(current, (ConfigSchema)result[1]);
            settings.PrintSpeed = PrintSpeed._150mmPerSec;
            settings.MediaLength = "50";

            // Only PrintSpeed and MediaLength differ from original. Reading back with the same
            // schema shows the length formatted as "50.00".
            Save(original, current);

            PrinterSettingHelper saved = new PrinterSettingHelper(ReadSettings(), (ConfigSchema)result[1]);
            Assert.Equal(PrintSpeed._150mmPerSec, saved.PrintSpeed);
            Assert.Equal("50.00", saved.MediaLength);
            // A SetConfig naming a field the printer does not have must surface as
            // PrinterResponseException.
            Assert.Throws<PrinterResponseException>(() => Run(new SavePrinterSettingTask(_device,
                "<DevInfo Action=\"SetConfig\"><Group Name=\"Printer Settings\"><Field Name=\"Unknown\">1</Field></Group></DevInfo>\n")));
        }

        [Fact]
        public void PrinterLanguageSettingsAreSaved()
        {
            SettingsInfo current = ReadSettings();
            SettingsInfo original = (SettingsInfo)current.Clone();
            LanguageSettingHelper language = new LanguageSettingHelper(current);
            language.CommandCharacter = 36;
            language.CodePage = CodePage.Windows1252;

            Save(original, current);

            LanguageSettingHelper saved = new LanguageSettingHelper(ReadSettings());
            Assert.Equal(36, saved.CommandCharacter);
            Assert.Equal(CodePage.Windows1252, saved.CodePage);
        }

        [Fact]
        public void SerialSettingsAreSavedOverTheNetwork()
        {
            SettingsInfo current = ReadSettings();
            SettingsInfo original = (SettingsInfo)current.Clone();
            ComSettingHelper serial = new ComSettingHelper(current);
            serial.BaudRate = BaudRate.BAUDRATE_9600;
            serial.Parity = Parity.Even;
            serial.DataBits = 7;
            string command = new SettingCommandGenerator().GenerateCommand(original, current);

            // Unlike SavePrinterSettingTask, this task also takes the serial values alongside the
            // command; here it goes over the network device.
            Run(new SaveCOMSettingTask(_device, command, serial.BaudRate, serial.Parity, (byte)serial.DataBits, serial.StopBits));

            ComSettingHelper saved = new ComSettingHelper(ReadSettings());
            Assert.Equal(BaudRate.BAUDRATE_9600, saved.BaudRate);
            Assert.Equal(Parity.Even, saved.Parity);
            Assert.Equal(7, saved.DataBits);
        }

        [Fact]
        public void FontsAreListedAddedAndDeleted()
        {
            string fontFile = Path.Combine(Path.GetTempPath(), "StandInTestFont.ttf");
            // The file is eight bytes long, which gives the Size of "8" asserted below. The listed
            // name is the file name.
            File.WriteAllBytes(fontFile, new byte[] { 0, 1, 0, 0, 10, 13, 60, 62 });

            // The first element of the font task's object[] is the PrinterFile array; it is empty
            // before anything is added.
            Assert.Empty((PrinterFile[])((object[])Run(new GetPrinterFontsTask(_device)))[0]);
            Run(new AddPrinterFontTask(_device, fontFile));
            PrinterFile font = ((PrinterFile[])((object[])Run(new GetPrinterFontsTask(_device)))[0]).Single();
            Assert.Equal("StandInTestFont.ttf", font.Name);
            Assert.Equal("8", font.Size);
            Run(new DeletePrinterFontTask(_device, font));
            Assert.Empty((PrinterFile[])((object[])Run(new GetPrinterFontsTask(_device)))[0]);
        }

        [Fact]
        public void LabelsAreFedAndTheConfigurationPageIsPrinted()
        {
            // These tasks return nothing to check, so each passes as long as it does not throw.
            Run(new FeedLabelTask(_device));
            Run(new TestFeedTask(_device));
            Run(new PrinterConfigPageTask(_device));
        }

        [Fact]
        public void TheNetworkSearchFindsThePrinter()
        {
            // Points the search at loopback and at the UdpPort of _printer. The port goes through
            // the settings indexer.
            Settings.Default.SEARCH_PACKAGE_ADDRESS = IPAddress.Loopback.ToString();
            Settings.Default["SEARCH_PACKAGE_PORT"] = _printer.UdpPort;
            SearchNetworkPrintersTask search = new SearchNetworkPrintersTask();

            search.Work();

            Assert.Contains(IPAddress.Loopback, search.Printers);
        }
    }
}
