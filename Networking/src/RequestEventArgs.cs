/*
 * The ID, URI and error of the request an event is about; Error stays null when the request
 * reported none.
 */
using System;
using System.Net;

namespace Networking
{
	public class RequestEventArgs : NetworkingEventArgs
	{
		private string id;
		private Uri uri;
		private WebException error;

		internal RequestEventArgs(string ID, Uri URI) : base()
		{
			id = ID;
			uri = URI;
		}

		internal RequestEventArgs(string ID, WebException Error, Uri URI) : this(ID, URI)
		{
			error = Error;
		}

		public string ID
		{
			get { return id; }
		}

		public Uri URI
		{
			get { return uri; }
		}

		public WebException Error
		{
			get { return error; }
		}
	}
}
