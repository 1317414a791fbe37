/*
 * Arguments of Failed, raised once the retries for an IsThatFailed error run out.
 */
using System;
using System.Net;

namespace Networking
{
	public class FailedEventArgs : RequestEventArgs
	{
		internal FailedEventArgs(string ID, WebException Error, Uri URI) : base(ID, Error, URI)
		{
		}
	}
}
