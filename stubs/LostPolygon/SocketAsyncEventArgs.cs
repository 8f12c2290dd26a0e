// Stand-in for the LostPolygon socket library's SocketAsyncEventArgs: a thin wrapper around a real
// System.Net.Sockets.SocketAsyncEventArgs. Its Completed event is raised with this wrapper.
using Real = global::System.Net.Sockets;

namespace LostPolygon.System.Net.Sockets
{
	public class SocketAsyncEventArgs
	{
		internal readonly Real.SocketAsyncEventArgs RealArgs;

		public event global::System.EventHandler<SocketAsyncEventArgs> Completed;

		public SocketAsyncEventArgs()
		{
			RealArgs = new Real.SocketAsyncEventArgs();
			RealArgs.Completed += delegate (object sender, Real.SocketAsyncEventArgs e) { RaiseCompleted(); };
		}

		public EndPoint RemoteEndPoint
		{
			get { return EndPoint.Wrap(RealArgs.RemoteEndPoint); }
			set { RealArgs.RemoteEndPoint = EndPoint.Unwrap(value); }
		}

		public object UserToken
		{
			get { return RealArgs.UserToken; }
			set { RealArgs.UserToken = value; }
		}

		public byte[] Buffer
		{
			get { return RealArgs.Buffer; }
		}

		public int Offset
		{
			get { return RealArgs.Offset; }
		}

		public int BytesTransferred
		{
			get { return RealArgs.BytesTransferred; }
		}

		public SocketError SocketError
		{
			get { return (SocketError)(int)RealArgs.SocketError; }
		}

		public void SetBuffer(byte[] buffer, int offset, int count)
		{
			RealArgs.SetBuffer(buffer, offset, count);
		}

		internal void RaiseCompleted()
		{
			global::System.EventHandler<SocketAsyncEventArgs> handler = Completed;
			if (handler != null) handler(this, this);
		}
	}
}
