/*
 * Base for queued transfers. The constructor makes an ID, parses the URI, sets the retry budget
 * and takes a client from Singleton<WebClients> through RefineClient. Subclasses start the
 * transfer in Do and report through the On methods, which forward to the events that WebRequest
 * and RequestResult subscribe to. IsThatFailed decides which WebException statuses are retried and
 * end in Failed.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;

namespace Networking
{
	internal abstract class Request
	{
		private WebClient client = null;
		private Uri uri;
		private int retryCount;
		private string id;
		private Dictionary<string, string> headers;
		private ProgressChangedEventHandler progressChanged;
		private FailedEventHandler failed;
		private GetCompletedEventHandler getCompleted;
		private SendCompletedEventHandler sendCompleted;

		public Request(string URI, Dictionary<string, string> Headers, int TryCount)
		{
			id = Utilites.NewID;
			// A malformed string makes the Uri constructor throw, so RefineClient never runs and
			// client stays null; the subclass finalizers check for that.
			uri = new Uri(URI);
			// TryCount counts attempts and the field counts retries left: a TryCount of 3 gives 2
			// retries, 3 attempts in all.
			retryCount = TryCount - 1;
			headers = Headers;
			// RefineClient is virtual, so a subclass override runs here, before the subclass
			// constructor body.
			RefineClient();
		}

		public string ID
		{
			get { return id; }
		}

		protected WebClient Client
		{
			get { return client; }
		}

		public Uri URI
		{
			get { return uri; }
		}

		public int RetryCount
		{
			get { return retryCount; }
			set { retryCount = value; }
		}

		public event ProgressChangedEventHandler ProgressChanged
		{
			add { progressChanged += value; }
			remove { progressChanged -= value; }
		}

		public event FailedEventHandler Failed
		{
			add { failed += value; }
			remove { failed -= value; }
		}

		public event GetCompletedEventHandler GetCompleted
		{
			add { getCompleted += value; }
			remove { getCompleted -= value; }
		}

		public event SendCompletedEventHandler SendCompleted
		{
			add { sendCompleted += value; }
			remove { sendCompleted -= value; }
		}

		public void Cancel()
		{
			// A cancelled async WebClient call still ends through its completed event, which the
			// subclasses handle.
			if (client != null)
				client.CancelAsync();
		}

		public abstract void Do();

		protected virtual void RefineClient()
		{
			client = Singleton<WebClients>.Instance.Get(headers);
		}

		protected void OnProgressChanged(ProgressChangedEventArgs e)
		{
			if (progressChanged != null)
				progressChanged(e);
		}

		protected void OnGetCompleted(GetCompletedEventArgs e)
		{
			if (getCompleted != null)
				getCompleted(e);
		}

		protected void OnGetFailed(FailedEventArgs e)
		{
			if (failed != null)
				failed(e);
		}

		protected void OnSendCompleted(SendCompletedEventArgs e)
		{
			if (sendCompleted != null)
				sendCompleted(e);
		}

		/// <summary>
		/// Failed gets and failed sends both go to the same Failed event.
		/// </summary>
		protected void OnSendFailed(FailedEventArgs e)
		{
			if (failed != null)
				failed(e);
		}

		/// <summary>
		/// Listed statuses are retried and end in Failed. Any other status, such as
		/// RequestCanceled, returns false, so the subclass ends in completion carrying the error.
		/// </summary>
		public static bool IsThatFailed(WebException Exception)
		{
			switch (Exception.Status)
			{
				case WebExceptionStatus.ConnectFailure:
					return true;
				case WebExceptionStatus.ConnectionClosed:
					return true;
				case WebExceptionStatus.NameResolutionFailure:
					return true;
				case WebExceptionStatus.PipelineFailure:
					return true;
				case WebExceptionStatus.ProtocolError:
					return true;
				case WebExceptionStatus.ProxyNameResolutionFailure:
					return true;
				case WebExceptionStatus.ReceiveFailure:
					return true;
				case WebExceptionStatus.SecureChannelFailure:
					return true;
				case WebExceptionStatus.SendFailure:
					return true;
				case WebExceptionStatus.ServerProtocolViolation:
					return true;
				case WebExceptionStatus.Timeout:
					return true;
				case WebExceptionStatus.TrustFailure:
					return true;
				case WebExceptionStatus.UnknownError:
					// A refused connection comes as UnknownError on this runtime: a connection failure too.
					return Exception.InnerException is HttpRequestException inner && inner.HttpRequestError == HttpRequestError.ConnectionError;
			}
			return false;
		}
	}
}
