// Stand-in for the LostPolygon socket library's System.Net.Sockets enums: the same values as the
// real System.Net.Sockets enums, so a cast converts either way.
using Real = global::System.Net.Sockets;

namespace LostPolygon.System.Net.Sockets
{
	/// <summary>
	/// Only InterNetwork is declared here, while System.Net.Sockets.AddressFamily also has
	/// InterNetworkV6 and other families.
	/// </summary>
	public enum AddressFamily
	{
		InterNetwork = (int)Real.AddressFamily.InterNetwork
	}

	/// <summary>
	/// Only Stream and Dgram are declared, while System.Net.Sockets.SocketType also has Raw, Rdm
	/// and Seqpacket.
	/// </summary>
	public enum SocketType
	{
		Stream = (int)Real.SocketType.Stream,
		Dgram = (int)Real.SocketType.Dgram
	}

	/// <summary>
	/// Only Tcp and Udp are declared, while System.Net.Sockets.ProtocolType has many more, such as
	/// Icmp.
	/// </summary>
	public enum ProtocolType
	{
		Tcp = (int)Real.ProtocolType.Tcp,
		Udp = (int)Real.ProtocolType.Udp
	}

	/// <summary>
	/// Every real error is listed, because the game shows the name of whichever one occurred.
	/// </summary>
	public enum SocketError
	{
		Success = (int)Real.SocketError.Success,
		OperationAborted = (int)Real.SocketError.OperationAborted,
		IOPending = (int)Real.SocketError.IOPending,
		Interrupted = (int)Real.SocketError.Interrupted,
		AccessDenied = (int)Real.SocketError.AccessDenied,
		Fault = (int)Real.SocketError.Fault,
		InvalidArgument = (int)Real.SocketError.InvalidArgument,
		TooManyOpenSockets = (int)Real.SocketError.TooManyOpenSockets,
		WouldBlock = (int)Real.SocketError.WouldBlock,
		InProgress = (int)Real.SocketError.InProgress,
		AlreadyInProgress = (int)Real.SocketError.AlreadyInProgress,
		NotSocket = (int)Real.SocketError.NotSocket,
		DestinationAddressRequired = (int)Real.SocketError.DestinationAddressRequired,
		MessageSize = (int)Real.SocketError.MessageSize,
		ProtocolType = (int)Real.SocketError.ProtocolType,
		ProtocolOption = (int)Real.SocketError.ProtocolOption,
		ProtocolNotSupported = (int)Real.SocketError.ProtocolNotSupported,
		SocketNotSupported = (int)Real.SocketError.SocketNotSupported,
		OperationNotSupported = (int)Real.SocketError.OperationNotSupported,
		ProtocolFamilyNotSupported = (int)Real.SocketError.ProtocolFamilyNotSupported,
		AddressFamilyNotSupported = (int)Real.SocketError.AddressFamilyNotSupported,
		AddressAlreadyInUse = (int)Real.SocketError.AddressAlreadyInUse,
		AddressNotAvailable = (int)Real.SocketError.AddressNotAvailable,
		NetworkDown = (int)Real.SocketError.NetworkDown,
		NetworkUnreachable = (int)Real.SocketError.NetworkUnreachable,
		NetworkReset = (int)Real.SocketError.NetworkReset,
		ConnectionAborted = (int)Real.SocketError.ConnectionAborted,
		ConnectionReset = (int)Real.SocketError.ConnectionReset,
		NoBufferSpaceAvailable = (int)Real.SocketError.NoBufferSpaceAvailable,
		IsConnected = (int)Real.SocketError.IsConnected,
		NotConnected = (int)Real.SocketError.NotConnected,
		Shutdown = (int)Real.SocketError.Shutdown,
		TimedOut = (int)Real.SocketError.TimedOut,
		ConnectionRefused = (int)Real.SocketError.ConnectionRefused,
		HostDown = (int)Real.SocketError.HostDown,
		HostUnreachable = (int)Real.SocketError.HostUnreachable,
		ProcessLimit = (int)Real.SocketError.ProcessLimit,
		SystemNotReady = (int)Real.SocketError.SystemNotReady,
		VersionNotSupported = (int)Real.SocketError.VersionNotSupported,
		NotInitialized = (int)Real.SocketError.NotInitialized,
		Disconnecting = (int)Real.SocketError.Disconnecting,
		TypeNotFound = (int)Real.SocketError.TypeNotFound,
		HostNotFound = (int)Real.SocketError.HostNotFound,
		TryAgain = (int)Real.SocketError.TryAgain,
		NoRecovery = (int)Real.SocketError.NoRecovery,
		NoData = (int)Real.SocketError.NoData,
		SocketError = (int)Real.SocketError.SocketError
	}
}
