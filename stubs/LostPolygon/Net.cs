// Stand-in for the LostPolygon socket library's System.Net types: thin wrappers that hand every
// call on to the real System.Net types. Inside these namespaces "System" means LostPolygon.System,
// so the real types are reached through the RealNet alias.
using RealNet = global::System.Net;

namespace LostPolygon.System.Net
{
	public class IPAddress
	{
		public static readonly IPAddress Any = new IPAddress(RealNet.IPAddress.Any);

		internal readonly RealNet.IPAddress Real;

		internal IPAddress(RealNet.IPAddress real)
		{
			Real = real;
		}

		/// <summary>
		/// Throws the real FormatException for text that is not an IP address.
		/// </summary>
		public static IPAddress Parse(string ipString)
		{
			return new IPAddress(RealNet.IPAddress.Parse(ipString));
		}
	}

	public class EndPoint
	{
		internal readonly RealNet.EndPoint Real;

		internal EndPoint(RealNet.EndPoint real)
		{
			Real = real;
		}

		// Wraps an end point the real library returned, keeping IP end points as IPEndPoint.
		internal static EndPoint Wrap(RealNet.EndPoint real)
		{
			if (real == null) return null;
			RealNet.IPEndPoint ip = real as RealNet.IPEndPoint;
			if (ip != null) return new IPEndPoint(ip);
			return new EndPoint(real);
		}

		internal static RealNet.EndPoint Unwrap(EndPoint endPoint)
		{
			return endPoint == null ? null : endPoint.Real;
		}
	}

	public class IPEndPoint : EndPoint
	{
		public IPEndPoint(IPAddress address, int port)
			: base(new RealNet.IPEndPoint(address == null ? null : address.Real, port))
		{
		}

		internal IPEndPoint(RealNet.IPEndPoint real)
			: base(real)
		{
		}
	}
}
