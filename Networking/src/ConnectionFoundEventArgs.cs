namespace Networking
{
	/// <summary>
	/// Raised when requests start again reaching the network.
	/// </summary>
	public class ConnectionFoundEventArgs : NetworkingEventArgs
	{
	}
}
