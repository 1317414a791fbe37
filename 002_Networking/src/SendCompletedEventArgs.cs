using System;
using System.Net;

namespace Networking
{
	/// <summary>
	/// Raised when an upload completes; Error holds any error that was not retried.
	/// </summary>
	public class SendCompletedEventArgs : RequestEventArgs
	{
		internal SendCompletedEventArgs(string ID, WebException Error, Uri URI) : base(ID, Error, URI)
		{
		}
	}
}
