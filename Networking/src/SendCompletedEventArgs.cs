using System;
using System.Net;

namespace Networking
{
	/// <summary>
	/// Raised when an upload completes; Error holds any error that was not retried, Data the server's reply.
	/// </summary>
	public class SendCompletedEventArgs : RequestEventArgs
	{
		private byte[] data;

		internal SendCompletedEventArgs(string ID, byte[] Data, WebException Error, Uri URI) : base(ID, Error, URI)
		{
			this.data = Data;
		}

		public byte[] Data
		{
			get { return this.data; }
		}
	}
}
