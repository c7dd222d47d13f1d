/*
 * Tests the classes that turn printer XML into settings and back. It works on settings trees built
 * in memory by TestSettings, with no device involved. Covered here are ResponsePackage parsing,
 * the SetConfig XML that SettingCommandGenerator builds from two snapshots, unit conversion and
 * range checks in PrinterSettingHelper, the printer codes ComSettingHelper reads and writes, and
 * how ConfigSchema orders enumerations and keeps parameters. The unit expectations work at 8 dots
 * per millimetre and 203 per inch.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using System.Xml;
using Xunit;

namespace DallaTix.Tests.Rules
{
    /// <summary>
    /// Builds a settings tree holding only the given fields, each Group and Field named after the
    /// parts of its SettingsInfoType path.
    /// </summary>
    internal static class TestSettings
    {
        /// <summary>
        /// GetNodeName gives a comma-separated path. Every part but the last becomes a Group and
        /// the last becomes a Field. An existing child with the same tag and Name is reused, so
        /// fields sharing a path prefix share groups, and the first part becomes the document root.
        /// The finished XML reaches SettingsInfo as text.
        /// </summary>
        public static SettingsInfo Create(params (SettingsInfoType Type, string Value)[] fields)
        {
            XmlDocument document = new XmlDocument();
            foreach (var field in fields)
            {
                string[] names = field.Type.GetNodeName().Split(',');
                XmlNode parent = document;
                for (int i = 0; i < names.Length; i++)
                {
                    string tag = i < names.Length - 1 ? "Group" : "Field";
                    // The XPath is relative to parent, so only direct children are matched. A
                    // same-named Group under another parent gets its own node.
                    XmlNode node = parent.SelectSingleNode(tag + "[@Name='" + names[i] + "']");
                    if (node == null)
                    {
                        XmlElement element = document.CreateElement(tag);
                        element.SetAttribute("Name", names[i]);
                        node = parent.AppendChild(element);
                    }
                    parent = node;
                }
                // Setting InnerText on the Field replaces any value an earlier entry with the same
                // path gave it, so the last entry wins.
                parent.InnerText = field.Value;
            }
            return new SettingsInfo(document.OuterXml);
        }
    }

    public class ResponsePackageTests
    {
        [Fact]
        public void UnquotedStatusIsReadAndMessageWrapperIsStripped()
        {
            // The Status value has no quotes, which is not well-formed XML, yet it is still
            // expected to read as "OK". Data holds the Message text without its tags.
            ResponsePackage package = new ResponsePackage(
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<DevInfo Action=\"UpgradeResource\" Status=OK><Message>Upgrading the resource</Message></DevInfo>");

            Assert.Equal("UpgradeResource", package.Action);
            Assert.Equal("OK", package.Status);
            Assert.Equal("Upgrading the resource", package.Data);

            // Content other than a Message element stays in Data with its tags, and a reply with
            // no Status throws.
            Assert.Equal("<Path>/upload</Path>", new ResponsePackage("<DevInfo Action=\"UpgradeResource\" Status=\"OK\"><Path>/upload</Path></DevInfo>").Data);
            Assert.ThrowsAny<Exception>(() => new ResponsePackage("<DevInfo Action=\"UpgradeResource\"><Message>Upgrading the resource</Message></DevInfo>"));
        }

        [Fact]
        public void UnclosedIconAndImagePathsAreDropped()
        {
            ResponsePackage package = new ResponsePackage(
                "<DevInfo Action=\"SYSTEMINFO\" Status=\"OK\"><PrinterName>DM-800D</PrinterName><PrinterIconPath>C:\\icon.png<PrinterIconPath><PrinterImagePath>C:\\image.png<PrinterImagePath></DevInfo>");

            // Both path tags are left unclosed, and the expected Data keeps only the PrinterName
            // element.
            Assert.Equal("<PrinterName>DM-800D</PrinterName>", package.Data);
        }
    }

    public class SettingCommandGeneratorTests
    {
        /// <summary>
        /// A shared baseline: each test clones it before changing any field.
        /// </summary>
        private static readonly SettingsInfo _original = TestSettings.Create(
            (SettingsInfoType.PrintSpeed, "3"),
            (SettingsInfoType.PrintDarkness, "50"),
            (SettingsInfoType.MediaWidth, "104"),
            (SettingsInfoType.MediaLength, "100"),
            (SettingsInfoType.BaudRate, "6"),
            (SettingsInfoType.TopOfForm, "1"),
            (SettingsInfoType.CommandCharacter, "126"));

        [Fact]
        public void ChangedSettingsNestIntoOneSetConfigWithSharedGroups()
        {
            SettingsInfo changed = (SettingsInfo)_original.Clone();
            changed[SettingsInfoType.PrintDarkness] = "60";
            changed[SettingsInfoType.MediaWidth] = "100";
            changed[SettingsInfoType.MediaLength] = "50";
            changed[SettingsInfoType.BaudRate] = "7";

            // The four changed fields appear once each under a single SetConfig. Printing, Media
            // and Print Area are written once even though several changed fields sit inside them.
            // Unchanged fields such as PrintSpeed are left out, and the command ends with a
            // newline.
            Assert.Equal(
                "<DevInfo Action=\"SetConfig\"><Group Name=\"Printer Settings\"><Group Name=\"Printing\">"
                + "<Group Name=\"Print Quality\"><Field Name=\"Darkness\">60</Field></Group>"
                + "<Group Name=\"Media\"><Group Name=\"Print Area\"><Field Name=\"Media Width\">100</Field><Field Name=\"Media Length\">50</Field></Group></Group>"
                + "</Group><Group Name=\"Communications\"><Group Name=\"Serial\"><Group Name=\"COM1\"><Field Name=\"Baud Rate\">7</Field></Group></Group></Group>"
                + "</Group></DevInfo>\n",
                new SettingCommandGenerator().GenerateCommand(_original, changed));
        }

        [Fact]
        public void GroupsOfTheSameNameUnderDifferentParentsStaySeparate()
        {
            SettingsInfo changed = (SettingsInfo)_original.Clone();
            changed[SettingsInfoType.TopOfForm] = "2";
            changed[SettingsInfoType.CommandCharacter] = "94";

            // Top of Form and Command Character each sit in a group named General Settings, but
            // one is under ESim and the other under ZSim. Groups therefore merge by full path, not
            // by name alone.
            Assert.Equal(
                "<DevInfo Action=\"SetConfig\"><Group Name=\"Printer Settings\"><Group Name=\"Languages\">"
                + "<Group Name=\"ESim\"><Group Name=\"General Settings\"><Field Name=\"Top of Form\">2</Field></Group></Group>"
                + "<Group Name=\"ZSim\"><Group Name=\"General Settings\"><Field Name=\"Command Character\">94</Field></Group></Group>"
                + "</Group></Group></DevInfo>\n",
                new SettingCommandGenerator().GenerateCommand(_original, changed));
        }

        [Fact]
        public void NothingChangedGivesEmptyCommandAndReuseCarriesNothingOver()
        {
            SettingsInfo changed = (SettingsInfo)_original.Clone();
            changed[SettingsInfoType.PrintSpeed] = "5";
            SettingCommandGenerator generator = new SettingCommandGenerator();

            // Equal snapshots give an empty string, not an empty SetConfig element.
            Assert.Equal("", generator.GenerateCommand(_original, (SettingsInfo)_original.Clone()));
            string command = generator.GenerateCommand(_original, changed);
            Assert.Contains("<Field Name=\"Print Speed\">5</Field>", command);
            // Reusing one generator carries nothing over between calls. Changed compared with
            // itself is empty, and repeating the first diff yields the same text.
            Assert.Equal("", generator.GenerateCommand(changed, changed));
            Assert.Equal(command, generator.GenerateCommand(_original, changed));
        }
    }

    public class SettingHelperTests
    {
        /// <summary>
        /// {0} is filled with the Unit attribute, which sets the helper's DeviceUnit.
        /// </summary>
        private const string MEDIA_LENGTH_SCHEMA =
            "<ConfigSchema><Group Name=\"Printer Settings\" DisplayName=\"Printer Settings\"><Group Name=\"Printing\" DisplayName=\"Printing\">"
            + "<Group Name=\"Media\" DisplayName=\"Media\"><Group Name=\"Print Area\" DisplayName=\"Print Area\">"
            + "<Field Name=\"Media Length\" Type=\"Float\" DisplayName=\"Media Length\" Default=\"100\" Unit=\"{0}\"></Field>"
            + "</Group></Group></Group></Group></ConfigSchema>";

        /// <summary>
        /// Culture is pinned for each instance, since one test switches to de-DE part way through.
        /// </summary>
        public SettingHelperTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Builds a schema that knows only Media Length, with the given unit, so DeviceUnit follows
        /// the unit argument.
        /// </summary>
        private static PrinterSettingHelper CreateHelper(SettingsInfo settings, string unit)
        {
            ConfigSchema schema = new ConfigSchema();
            schema.SetSettingInfo(settings);
            schema.Parse(string.Format(MEDIA_LENGTH_SCHEMA, unit));
            return new PrinterSettingHelper(settings, schema);
        }

        [Fact]
        public void SizeStoredInMillimetresIsShownInEveryDisplayUnit()
        {
            // The stored value is expected to snap to whole dots. 10.06 mm is 80.48 dots, kept as
            // 80, which shows as "10.00" mm, "80" dots and 80/203 ≈ "0.39" in.
            PrinterSettingHelper helper = CreateHelper(TestSettings.Create((SettingsInfoType.MediaLength, "10.06")), "mm");

            Assert.Equal(UnitType.mm, helper.DeviceUnit);
            Assert.Equal("10.00", helper.MediaLength);
            helper.DisplayUnit = UnitType.Dot;
            Assert.Equal("80", helper.MediaLength);
            helper.DisplayUnit = UnitType.Inch;
            Assert.Equal("0.39", helper.MediaLength);
        }

        [Fact]
        public void ValueSetInDisplayUnitIsStoredInDeviceUnit()
        {
            SettingsInfo settings = TestSettings.Create((SettingsInfoType.MediaLength, "10"), (SettingsInfoType.MediaWidth, "10"));
            PrinterSettingHelper millimetres = CreateHelper(settings, "mm");
            millimetres.DisplayUnit = UnitType.Inch;
            // 1 in is 203 dots, stored as 203/8 = 25.375 mm. 81 dots are stored as 81/8 = 10.125
            // mm.
            millimetres.MediaLength = "1";
            millimetres.DisplayUnit = UnitType.Dot;
            millimetres.MediaWidth = "81";

            Assert.Equal("25.375", settings[SettingsInfoType.MediaLength]);
            Assert.Equal("10.125", settings[SettingsInfoType.MediaWidth]);

            // With inches as the device unit, 406 dots are 406/203 = 2 in. With a null schema the
            // device unit is dots, so 10 mm is stored as 80.
            PrinterSettingHelper inches = CreateHelper(settings, "in.");
            inches.DisplayUnit = UnitType.Dot;
            inches.MediaLength = "406";
            PrinterSettingHelper dots = new PrinterSettingHelper(settings, null);
            dots.DisplayUnit = UnitType.mm;
            dots.MediaWidth = "10";

            Assert.Equal("2", settings[SettingsInfoType.MediaLength]);
            Assert.Equal("80", settings[SettingsInfoType.MediaWidth]);

            // The printer's values keep a decimal point whatever the user's culture.
            settings[SettingsInfoType.MediaLength] = "25.375";
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Under de-DE, 82 dots are still stored with a point as 82/8 = 10.25. The display
                // unit is still Dot, so 25.375 mm reads back as 25.375 × 8 = 203.
                millimetres.MediaWidth = "82";
                Assert.Equal("10.25", settings[SettingsInfoType.MediaWidth]);
                Assert.Equal("203", millimetres.MediaLength);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            }
        }

        [Fact]
        public void OutOfRangeValuesThrowAndLeaveTheSettingUnchanged()
        {
            SettingsInfo settings = TestSettings.Create((SettingsInfoType.MediaWidth, "50"), (SettingsInfoType.PrintDarkness, "50"));
            PrinterSettingHelper helper = CreateHelper(settings, "mm");

            // A width above 108 mm or below zero throws in every display unit. Darkness rejects 0
            // and 101.
            Assert.ThrowsAny<Exception>(() => helper.MediaWidth = "108.1");
            Assert.ThrowsAny<Exception>(() => helper.MediaWidth = "-0.1");
            helper.DisplayUnit = UnitType.Inch;
            Assert.ThrowsAny<Exception>(() => helper.MediaWidth = "-0.003");
            helper.DisplayUnit = UnitType.Dot;
            Assert.ThrowsAny<Exception>(() => helper.MediaWidth = "-1");
            Assert.ThrowsAny<Exception>(() => helper.PrintDarkness = 0);
            Assert.ThrowsAny<Exception>(() => helper.PrintDarkness = 101);
            // A rejected value leaves the stored text as it was.
            Assert.Equal("50", settings[SettingsInfoType.MediaWidth]);
            Assert.Equal("50", settings[SettingsInfoType.PrintDarkness]);

            // 864 dots are exactly 108 mm, which is accepted. Both darkness ends, 1 and 100, are
            // accepted too.
            helper.MediaWidth = "864";
            helper.PrintDarkness = 1;
            Assert.Equal("108", settings[SettingsInfoType.MediaWidth]);
            helper.PrintDarkness = 100;
            Assert.Equal("100", settings[SettingsInfoType.PrintDarkness]);
        }
    }

    public class ComSettingHelperTests
    {
        /// <summary>
        /// Fixes EnqAck, data bits, parity and stop bits so that only the three flow-control codes
        /// vary between calls.
        /// </summary>
        private static ComSettingHelper CreateHelper(string hardware, string xonXoffFrom, string xonXoffTo)
        {
            return new ComSettingHelper(TestSettings.Create(
                (SettingsInfoType.Hardware, hardware),
                (SettingsInfoType.EnqAck, "1"),
                (SettingsInfoType.XonXoffFrom, xonXoffFrom),
                (SettingsInfoType.XonXoffTo, xonXoffTo),
                (SettingsInfoType.DataBits, "2"),
                (SettingsInfoType.Parity, "3"),
                (SettingsInfoType.StopBits, "1")));
        }

        [Fact]
        public void FlowControlCodesAreReadAndWrittenBothWays()
        {
            // Codes are given as (Hardware, XonXoffFrom, XonXoffTo). (2,2,2) is Both, (2,2,1) is
            // Hardware, (1,2,2) is Software and (1,1,2) is None, so software flow needs both
            // XonXoff codes at "2".
            Assert.Equal(ControlFlow.Both, CreateHelper("2", "2", "2").FlowControl);
            Assert.Equal(ControlFlow.Hardware, CreateHelper("2", "2", "1").FlowControl);
            Assert.Equal(ControlFlow.Software, CreateHelper("1", "2", "2").FlowControl);
            Assert.Equal(ControlFlow.None, CreateHelper("1", "1", "2").FlowControl);

            ComSettingHelper helper = CreateHelper("1", "1", "1");
            // Each value written must read back the same, which checks that the setter keeps all
            // three codes consistent.
            foreach (ControlFlow flow in new[] { ControlFlow.Both, ControlFlow.Hardware, ControlFlow.Software, ControlFlow.None })
            {
                helper.FlowControl = flow;
                Assert.Equal(flow, helper.FlowControl);
            }
        }

        [Fact]
        public void DataBitsParityAndStopBitsUseThePrinterCodes()
        {
            SettingsInfo settings = TestSettings.Create(
                (SettingsInfoType.DataBits, "1"), (SettingsInfoType.Parity, "2"), (SettingsInfoType.StopBits, "2"));
            ComSettingHelper helper = new ComSettingHelper(settings);

            // Printer codes here: data bits 1 is 7 and 2 is 8; parity 1 is Even and 2 is Odd; stop
            // bits 1 is One and 2 is Two.
            Assert.Equal(7, helper.DataBits);
            Assert.Equal(Parity.Odd, helper.Parity);
            Assert.Equal(StopBits.Two, helper.StopBits);

            helper.DataBits = 8;
            helper.Parity = Parity.Even;
            helper.StopBits = StopBits.One;
            Assert.Equal("2", settings[SettingsInfoType.DataBits]);
            Assert.Equal("1", settings[SettingsInfoType.Parity]);
            Assert.Equal("1", settings[SettingsInfoType.StopBits]);

            // Mark is written as code 3, but that code is expected to read back as None.
            helper.Parity = Parity.Mark;
            Assert.Equal("3", settings[SettingsInfoType.Parity]);
            Assert.Equal(Parity.None, helper.Parity);
        }
    }

    public class ConfigSchemaTests
    {
        [Fact]
        public void EnumerationsAreSortedByPositionAndUnknownDisplayPathsDropped()
        {
            SettingsInfo settings = TestSettings.Create(
                (SettingsInfoType.PrintSpeed, "3"), (SettingsInfoType.PrintMethod, "1"), (SettingsInfoType.MediaLength, "100"));
            ConfigSchema schema = new ConfigSchema();
            schema.SetSettingInfo(settings);
            schema.Parse(
                "<ConfigSchema><Group Name=\"Printer Settings\" DisplayName=\"Printer Settings\"><Group Name=\"Printing\" DisplayName=\"Printing\">"
                + "<Group Name=\"Print Quality\" DisplayName=\"Print Quality\"><Field Name=\"Print Speed\" Type=\"String\" DisplayName=\"Print Speed\" Default=\"3\">"
                + "<Enumeration Position=\"2\" DisplayValue=\"100 mm/s\" Value=\"3\"></Enumeration>"
                + "<Enumeration Position=\"0\" DisplayValue=\"50 mm/s\" Value=\"1\"></Enumeration>"
                + "<Enumeration Position=\"1\" DisplayValue=\"75 mm/s\" Value=\"2\"></Enumeration>"
                + "</Field></Group>"
                + "<Group Name=\"Media\" DisplayName=\"Paper\"><Field Name=\"Print Method\" Type=\"String\" DisplayName=\"Print Method\" Default=\"1\">"
                + "<Enumeration Position=\"0\" DisplayValue=\"Direct Thermal\" Value=\"1\"></Enumeration>"
                + "</Field><Group Name=\"Print Area\" DisplayName=\"Print Area\">"
                + "<Field Name=\"Media Length\" Type=\"Float\" DisplayName=\"Media Length\" Default=\"100\" Unit=\"mm\"></Field>"
                + "</Group></Group></Group></Group></ConfigSchema>");

            // The enumerations arrive out of order and are expected sorted by Position, with
            // display and field values reordered alongside. Value takes the "3" held in settings.
            EnumeratedParameter speed = Assert.IsType<EnumeratedParameter>(schema.GetParameter(SettingsInfoType.PrintSpeed));
            Assert.Equal(new[] { "0", "1", "2" }, speed.Positions);
            Assert.Equal(new[] { "50 mm/s", "75 mm/s", "100 mm/s" }, speed.EnumeratedValues);
            Assert.Equal(new[] { "1", "2", "3" }, speed.EnumeratedFieldValues);
            Assert.Equal("3", speed.Value);

            // The Media group carries DisplayName "Paper" rather than its Name, and Print Method
            // inside it is expected to give no parameter. GetUnit still returns the Media Length
            // unit.
            Assert.Null(schema.GetParameter(SettingsInfoType.PrintMethod));
            Assert.Equal("mm", schema.GetUnit());
        }
    }
}
