/*
 * Holds the text of the printer commands and the regular expressions that recognise their replies.
 * Most commands are a DevInfo XML element with an Action attribute, ending in a newline. The HCD
 * query is instead an escape sequence ending in CR LF. Response constants used as patterns go to
 * PrinterAccessor.ReadResponse, which compiles them with RegexOptions.Singleline, so "." also
 * spans line breaks in multi-line replies. Constants containing {0} or {1} are composite-format
 * strings whose slots take the value being sent, such as a path, size or language.
 */
using System;

namespace DallaTix
{
    /// <summary>
    /// Defines constants for printer commands.
    /// </summary>
    public class Commands
    {
        #region HCD

        /// <summary>
        /// HCD command.
        /// </summary>
        public const string HCDQuery = "\x1b{_CLC:HCD}" + "\r\n";

        /// <summary>
        /// HCD response pattern,.
        /// </summary>
        public const string HCDResponse = ".*Connected";

        /// <summary>
        /// HCD response indicating the printer is connected.
        /// </summary>
        public const string HCDGoodResponse = "Connected";
        #endregion

        #region SystemInfo

        /// <summary>
        /// Get system information command.
        /// </summary>
        public const string SystemInfoQuery = "<DevInfo Action=\"SYSTEMINFO\"></DevInfo>" + "\n";

        /// <summary>
        /// SystemInfo response pattern
        /// </summary>
        public const string SystemInfoResponse = "<DevInfo Action=\"SYSTEMINFO\" Status=\"OK\">.+</DevInfo>";

        #endregion

        #region Request connect

        /// <summary>
        /// RequestConnect command.
        /// </summary>
        public const string RequestConnectQuery = "<DevInfo Action=\"RQ_CONN\"></DevInfo>" + "\n";

        /// <summary>
        /// RequestConnect response pattern.
        /// </summary>
        public const string RequestConnectResponse = "<DevInfo Action=\"ACK_CONN\" Status=\".+\"></DevInfo>";

        /// <summary>
        /// RequestConnect good response.
        /// </summary>
        public const string RequestConnectGoodResponse = "<DevInfo Action=\"ACK_CONN\" Status=\"OK\"></DevInfo>";

        #endregion

        #region GetConfigSchema

        /// <summary>
        /// GetConfigSchema command.
        /// </summary>
        public const string GetConfigSchemaQuery = "<DevInfo Action=\"GetConfigSchema\"></DevInfo>\n";

        /// <summary>
        /// GetConfigSchema response pattern.
        /// </summary>
        public const string GetConfigSchemaResponse = "<DevInfo Action=\"GetConfigSchema\" Status=\"OK\">.+</DevInfo>";

        /// <summary>
        /// Filter pattern of ConfigSchema.
        /// </summary>
        public const string ConfigSchemaFilterPattern = "<DevInfo Action=\"GetConfigSchema\" Status=\"OK\">(?<schema>.+)</DevInfo>";

        /// <summary>
        /// End of GetConfigSchema response.
        /// </summary>
        public const string EndofGetConfigSchemaResponse = "</DevInfo>";

        #endregion

        #region GetConfig

        /// <summary>
        /// GetConfig command.
        /// </summary>
        public const string GetConfigQuery = "<DevInfo Action=\"GetConfig\"><Group Name=\"Printer Settings\"></Group></DevInfo>" + "\n";

        /// <summary>
        /// GetConfig response pattern.
        /// </summary>
        public const string GetConfigRepsonse = "<DevInfo Action=\"GetConfig\" Status=\"OK\">.+</DevInfo>";

        /// <summary>
        /// Get serial settings command.
        /// </summary>
        public const string GetSerialSettingsQuery = "<DevInfo Action=\"GetConfig\"><Group Name=\"Printer Settings\"><Group Name=\"Communications\"><Group Name=\"Serial\"></Group></Group></Group></DevInfo>" + "\n";

        /// <summary>
        /// Get media settings command.
        /// </summary>
        public const string GetMediaSettingsQuery = "<DevInfo Action=\"GetConfig\"><Group Name=\"Printing\"><Group Name=\"Media\"></Group></Group></DevInfo>" + "\n";

        /// <summary>
        /// Asks only for the IPv4 group, nested under Printer Settings, Communications and
        /// Ethernet; the reply is matched with GetConfigRepsonse.
        /// </summary>
        public const string GetEthernetSettingsQuery = "<DevInfo Action=\"GetConfig\"><Group Name=\"Printer Settings\"><Group Name=\"Communications\"><Group Name=\"Ethernet\"><Group Name=\"IPv4\"></Group></Group></Group></Group></DevInfo>" + "\n";

        #endregion

        #region SetConfig

        /// <summary>
        /// SetConfig command.
        /// </summary>
        public const string SetConfigQuery = "<DevInfo Action=\"SetConfig\">{0}</DevInfo>" + "\n";

        /// <summary>
        /// SetConfig response pattern.
        /// </summary>
        public const string SetConfigResponse = "<DevInfo Action=\"SetConfig\" Status=\".+\"></DevInfo>";

