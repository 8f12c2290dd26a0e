/*
 * Sends text as one UDP datagram and waits synchronously for one reply. Connect only parses the
 * address and stores the endpoint and receive timeout. SendUDP then closes any earlier socket,
 * opens a new one and sends the UTF-8 bytes, reporting through returnCode. ReceiveUDP blocks on
 * that same socket and leaves the reply or an error text in the public response field, so calls go
 * Connect, SendUDP, ReceiveUDP.
 */
using UnityEngine;

using System;
using LostPolygon.System.Net;
using LostPolygon.System.Net.Sockets;
using System.Threading;
using System.Text;
class SocketClientUDP : MonoBehaviour
{
    int timeout = 5000;
    private const int MAX_BUFFER_SIZE = 4096;

    private LostPolygon.System.Net.Sockets.Socket _socket;
    private LostPolygon.System.Net.IPEndPoint ipEndPoint;

    // Signaling object used to notify when an asynchronous operation is completed
    private static ManualResetEvent _clientDone = new ManualResetEvent(false);
    /// <summary>
    /// Result of the last send: -9 while none has finished, 0 when SendTo returned, -2 when it or
    /// socket creation threw, -1 if the new socket were null; the completion handler below sets 1.
    /// </summary>
    public int returnCode = -9;
    public string response = string.Empty;
    /// <summary>
    /// Returns false when hostName doesn't parse as an IP address, leaving the endpoint as it was;
    /// timeOut, in milliseconds, is applied later as the receive timeout.
    /// </summary>
    public bool Connect(string hostName, int portNumber, int timeOut)
    {
        timeout = timeOut;
        try
        {
            IPAddress ipAddress = IPAddress.Parse(hostName);
            this.ipEndPoint = new IPEndPoint(ipAddress, portNumber);
            return true;
        }
        catch (Exception) {
            return false;
        }
    }

    private void SocketAsyncEventArgsOnCompleted(object sender, SocketAsyncEventArgs socketAsyncEventArgs)
    {
        try
        {
            this.returnCode = 1;
            // Signals the end of connection
            _clientDone.Set();
        }
        catch (Exception ex){
            Debug.Log("SendUDPAsync Exception:" + ex.Message);
        }
    }

    public int SendUDP(string data)
    {
        this.returnCode = -9;
        try
        {
            // Create new socket; the one from an earlier send is closed first.
            Close();
            // ReceiveUDP reads on this same socket, so a reply is taken from the local port this
            // send went out from.
            _socket = new LostPolygon.System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            if (_socket != null)
            {
                byte[] payload = Encoding.UTF8.GetBytes(data);
                try
                {
                    _socket.SendTo(payload, this.ipEndPoint);
                    this.returnCode = 0;
                }
                catch (SocketException ex)
                {
                    this.returnCode = -2;
                    Debug.Log("Ex" + ex.Message);
                    DebugConsole.Log("6:" + ex.Message);
                }
            }
            else
            {
                this.returnCode = -1;
                Debug.Log("SendUDP Socket is not initialized:" + _socket);
            }
        }
        catch (Exception ex)
        {
            this.returnCode = -2;
            Debug.Log("SendUDP Exception:" + ex.Message);
        }
        return this.returnCode;
    }

    /// <summary>
    /// On success response gets the received bytes as UTF-8 with NUL characters trimmed from both
    /// ends, otherwise the socket error name; the shared event is signalled either way.
    /// </summary>
    private void SocketAsyncEventArgsReceived(object sender, SocketAsyncEventArgs socketAsyncEventArgs)
    {
        try
        {
            if (socketAsyncEventArgs.SocketError == SocketError.Success)
            {
                // Retrieve the data from the buffer
                response = Encoding.UTF8.GetString(socketAsyncEventArgs.Buffer, socketAsyncEventArgs.Offset, socketAsyncEventArgs.BytesTransferred);
                response = response.Trim('\0');
            }
            else
            {
                response = socketAsyncEventArgs.SocketError.ToString();
            }

            // Signals the end of connection
            _clientDone.Set();
        }
        catch (Exception ex)
        {
            Debug.Log("ReceiveUDPAsync Exception:" + ex.Message);
        }
    }

    public void ReceiveUDP()
    {
        response = "OperationTimeout";
        try
        {
            if (_socket != null)
            {
                _socket.ReceiveTimeout = this.timeout;
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                EndPoint Remote = sender;
                byte[] Buffer = new byte[MAX_BUFFER_SIZE];
                // Blocks until a datagram arrives or the timeout set above runs out; a timeout
                // throws, so response keeps its preset text.
                int Received = _socket.ReceiveFrom(Buffer, ref Remote);
                response = Encoding.UTF8.GetString(Buffer, 0, Received);
                response = response.Trim('\0');
            }
            else
            {
                response = "Socket is not initialized";
            }
        }
        catch (Exception ex)
        {
            Debug.Log("ReceiveUDP Exception:" + ex.Message);
            // After a failure the socket is closed, so a fresh SendUDP is needed before the next
            // receive.
            Close();
        }
    }

    public void Close()
    {
        try
        {
            if (_socket != null)
            {
                _socket.Close();
            }
        }
        catch (Exception)
        {

        }
    }
}
