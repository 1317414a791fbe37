namespace Networking
{
	/// <summary>
	/// Raised when requests stop reaching the network.
	/// </summary>
	public class ConnectionLostEventArgs : NetworkingEventArgs
	{
	}
}
