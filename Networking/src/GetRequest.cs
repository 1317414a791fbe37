/*
 * Downloads a URI with GET, answers from CacheSystem when a fresh entry exists, and stores each
 * error-free download back into it. WebRequest's queue timer starts Do. The completion handler
 * retries errors that IsThatFailed accepts while RetryCount lasts, then frees the client and
 * raises Failed or GetCompleted.
 */
using System.Collections.Generic;
using System.Net;

namespace Networking
{
	internal class GetRequest : Request
	{
		private bool useCacheSystem = true;

		public GetRequest(string URI, Dictionary<string, string> Headers, int TryCount) : base(URI, Headers, TryCount)
		{
		}

		~GetRequest()
		{
			// A request whose URI was refused in the constructor got no client.
			if (Client == null)
				return;
			Client.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(DownloadProgressChanged);
			Client.DownloadDataCompleted -= new DownloadDataCompletedEventHandler(DownloadDataCompleted);
		}

		public override void Do()
		{
			byte[] cache = null;

			// A hit raises GetCompleted at once, on the calling thread, with the cached bytes, and
			// starts no download.
			if (useCacheSystem && Singleton<CacheSystem>.Instance.Read(URI, ref cache))
			{
				OnGetCompleted(new GetCompletedEventArgs(ID, cache, null, URI));
			}
			else
				Client.DownloadDataAsync(URI);
		}

		protected override void RefineClient()
		{
			base.RefineClient();

			// Request's constructor calls this override, so the handlers are on the client before
			// Do can run.
			Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);
			Client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(DownloadDataCompleted);
		}

		private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			OnProgressChanged(new ProgressChangedEventArgs(ID, e.BytesReceived, e.TotalBytesToReceive, URI));
		}

		private void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			// A cancelled download has no error and no Result; it carries a RequestCanceled error.
			WebException error = e.Cancelled && e.Error == null ? new WebException("The request was canceled.", WebExceptionStatus.RequestCanceled) : (WebException)e.Error;
			// Only errors that IsThatFailed accepts count as failed; other errors, including the
			// cancellation error built above, end in GetCompleted.
			bool failed = e.Error != null && IsThatFailed((WebException)e.Error);

			if (failed && RetryCount > 0)
			{
				--RetryCount;
				// A retry reuses the same client and checks the cache again before downloading.
				Do();
				return;
			}

			// The client goes back to WebClients only after the last attempt.
			Singleton<WebClients>.Instance.Free(Client);

			if (failed)
				OnGetFailed(new FailedEventArgs(ID, e.Error == null ? null : (WebException)e.Error, URI));
			else
			{
				// Only error-free results are cached, so a Do within the next 60 seconds gets
				// these bytes.
				if (useCacheSystem && error == null)
					Singleton<CacheSystem>.Instance.Write(URI, e.Result);

				OnGetCompleted(new GetCompletedEventArgs(ID, error == null ? e.Result : null, error, URI));
			}
		}
	}
}
