using UnityEngine;

using System;
using LostPolygon.System.Net;
using LostPolygon.System.Net.Sockets;
using System.Threading;
using LitJson;
using System.Text;
public class SocketClientTCP : MonoBehaviour
{

    /// <summary>
    /// Each connect, send and receive blocks the calling thread for at most this long, then returns
    /// whatever result is set so far.
    /// </summary>
    private const int TIMEOUT_MILLISECONDS = 1000;
    /// <summary>
    /// A reply longer than 2048 bytes arrives over several receives; one call returns only the
    /// first chunk.
    /// </summary>
    private const int MAX_BUFFER_SIZE = 2048;

    private LostPolygon.System.Net.Sockets.Socket _socket;

    // Signaling object used to notify when an asynchronous operation is completed
    private static ManualResetEvent _clientDone = new ManualResetEvent(false);

    /// <summary>
    /// hostName and portNumber are not used; the address is GestionInternet.adresseServeur and the
    /// port is fixed below.
    /// </summary>
    public String Connect(string hostName, int portNumber)
    {
        // Stays empty if the wait times out before the Completed handler runs.
        string result = string.Empty;
        try
        {
            // A socket from an earlier connect is closed before it is replaced.
            Close();
            // Create new socket
            _socket = new LostPolygon.System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress ipAddress = IPAddress.Parse(GestionInternet.adresseServeur);
            IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, 9400);


            SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs();
            socketEventArg.RemoteEndPoint = ipEndPoint;
            // Inline event handler for the Completed event.
            EventHandler<SocketAsyncEventArgs> fini = new EventHandler<SocketAsyncEventArgs>(delegate (object s, SocketAsyncEventArgs e)
            {
                try
                {
                    result = e.SocketError.ToString();
                    // The event is static, so every instance shares it; overlapping operations on
                    // different instances can wake each other's waits.
                    _clientDone.Set();

                }
                catch (Exception ex)
                {
                    DebugConsole.Log("66:" + ex.Message);
                }
            });
            socketEventArg.Completed += fini;
            // Reset the event. Sets this object's state to non-signaled.
            _clientDone.Reset();
            // Connect the remote endpoint. One that completes at once raises no Completed event,
            // so its handler is run here.
            if (!_socket.ConnectAsync(socketEventArg)) fini(_socket, socketEventArg);
            // Wait for the event to be signaled or timeout
            _clientDone.WaitOne(TIMEOUT_MILLISECONDS);
        }
        catch (Exception ex)
        {
            DebugConsole.Log("65:" + ex.Message);
            result = ex.Message;
            Close();
            _socket = null;
        }
        // On success this holds "Success"; any other SocketError name means the connect failed.
        return result;
    }

    public String SendTCP(string data)
    {
        // Returned as is when the send does not complete within the timeout.
        string response = "Operation Timeout";
        try
        {
            if (_socket != null)
            {
                // Create and initialize a SocketAsyncEventArgs wrapped connection socket
                // to use for the send asynchronous event
                SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs();
                // Setting the remote end point has no effect on an already connected stream
                // socket; the send goes to the connected peer.
                socketEventArg.RemoteEndPoint = _socket.RemoteEndPoint;
                socketEventArg.UserToken = null;

                // Inline event handler for the Completed event.
                EventHandler<SocketAsyncEventArgs> fini = new EventHandler<SocketAsyncEventArgs>(delegate (object s, SocketAsyncEventArgs e)
                {
                    response = e.SocketError.ToString();
                    // Signals the end of connection
                    _clientDone.Set();
                });
                socketEventArg.Completed += fini;
                // Add the data to be sent into the buffer
                byte[] payload = Encoding.UTF8.GetBytes(data);
                // Data is UTF-8 encoded with no length prefix or delimiter, so the peer must find
                // message boundaries itself.
                socketEventArg.SetBuffer(payload, 0, payload.Length);

                // Sets the state of the event to nonsignaled, causing threads to block
                _clientDone.Reset();

                // Make an asynchronous Send request over the socket; one that completes at once
                // raises no Completed event, so its handler is run here.
                if (!_socket.SendAsync(socketEventArg)) fini(_socket, socketEventArg);

                // Block the UI thread for a maximum of TIMEOUT_MILLISECONDS milliseconds.
                // If no response comes back within this time then proceed
                _clientDone.WaitOne(TIMEOUT_MILLISECONDS);
            }
            else
            {
                response = "Socket is not initialized";
            }
        }
        catch (Exception ex)
        {
            DebugConsole.Log("50:" + ex.Message);
            response = ex.Message;
        }
        // "Success" means the bytes were handed to the socket, not that the server received or
        // handled them.
        return response;
    }

    // A receive still pending when its wait ends; the next ReceiveTCP waits for it again instead
    // of starting another, and returns its reply, kept in _recu.
    private volatile SocketAsyncEventArgs _reception;
    private volatile string _recu;

    public String ReceiveTCP()
    {
        // Returned when nothing arrives within one second.
        string response = "Operation Timeout";
        try
        {
            if (_socket != null)
            {
                if (_reception == null)
                {
                    // Create and initialize a SocketAsyncEventArgs object to be used in the connection request
                    SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs();
                    socketEventArg.RemoteEndPoint = _socket.RemoteEndPoint;
                    socketEventArg.SetBuffer(new byte[MAX_BUFFER_SIZE], 0, MAX_BUFFER_SIZE);

                    // Inline event handler for the Completed event.
                    EventHandler<SocketAsyncEventArgs> fini = new EventHandler<SocketAsyncEventArgs>(delegate (object s, SocketAsyncEventArgs e)
                    {
                        if (e.SocketError == SocketError.Success)
                        {
                            // Retrieve the data from the buffer
                            _recu = Encoding.UTF8.GetString(e.Buffer, e.Offset, e.BytesTransferred);
                            // Trimming NUL characters also removes any leading or trailing zero bytes
                            // that were part of the payload.
                            _recu = _recu.Trim('\0');
                        }
                        else
                        {
                            _recu = e.SocketError.ToString();
                        }
                        _reception = null;

                        // Signals the end of connection
                        _clientDone.Set();
                    });
                    socketEventArg.Completed += fini;

                    // Sets the state of the event to nonsignaled, causing threads to block
                    _clientDone.Reset();

                    // Make an asynchronous Receive request over the socket; one that completes at once
                    // raises no Completed event, so its handler is run here.
                    _reception = socketEventArg;
                    if (!_socket.ReceiveAsync(socketEventArg)) fini(_socket, socketEventArg);
                }
                else
                {
                    // The receive left pending by an earlier call is waited for again.
                    _clientDone.Reset();
                }

                // Block the UI thread for a maximum of TIMEOUT_MILLISECONDS milliseconds.
                // If no response comes back within this time then proceed
                _clientDone.WaitOne(TIMEOUT_MILLISECONDS);
                if (_reception == null)
                {
                    response = _recu;
                }
            }
            else
            {
                response = "Socket is not initialized";
            }
        }
        catch (Exception ex)
        {
            DebugConsole.Log("51:" + ex.Message);
            _reception = null;
        }

        return response;
    }

    /// <summary>
    /// The socket field is not set to null, so later SendTCP or ReceiveTCP calls use the closed
    /// socket and report an error instead of "not initialized".
    /// </summary>
    public void Close()
    {
        try
        {
            if (_socket != null)
            {
                _socket.Close();
            }
        }
        catch (Exception ex) {
            DebugConsole.Log("52:" + ex.Message);
        }
    }
}
