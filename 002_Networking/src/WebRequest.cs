using System.Collections.Generic;
using System.Timers;
using System.Net;

namespace Networking
{
	/// <summary>
	/// Entry point that creates requests, queues them and tracks how many are in progress.
	/// </summary>
	public class WebRequest : Singleton<WebRequest>
	{
		private bool isConnectionAvailable;
		private float currentTime;
		private ThreadSafeList<RequestResult> results;
		/// <summary>
		/// When true, RequestResult stores events instead of raising them, and results are kept in
		/// a list.
		/// </summary>
		private bool singleThreadedCallback;
		private DecompressionMethods decompressionMethod;
		private int concurrentConnectionsCount;
		private int inProgressRequestsCount;
		private ThreadSafeList<Request> requestsQueue;
		private ConnectionLostEventHandler connectionLost;
		private ConnectionFoundEventHandler connectionFound;

		public bool SingleThreadedCallback
		{
			get { return singleThreadedCallback; }
			set { singleThreadedCallback = value; }
		}

		public DecompressionMethods DecompressionMethod
		{
			get { return decompressionMethod; }
		}

		public int ConcurrentConnectionsCount
		{
			set { concurrentConnectionsCount = value; }
		}

		public event ConnectionLostEventHandler ConnectionLost
		{
			add { connectionLost += value; }
			remove { connectionLost -= value; }
		}

		public event ConnectionFoundEventHandler ConnectionFound
		{
			add { connectionFound += value; }
			remove { connectionFound -= value; }
		}

		~WebRequest()
		{
			requestsQueue.Clear();
		}

		/// <summary>
		/// Returns null when TryCount is below 1. WebRequest's handlers are added before
		/// RequestResult's, so they run first.
		/// </summary>
		public RequestResult AsyncSend(string URI, byte[] Data, Dictionary<string, string> Headers = null, int TryCount = 1)
		{
			if (TryCount < 1)
				return null;

			SendRequest request = new SendRequest(URI, Data, Headers, TryCount);
			request.SendCompleted += new SendCompletedEventHandler(SendRequestCompleted);
			request.Failed += new FailedEventHandler(RequestFailed);
			requestsQueue.Add(request);
			RequestResult result = new RequestResult(request);

			if (singleThreadedCallback)
				results.Add(result);

			return result;
		}

		/// <summary>
		/// The same rules as AsyncSend: TryCount must be at least 1 and includes the first attempt.
		/// </summary>
		public RequestResult AsyncGet(string URI, Dictionary<string, string> Headers = null, int TryCount = 1)
		{
			if (TryCount < 1)
				return null;

			GetRequest request = new GetRequest(URI, Headers, TryCount);
			request.GetCompleted += new GetCompletedEventHandler(GetRequestComplete);
			request.Failed += new FailedEventHandler(RequestFailed);
			requestsQueue.Add(request);
			RequestResult result = new RequestResult(request);

			if (singleThreadedCallback)
				results.Add(result);

			return result;
		}

		/// <summary>
		/// Each request finishes through exactly one of these three handlers, so the count drops
		/// once per request.
		/// </summary>
		private void GetRequestComplete(GetCompletedEventArgs e)
		{
			--inProgressRequestsCount;
		}

		private void SendRequestCompleted(SendCompletedEventArgs e)
		{
			--inProgressRequestsCount;
		}

		private void RequestFailed(FailedEventArgs e)
		{
			--inProgressRequestsCount;
		}
	}
}
