/*
 * Sends printer commands over a new TCP connection for each call and can read a reply. The target
 * address comes from SetNetworkSetting if that was called first; otherwise it is built from the
 * device's port on the first ExecuteCommand and kept for later calls. Each ExecuteCommand opens,
 * uses and closes its own socket, which is stored in a field so the ReadResponse override can
 * receive from it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using DallaTix.Model;

namespace DallaTix.PrinterOperator
{
    class NetworkPrinterAccessor : PrinterAccessor
    {
        NetworkSetting _networkPortSetting;
        Socket _socket;
        public void SetNetworkSetting(INetworkSetting networkSetting)
        {
            // The settings object is created once and then updated in place, so a later call
            // replaces both the address and the port.
            if (this._networkPortSetting == null)
            {
                this._networkPortSetting = new NetworkSetting();
            }
            this._networkPortSetting.IPAddress = networkSetting.IPAddress;
            this._networkPortSetting.Port = networkSetting.Port;
        }

        public override string ExecuteCommand(byte[] command, string responsePattern, int sendTimeOut, int responseTimeOut, int responseIntervalTimeOut)
        {
            if (this._networkPortSetting == null)
            {
                this._networkPortSetting = new NetworkSetting(this.Device.Port);
            }
            // SendTimeout and ReceiveTimeout on a Socket are in milliseconds.
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.SendTimeout = sendTimeOut;
            _socket.ReceiveTimeout = responseTimeOut;
            try
            {
                _socket.Connect(_networkPortSetting.IPAddress, _networkPortSetting.Port);
            }
            catch
            {
                // An unreachable printer leaves an unconnected socket, closed here.
                _socket.Close();
                throw;
            }
            try
            {
                SendCommand(command, sendTimeOut);
                // With no response pattern, nothing is read back and null is returned right after
                // sending.
                if (string.IsNullOrEmpty(responsePattern))
                {
                    return null;
                }
                return ReadResponse(responsePattern, responseTimeOut, responseIntervalTimeOut);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // This finally block runs on both the return path and the failure path, so every
                // connected socket is shut down before the call ends.
                _socket.Disconnect(false);
                _socket.Close();
            }
        }
        private void SendCommand(byte[] command, int timeout)
        {
            _socket.Send(command);
            _log.Info("Finish sending");
        }
        protected override int ReadResponse(int timeout)
        {
            // Fills the inherited _readBuffer and returns the byte count; Socket.Receive returns 0
            // when the printer has closed the connection.
            return _socket.Receive(_readBuffer);
        }
    }
}
