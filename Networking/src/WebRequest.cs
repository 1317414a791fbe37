/*
 * Queues GET and POST requests, starts them from a 10 ms timer up to a concurrency limit, and
 * tracks from their outcomes whether the network can be reached. AsyncGet and AsyncSend build the
 * request, hook its completion so the in-progress count drops and the connection state is updated,
 * queue it, and return a RequestResult. In single-threaded mode the results are kept in a list
 * that Update drains, so caller events and connection events are raised on the thread that calls
 * Update.
 */
using System.Collections.Generic;
using System.Timers;
using System.Net;

namespace Networking
{
	public class WebRequest : Singleton<WebRequest>
	{
		/// <summary>
		/// Both flags start true, so the first connection event can only be ConnectionLost.
		/// </summary>
		private bool isConnectionAvailable = true;
		private bool reportedConnectionAvailable = true;
		private float currentTime;
		private ThreadSafeList<RequestResult> results = new ThreadSafeList<RequestResult>();
		private bool singleThreadedCallback;
		private DecompressionMethods decompressionMethod;
		/// <summary>
		/// Defaults to 0, and with 0 no queued request is started until the setter is called.
		/// </summary>
		private int concurrentConnectionsCount;
		private int inProgressRequestsCount;
		private ThreadSafeList<Request> requestsQueue = new ThreadSafeList<Request>();
		/// <summary>
		/// System.Timers.Timer raises Elapsed on thread-pool threads, so ticks can overlap;
		/// StartQueuedRequests locks on this timer.
		/// </summary>
		private Timer timer = new Timer(10);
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

		private WebRequest()
		{
			timer.Elapsed += new ElapsedEventHandler(StartQueuedRequests);
			timer.Start();
		}

		~WebRequest()
		{
			requestsQueue.Clear();
		}

		/// <summary>
		/// Call once per frame. In single-threaded mode it raises the stored events of the results
		/// and the connection events on the calling thread.
		/// </summary>
		public void Update()
		{
			RaiseConnectionEvents();
			// All results are taken out first and the unfinished ones put back, so Add calls from
			// other threads are not blocked while the events run.
			foreach (RequestResult result in results.Take(int.MaxValue))
				if (!result.RaiseStoredEvents())
					results.Add(result);
		}

		/// <summary>
		/// Runs on the timer's thread and starts queued requests while fewer than
		/// ConcurrentConnectionsCount are in progress.
		/// </summary>
		private void StartQueuedRequests(object sender, ElapsedEventArgs e)
		{
			lock (timer)
			{
				// With a limit of 4 and 3 in progress, one request is taken; a negative difference
				// takes none.
				foreach (Request request in requestsQueue.Take(concurrentConnectionsCount - inProgressRequestsCount))
				{
					// Incremented before Do, because a cache hit in GetRequest.Do raises the
					// completion, and with it the decrement, before Do returns.
					System.Threading.Interlocked.Increment(ref inProgressRequestsCount);
					request.Do();
				}
			}
		}

		public RequestResult AsyncSend(string URI, byte[] Data, Dictionary<string, string> Headers = null, int TryCount = 1)
		{
			// A TryCount below 1 allows no attempt, so no request is made and null is returned.
			if (TryCount < 1)
				return null;

			SendRequest request = new SendRequest(URI, Data, Headers, TryCount);
			request.SendCompleted += new SendCompletedEventHandler(SendRequestCompleted);
			request.Failed += new FailedEventHandler(RequestFailed);
			requestsQueue.Add(request);
			RequestResult result = new RequestResult(request);

			// Update needs the result only in single-threaded mode, to raise its stored events.
			if (singleThreadedCallback)
				results.Add(result);

			return result;
		}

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

		private void GetRequestComplete(GetCompletedEventArgs e)
		{
			System.Threading.Interlocked.Decrement(ref inProgressRequestsCount);
			SetConnectionAvailable(e);
		}

		private void SendRequestCompleted(SendCompletedEventArgs e)
		{
			System.Threading.Interlocked.Decrement(ref inProgressRequestsCount);
			SetConnectionAvailable(e);
		}

		private void RequestFailed(FailedEventArgs e)
		{
			System.Threading.Interlocked.Decrement(ref inProgressRequestsCount);
			SetConnectionAvailable(e);
		}

		/// <summary>
		/// The network was reached when there is no error or the error carries the server's answer;
		/// a cancelled request tells nothing about it.
		/// </summary>
		private void SetConnectionAvailable(RequestEventArgs e)
		{
			// A 404 is a ProtocolError that carries the server's Response, so the network counts
			// as reachable; a ConnectFailure has no Response and marks it lost.
			if (e.Error == null || e.Error.Status != WebExceptionStatus.RequestCanceled)
				isConnectionAvailable = e.Error == null || e.Error.Response != null;
			// In single-threaded mode Update raises the connection events instead, on its own
			// thread.
			if (!singleThreadedCallback)
				RaiseConnectionEvents();
		}

		/// <summary>
		/// Raises ConnectionLost or ConnectionFound when the state differs from the one last told.
		/// </summary>
		private void RaiseConnectionEvents()
		{
			if (isConnectionAvailable == reportedConnectionAvailable)
				return;
			reportedConnectionAvailable = isConnectionAvailable;

			if (reportedConnectionAvailable && connectionFound != null)
				connectionFound(new ConnectionFoundEventArgs());
			else if (!reportedConnectionAvailable && connectionLost != null)
				connectionLost(new ConnectionLostEventArgs());
		}
	}
}