        #endregion

        #region TransferFile

        /// <summary>
        /// {0} takes the file path on the printer to transfer.
        /// </summary>
        public const string TransferFileQuery = "<DevInfo Action=\"TransferFile\"><FilePath>{0}</FilePath></DevInfo>" + "\n";

        /// <summary>
        /// Has no regex metacharacters apart from the literal dot-free text, so as a pattern it
        /// matches only this exact reply with Status OK.
        /// </summary>
        public const string TransferFileResponse = "<DevInfo Action=\"RQ_DATA\" Status=\"OK\"></DevInfo>";

        /// <summary>
        /// Matches a TransferFile reply whose status starts with ERR, such as Status="ERR" followed
        /// by any further text.
        /// </summary>
        public const string TransferFileError = "<DevInfo Action=\"TransferFile\" Status=\"ERR.+\"></DevInfo>";

        #endregion

        #region ReceiveData

        /// <summary>
        /// Acknowledgement sent to request the next data packet.
        /// </summary>
        public const string ReceiveDataQuery = "<DevInfo Action=\"ACK_DATA\"></DevInfo>" + "\n";

        /// <summary>
        /// A loose check that a PACKET element arrived; DataPacketPattern then pulls out its
        /// fields.
        /// </summary>
        public const string ReceiveDataResponse = "<DevInfo Action=\"PACKET\" Sequence=\".+</DevInfo>";

        /// <summary>
        /// Parses a packet into named groups: sequence, total, size, crc and data.
        /// </summary>
        public const string DataPacketPattern = "<DevInfo Action=\"PACKET\"" +
                                                " Sequence=\"(?<sequence>\\d+)\"" +
                                                " Total=\"(?<total>\\d+)\" " +
                                                "Size=\"(?<size>\\d+)\" " +
                                                "CRC=\"(?<crc>\\w+)\">(?<data>.+)</DevInfo>";

        #endregion

        #region ShellCommand

        /// <summary>
        /// {0} takes the command text placed inside the Command element.
        /// </summary>
        public const string ShellCommandQuery = "<DevInfo Action=\"ShellCommand\"><Command>{0}</Command></DevInfo>" + "\n";

        /// <summary>
        /// Accepts only an OK status with a non-empty body; because ".+" is greedy with Singleline,
        /// the match runs to the last &lt;/DevInfo&gt; read so far.
        /// </summary>
        public const string ShellCommandResponse = "<DevInfo Action=\"ShellCommand\" Status=\"OK\">.+</DevInfo>";

        #endregion

        #region EndSession

        /// <summary>
        /// Unlike EndSessionQuery, this text stops after the Action attribute and has no
        /// "&gt;&lt;/DevInfo&gt;" before the newline.
        /// </summary>
        public const string EndSessionForNoResponseCmd = "<DevInfo Action=\"END_CONN\" " + "\n";
        /// <summary>
        /// Closes the session with a complete element.
        /// </summary>
        public const string EndSessionQuery = "<DevInfo Action=\"END_CONN\"></DevInfo>" + "\n";

        /// <summary>
        /// Accepts any element starting with "&lt;Dev" that has whitespace before a Status
        /// attribute with any quoted value, so both OK and error replies end the wait.
        /// </summary>
        public const string EndSessionResponse = "<Dev.+\\s+Status=\".+\"></DevInfo>";
        #endregion

        #region UploadFile

        /// <summary>
        /// {0} is the destination path and {1} the size announced before the data is sent.
        /// </summary>
        public const string UploadFileRequestQuery = "<DevInfo Action=\"UploadFile\"><FilePath>{0}</FilePath><Size>{1}</Size></DevInfo>" + "\n";

        /// <summary>
        /// Accepts a reply for any Action with any attributes, so the caller has to inspect the
        /// status itself.
        /// </summary>
        public const string UploadFileResponse = "<DevInfo Action=.+></DevInfo>";

        #endregion

        #region UploadFW
        /// <summary>
        /// Same layout as the file upload request: {0} path, {1} size.
        /// </summary>
        public const string UploadFWRequestQuery = "<DevInfo Action=\"UploadFirmware\">" +
                                                        "<FilePath>{0}</FilePath><Size>{1}</Size></DevInfo>" +
                                                        "\n";

        /// <summary>
        /// Like UploadFileResponse, this matches any DevInfo reply, whatever its action or status.
        /// </summary>
        public const string UploadFWResponse = "<DevInfo Action=.+></DevInfo>";
        #endregion

        #region FactoryDefault

        /// <summary>
        /// {0} is inserted as the element's inner content.
        /// </summary>
        public const string FactoryDefaultQuery = "<DevInfo Action=\"FactoryDefault\">{0}</DevInfo>" + "\n";

        /// <summary>
        /// Waits for a Message element rather than a Status attribute.
        /// </summary>
        public const string FactoryDefaultResponse = "<DevInfo Action=\"FactoryDefault\"><Message>.+</Message></DevInfo>";

        #endregion

        #region Restart

