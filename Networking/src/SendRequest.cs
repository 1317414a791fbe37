/*
 * Uploads a byte array to a URI with POST and reports progress and completion the same way
 * GetRequest does, with no caching. Retries follow IsThatFailed and RetryCount; when none remain,
 * the client is freed and Failed or SendCompleted is raised.
 */
using System.Net;
using System.Collections.Generic;

namespace Networking
{
	internal class SendRequest : Request
	{
		public const string Method = "POST";
		private byte[] data = null;

		public SendRequest(string URI, byte[] Data, Dictionary<string, string> Headers, int TryCount) : base(URI, Headers, TryCount)
		{
			data = Data;

			// Attached after the base constructor has taken the client, because this class does
			// not override RefineClient.
			Client.UploadProgressChanged += new UploadProgressChangedEventHandler(UploadProgressChanged);
			Client.UploadDataCompleted += new UploadDataCompletedEventHandler(UploadDataCompleted);
		}

		~SendRequest()
		{
			// A request whose URI was refused in the constructor got no client.
			if (Client == null)
				return;
			Client.UploadProgressChanged -= new UploadProgressChangedEventHandler(UploadProgressChanged);
			Client.UploadDataCompleted -= new UploadDataCompletedEventHandler(UploadDataCompleted);
		}

		public override void Do()
		{
			Client.UploadDataAsync(URI, Method, data);
		}

		private void UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
		{
			OnProgressChanged(new ProgressChangedEventArgs(ID, e.BytesReceived, e.TotalBytesToReceive, URI));
		}

		private void UploadDataCompleted(object sender, UploadDataCompletedEventArgs e)
		{
			// Errors that IsThatFailed rejects end in SendCompleted, with Error set and Data null.
			bool failed = e.Error != null && IsThatFailed((WebException)e.Error);

			if (failed && RetryCount > 0)
			{
				--RetryCount;
				// A retry uploads the same data again with the same client.
				Do();
				return;
			}

			Singleton<WebClients>.Instance.Free(Client);

			if (failed)
				OnSendFailed(new FailedEventArgs(ID, e.Error == null ? null : (WebException)e.Error, URI));
			else
				OnSendCompleted(new SendCompletedEventArgs(ID, e.Error == null ? e.Result : null, e.Error == null ? null : (WebException)e.Error, URI));
		}
	}
}
