// Stand-in for the LostPolygon socket library's Socket: a thin wrapper that hands every call on to
// a real System.Net.Sockets.Socket, turning the real SocketException into this library's one.
using Real = global::System.Net.Sockets;

namespace LostPolygon.System.Net.Sockets
{
	public class Socket
	{
		readonly Real.Socket real;

		public Socket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
		{
			try
			{
				real = new Real.Socket((Real.AddressFamily)addressFamily, (Real.SocketType)socketType, (Real.ProtocolType)protocolType);
			}
			catch (Real.SocketException ex)
			{
				throw new SocketException(ex);
			}
		}

		/// <summary>
		/// In milliseconds; 0 waits for ever.
		/// </summary>
		public int ReceiveTimeout
		{
			get { return real.ReceiveTimeout; }
			set { real.ReceiveTimeout = value; }
		}

		/// <summary>
		/// The connected peer, or null before a connection.
		/// </summary>
		public EndPoint RemoteEndPoint
		{
			get { return EndPoint.Wrap(real.RemoteEndPoint); }
		}

		public int SendTo(byte[] buffer, EndPoint remoteEP)
		{
			try
			{
				return real.SendTo(buffer, EndPoint.Unwrap(remoteEP));
			}
			catch (Real.SocketException ex)
			{
				throw new SocketException(ex);
			}
		}

		/// <summary>
		/// Blocks for one datagram (at most ReceiveTimeout); remoteEP becomes its sender.
		/// </summary>
		public int ReceiveFrom(byte[] buffer, ref EndPoint remoteEP)
		{
			global::System.Net.EndPoint from = EndPoint.Unwrap(remoteEP);
			int received;
			try
			{
				received = real.ReceiveFrom(buffer, ref from);
			}
			catch (Real.SocketException ex)
			{
				throw new SocketException(ex);
			}
			remoteEP = EndPoint.Wrap(from);
			return received;
		}

		/// <summary>
		/// Starts connecting to e.RemoteEndPoint. Returns whether it is still pending: only then is
		/// e.Completed raised when it is done.
		/// </summary>
		public bool ConnectAsync(SocketAsyncEventArgs e)
		{
			return Start(e, real.ConnectAsync);
		}

		public bool SendAsync(SocketAsyncEventArgs e)
		{
			return Start(e, real.SendAsync);
		}

		public bool ReceiveAsync(SocketAsyncEventArgs e)
		{
			return Start(e, real.ReceiveAsync);
		}

		public void Close()
		{
			real.Close();
		}

		// Runs a real async call; as there, Completed is raised only for a pending one.
		static bool Start(SocketAsyncEventArgs e, global::System.Func<Real.SocketAsyncEventArgs, bool> operation)
		{
			if (e == null) throw new global::System.ArgumentNullException("e");
			try
			{
				return operation(e.RealArgs);
			}
			catch (Real.SocketException ex)
			{
				throw new SocketException(ex);
			}
		}
	}

	/// <summary>
	/// Thrown where the real socket throws its SocketException; the real one is the inner
	/// exception.
	/// </summary>
	public class SocketException : global::System.Exception
	{
		internal SocketException(Real.SocketException inner)
			: base(inner.Message, inner)
		{
		}
	}
}