        /// <summary>
        /// No reply pattern is defined for restart.
        /// </summary>
        public const string RestartQuery = "<DevInfo Action=\"Restart\"></DevInfo>" + "\n";

        #endregion

        #region TestFeed

        /// <summary>
        /// The Action value is spelled "Testfeed", and replies are matched with that same spelling.
        /// </summary>
        public const string TestFeedQuery = "<DevInfo Action=\"Testfeed\"></DevInfo>" + "\n";

        /// <summary>
        /// Status=.+ has no quotes in the pattern, so any quoted status value and any further
        /// attributes match.
        /// </summary>
        public const string TestFeedResponse = "<DevInfo Action=\"Testfeed\" Status=.+></DevInfo>";

        #endregion

        #region FeedLabel

        /// <summary>
        /// Feeds one label.
        /// </summary>
        public const string FeedLabelQuery = "<DevInfo Action=\"FeedLabel\"></DevInfo>" + "\n";

        /// <summary>
        /// Like TestFeedResponse, this matches any status.
        /// </summary>
        public const string FeedLabelResponse = "<DevInfo Action=\"FeedLabel\" Status=.+></DevInfo>";

        #endregion

        #region PrintConfig

        /// <summary>
        /// Prints the built-in label named basic_config.
        /// </summary>
        public const string PrintConfigQuery = "<DevInfo Action=\"Testlabel\"><Label>basic_config</Label></DevInfo>" + "\n";

        /// <summary>
        /// Matches any status of the Testlabel reply.
        /// </summary>
        public const string PrintConfigResponse = "<DevInfo Action=\"Testlabel\" Status=.+></DevInfo>";
        #endregion

        #region SetLocalization

        /// <summary>
        /// {0} takes the language name.
        /// </summary>
        public const string SetLocalizationQuery = "<DevInfo Action=\"SetLocalization\"><Language>{0}</Language></DevInfo>" + "\n";

        /// <summary>
        /// Exact text of a successful reply, for comparing with what SetLocalizationResponse
        /// matched.
        /// </summary>
        public const string SetLocalizationGoodResponse = "<DevInfo Action=\"SetLocalization\" Status=\"OK\"></DevInfo>";

        /// <summary>
        /// Matches any quoted status, so both success and failure end the wait.
        /// </summary>
        public const string SetLocalizationResponse = "<DevInfo Action=\"SetLocalization\" Status=\".+\"></DevInfo>";

        #endregion

        #region PrepareUpgradeResource

        /// <summary>
        /// Asks the printer to prepare a resource upgrade; the reply names a path.
        /// </summary>
        public const string PrepareUpgradeResourceQuery = "<DevInfo " +
                                                         "Action=\"UpgradeResource\">" +
                                                         "<ResourceName>Prepare</ResourceName>" +
                                                         "</DevInfo>" +
                                                         "\n";

        /// <summary>
        /// The unnamed group (.+) captures the Path element's text as group 1, for example
        /// "/tmp/res" from &lt;Path&gt;/tmp/res&lt;/Path&gt;.
        /// </summary>
        public const string PrepareUpgradeResourceResponse = "<DevInfo Action=\"UpgradeResource\" Status=\".+\"><Path>(.+)</Path></DevInfo>";

        #endregion

        #region GetFiles

        /// <summary>
        /// {0} is the file Type attribute, for example Font.
        /// </summary>
        public const string GetFilesQuery = "<DevInfo Action=\"GetFiles\">" +
                                            "<File Type=\"{0}\">" +
                                            "</File></DevInfo>" +
                                            "\n";


        /// <summary>
        /// ".*" allows an empty body, so a reply listing no files still matches.
        /// </summary>
        public const string GetFilesResponse = "<DevInfo Action=\"GetFiles\" Status=\".+\">.*</DevInfo>";
        #endregion

        #region UploadSingleFileToPrinter

        /// <summary>
        /// {0} is the file type and {1} the path of a file already on the printer.
        /// </summary>
        public const string InstallFileQuery = "<DevInfo Action=\"InstallFiles\">" +
                                               "<File Type=\"{0}\" Path=\"{1}\">" +
                                               "</File></DevInfo>" +
                                               "\n";


        /// <summary>
        /// Matches any status of the InstallFiles reply.
        /// </summary>
        public const string InstallFileResponse = "<DevInfo Action=\"InstallFiles\" Status=.+></DevInfo>";
        #endregion

        #region DeleteFont

        /// <summary>
        /// All="False" limits deletion to the single font whose path fills {0}.
        /// </summary>
        public const string DeleteFontQuery = "<DevInfo Action=\"DeleteFiles\" All=\"False\">" +
                                               "<File Type=\"Font\" Path=\"{0}\">" +
                                               "</File></DevInfo>" +
                                               "\n";


        /// <summary>
        /// Matches any status of the DeleteFiles reply.
        /// </summary>
        public const string DeleteFontResponse = "<DevInfo Action=\"DeleteFiles\" Status=.+></DevInfo>";
        #endregion
    }
}
