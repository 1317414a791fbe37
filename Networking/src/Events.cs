/*
 * Handler types for the library's events; each handler gets only its event arguments, with no
 * sender object.
 */
namespace Networking
{
	public delegate void ConnectionFoundEventHandler(ConnectionFoundEventArgs e);

	public delegate void ConnectionLostEventHandler(ConnectionLostEventArgs e);

	public delegate void FailedEventHandler(FailedEventArgs e);

	public delegate void GetCompletedEventHandler(GetCompletedEventArgs e);

	public delegate void ProgressChangedEventHandler(ProgressChangedEventArgs e);

	public delegate void SendCompletedEventHandler(SendCompletedEventArgs e);
}
