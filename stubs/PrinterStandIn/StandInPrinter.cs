// Stand-in for the DM-800D printer, not the printer's firmware: it answers the XML commands DallaTix
// sends over TCP, one command per connection, from state kept in memory, and the UDP search.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace PrinterStandIn
{
    /// <summary>
    /// Plays a DM-800D printer on 127.0.0.1. Every TCP connection carries one command up to "\n"
    /// (after an upload request, exactly the announced number of raw bytes); the answer is sent and
    /// the connection is left for the client to close. Settings start from config.xml and the
    /// schema from schema.xml, both beside the assembly.
    /// </summary>
    public class StandInPrinter : IDisposable
    {
        #region Constants

        public const int DefaultPort = 9100;

        /// <summary>
        /// The port and content a network search sends its datagram with.
        /// </summary>
        public const int SearchPort = 48899;
        private const string SEARCH_CONTENT = "www.usr.cn";

        private const string ENGLISH = "English";
        private const string CHINESE = "Chinese (Simplified)";
        private const string UPLOAD_FOLDER = "/upload";
        private const string MAC_ADDRESS = "00:00:5E:00:53:01";
        private const string ODOMETER = "Printer Settings,System Settings,Maintenance Alerts,Odometer (Printer)";
        private const int READ_TIMEOUT = 30000;

        #endregion

        #region Fields

        private readonly string _dataFolder;
        private readonly XElement _schema;
        private XElement _settings;
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        private readonly List<string> _fonts = new List<string>();
        private string _language = ENGLISH;
        private bool _connected;

        private string _uploadAction;
        private string _uploadPath;
        private int _uploadSize;

        private TcpListener _listener;
        private UdpClient _udp;
        private volatile bool _stopped;

        #endregion

        #region Properties

        /// <summary>
        /// The TCP port listened on, also when started on port 0.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// The UDP port the search is answered on.
        /// </summary>
        public int UdpPort { get; private set; }

        /// <summary>
        /// Where each command received is written; null writes nothing.
        /// </summary>
        public TextWriter Log { get; set; }

        #endregion

        #region Public methods

        public StandInPrinter()
        {
            _dataFolder = AppDomain.CurrentDomain.BaseDirectory;
            _schema = XElement.Load(Path.Combine(_dataFolder, "schema.xml"));
            Reset();
        }

        /// <summary>
        /// Listens on 127.0.0.1: TCP on port, UDP search on udpPort; 0 picks a free port.
        /// </summary>
        public void Start(int port, int udpPort = SearchPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            UdpPort = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(SearchLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _stopped = true;
            if (_listener != null)
            {
                _listener.Stop();
            }
            if (_udp != null)
            {
                _udp.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        #endregion

        #region Connections

        /// <summary>
        /// Serves the connections one after another, so an upload's data is the next connection.
        /// </summary>
        private void AcceptLoop()
        {
            while (!_stopped)
            {
                try
                {
                    using (TcpClient client = _listener.AcceptTcpClient())
                    {
                        Serve(client.GetStream());
                    }
                }
                catch (Exception e)
                {
                    if (!_stopped)
                    {
                        Log?.WriteLine("Connection failed: " + e.Message);
                    }
                }
            }
        }

        private void Serve(NetworkStream stream)
        {
            stream.ReadTimeout = READ_TIMEOUT;
            string reply;
            if (_uploadPath != null)
            {
                reply = ReceiveUpload(ReadBytes(stream, _uploadSize));
            }
            else
            {
                string command = Encoding.UTF8.GetString(ReadLine(stream));
                Log?.WriteLine("> " + command.TrimEnd());
                reply = Answer(command);
            }

            if (reply != null)
            {
                Log?.WriteLine("< " + (reply.Length > 200 ? reply.Substring(0, 200) + "..." : reply.TrimEnd()));
                byte[] data = Encoding.UTF8.GetBytes(reply);
                stream.Write(data, 0, data.Length);
            }

            // The client closes once its pattern matched; closing first would leave it reading
            // nothing.
            byte[] rest = new byte[256];
            while (stream.Read(rest, 0, rest.Length) > 0)
            {
            }
        }

        private static byte[] ReadLine(NetworkStream stream)
        {
            MemoryStream line = new MemoryStream();
            byte[] buffer = new byte[4096];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                line.Write(buffer, 0, read);
                if (Array.IndexOf(buffer, (byte)'\n', 0, read) >= 0)
                {
                    break;
                }
            }
            return line.ToArray();
        }

        private static byte[] ReadBytes(NetworkStream stream, int size)
        {
            byte[] data = new byte[size];
            int total = 0;
            int read;
            while (total < size && (read = stream.Read(data, total, size - total)) > 0)
            {
                total += read;
            }
            return total == size ? data : null;
        }

        /// <summary>
        /// Answers a datagram holding the search content with a module reply naming USR-C216.
        /// </summary>
        private void SearchLoop()
        {
            while (!_stopped)
            {
                try
                {
                    IPEndPoint sender = null;
                    byte[] data = _udp.Receive(ref sender);
                    if (Encoding.UTF8.GetString(data).Contains(SEARCH_CONTENT))
                    {
                        byte[] reply = Encoding.ASCII.GetBytes("127.0.0.1," + MAC_ADDRESS + ",USR-C216");
                        _udp.Send(reply, reply.Length, sender);
                    }
                }
                catch (Exception e)
                {
                    if (!_stopped)
                    {
                        Log?.WriteLine("Search failed: " + e.Message);
                    }
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Returns the answer to one command, or null when the command gets none.
        /// </summary>
        private string Answer(string command)
        {
            if (command.Contains("{_CLC:HCD}"))
            {
                return "Connected\r\n";
            }

            Match match = Regex.Match(command, "Action=\"([^\"]*)\"");
            if (!match.Success)
            {
                return null;
            }
            string action = match.Groups[1].Value;
            XElement request;
            try
            {
                request = XElement.Parse(command.Trim());
            }
            catch (XmlException)
            {
                request = new XElement("DevInfo");
            }

            switch (action)
            {
                case "RQ_CONN":
                    _connected = true;
                    return Status("ACK_CONN", "OK");
                case "END_CONN":
                    string status = _connected ? "OK" : "ERR_NOT_CONNECTED";
                    _connected = false;
                    return Status(action, status);
                case "Restart":
                    _connected = false;
                    return null;
                case "SetLocalization":
                    return Status(action, SetLocalization((string)request.Element("Language")));
                case "SYSTEMINFO":
                    return Reply(action, "OK", SystemInformation());
                case "GetConfig":
                    return Reply(action, "OK", _settings.ToString(SaveOptions.DisableFormatting));
                case "GetConfigSchema":
                    return Reply(action, "OK", _schema.ToString(SaveOptions.DisableFormatting));
                case "SetConfig":
                    return Status(action, SetConfig(request));
                case "UploadFile":
                case "UploadFirmware":
                    return Status(action, RequestUpload(action, request));
                case "UpgradeResource":
                    return UpgradeResource(request);
                case "GetFiles":
                    return Reply(action, "OK", ListFonts((string)request.Element("File")?.Attribute("Type")));
                case "InstallFiles":
                    return Status(action, InstallFont(request.Element("File")));
                case "DeleteFiles":
                    return Status(action, DeleteFont(request.Element("File")));
                case "FeedLabel":
                case "Testfeed":
                case "Testlabel":
                    return Status(action, "OK");
                case "FactoryDefault":
                    Reset();
                    return "<DevInfo Action=\"FactoryDefault\"><Message>Restoring factory defaults</Message></DevInfo>";
                default:
                    return Status(action, "ERR_UNKNOWN_ACTION");
            }
        }

        private static string Status(string action, string status)
        {
            return Reply(action, status, string.Empty);
        }

        private static string Reply(string action, string status, string data)
        {
            return string.Format("<DevInfo Action=\"{0}\" Status=\"{1}\">{2}</DevInfo>", action, status, data);
        }

        private string SetLocalization(string language)
        {
            if (language != ENGLISH && language != CHINESE)
            {
                return "ERR_UNKNOWN_LANGUAGE";
            }
            _language = language;
            return "OK";
        }

        private string SystemInformation()
        {
            string[,] info =
            {
                { "PrinterName", "DM-800D" },
                { "ModelName", "DM-800D" },
                { "FirmwareVersion", "1.0.0" },
                { "SerialNumber", "SN0000001" },
                { "PartNumber", "DM-800D-203" },
                { "PrintHeadResolution", "203 dpi" },
                { "PrinterStatus", _language == CHINESE ? "就绪" : "Ready" },
                { "PrinterMileage", FindField(ODOMETER.Split(',')).Value },
                { "EthernetMACAddress", MAC_ADDRESS }
            };
            StringBuilder data = new StringBuilder();
            for (int i = 0; i < info.GetLength(0); i++)
            {
                data.AppendFormat("\n<{0}>{1}</{0}>", info[i, 0], SecurityElement.Escape(info[i, 1]));
            }
            return data.Append("\n").ToString();
        }

        /// <summary>
        /// Writes every Field of the request, or none when one of them is not in the settings.
        /// </summary>
        private string SetConfig(XElement request)
        {
            List<KeyValuePair<XElement, string>> changes = new List<KeyValuePair<XElement, string>>();
            foreach (XElement field in request.Descendants("Field"))
            {
                string[] path = field.Ancestors("Group").Reverse()
                    .Select(group => (string)group.Attribute("Name"))
                    .Concat(new[] { (string)field.Attribute("Name") })
                    .ToArray();
                XElement target = FindField(path);
                if (target == null)
                {
                    return "ERR_UNKNOWN_FIELD";
                }
                changes.Add(new KeyValuePair<XElement, string>(target, field.Value));
            }

            foreach (KeyValuePair<XElement, string> change in changes)
            {
                change.Key.Value = change.Value;
            }
            return "OK";
        }

        /// <summary>
        /// Finds the settings Field at a path of group names followed by the field name.
        /// </summary>
        private XElement FindField(string[] path)
        {
            XElement node = (string)_settings.Attribute("Name") == path[0] ? _settings : null;
            for (int i = 1; i < path.Length - 1 && node != null; i++)
            {
                node = node.Elements("Group").FirstOrDefault(group => (string)group.Attribute("Name") == path[i]);
            }
            return node == null
                ? null
                : node.Elements("Field").FirstOrDefault(field => (string)field.Attribute("Name") == path[path.Length - 1]);
        }

        private string RequestUpload(string action, XElement request)
        {
            string path = (string)request.Element("FilePath");
            int size;
            if (string.IsNullOrEmpty(path) || !int.TryParse((string)request.Element("Size"), out size) || size < 0)
            {
                return "ERR_BAD_REQUEST";
            }
            _uploadAction = action;
            _uploadPath = path;
            _uploadSize = size;
            return "OK";
        }

        /// <summary>
        /// Keeps the bytes of the connection after an upload request under its path.
        /// </summary>
        private string ReceiveUpload(byte[] data)
        {
            string path = _uploadPath;
            _uploadPath = null;
            Log?.WriteLine(string.Format("> {0} bytes for {1}", data == null ? "too few" : data.Length.ToString(), path));
            if (data == null)
            {
                return Status(_uploadAction, "ERR_SIZE");
            }
            _files[path] = data;
            return Status(_uploadAction, "OK");
        }

        private string UpgradeResource(XElement request)
        {
            if ((string)request.Element("ResourceName") == "Prepare")
            {
                return Reply("UpgradeResource", "OK", "<Path>" + UPLOAD_FOLDER + "</Path>");
            }
            string path = (string)request.Element("Path");
            string message = path != null && _files.ContainsKey(path) ? "Upgrading the resource" : "Resource file not found";
            return "<DevInfo Action=\"UpgradeResource\"><Message>" + message + "</Message></DevInfo>";
        }

        private string ListFonts(string type)
        {
            if (type != "Font")
            {
                return string.Empty;
            }
            StringBuilder files = new StringBuilder();
            foreach (string path in _fonts)
            {
                files.AppendFormat("<File Name=\"{0}\" Path=\"{1}\" Type=\"Font\" Size=\"{2}\" Location=\"Flash\"></File>",
                    SecurityElement.Escape(path.Substring(path.LastIndexOf('/') + 1)),
                    SecurityElement.Escape(path),
                    _files[path].Length);
            }
            return files.ToString();
        }

        private string InstallFont(XElement file)
        {
            string path = (string)file?.Attribute("Path");
            if ((string)file?.Attribute("Type") != "Font" || path == null || !_files.ContainsKey(path))
            {
                return "ERR_FILE_NOT_FOUND";
            }
            if (!_fonts.Contains(path))
            {
                _fonts.Add(path);
            }
            return "OK";
        }

        private string DeleteFont(XElement file)
        {
            string path = (string)file?.Attribute("Path");
            if (path == null || !_fonts.Remove(path))
            {
                return "ERR_FILE_NOT_FOUND";
            }
            _files.Remove(path);
            return "OK";
        }

        /// <summary>
        /// Settings back to config.xml; uploaded files, fonts and a pending upload are dropped.
        /// </summary>
        private void Reset()
        {
            _settings = XElement.Load(Path.Combine(_dataFolder, "config.xml"));
            _files.Clear();
            _fonts.Clear();
            _uploadPath = null;
        }

        #endregion
    }
}
