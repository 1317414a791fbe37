/*
 * Runs the WebRequest singleton against a local HttpListener on a free loopback port, with
 * CacheSystem writing to an in-memory portal. A background thread serves every request the same
 * way. It records the posted bytes and content type, counts the hit, and answers with the current
 * status and a fixed 100000-byte body, holding back all but the first 1000 bytes until rest is
 * set. Callbacks run on worker threads unless a test turns on single-threaded mode, in which case
 * the test must call Update to deliver them. The singletons outlive each test, so handlers added
 * to their events are removed before a test ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Networking;
using WebRequest = Networking.WebRequest;
using Xunit;

public class NetworkingTests : IDisposable
{
	class MemoryPortal : ICachePortal
	{
		/// <summary>
		/// Counted under the lock on every write. A test waits on it to know a response has reached
		/// the cache.
		/// </summary>
		public int Writes;
		Dictionary<string, byte[]> items = new Dictionary<string, byte[]>();
		public bool Exists(string Name) { lock (items) return items.ContainsKey(Name); }
		/// <summary>
		/// The indexer throws for a name that was never written.
		/// </summary>
		public byte[] Read(string Name) { lock (items) return items[Name]; }
		public void Write(string Name, byte[] Data) { lock (items) { items[Name] = Data; Writes++; } }
	}

	HttpListener listener = new HttpListener();
	MemoryPortal portal = new MemoryPortal();
	string site = "http://127.0.0.1:" + FreePort() + "/";
	byte[] body = new byte[100000];
	int status = 200, hits;
	/// <summary>
	/// Starts set, so by default the server sends the whole body without pausing.
	/// </summary>
	ManualResetEventSlim rest = new ManualResetEventSlim(true);	// the body's first 1000 bytes go at once, the rest once set
	byte[] posted;
	string contentType;

	public NetworkingTests()
	{
		// Seed 1 gives the same body on every run, and downloads are compared with it byte for
		// byte.
		new Random(1).NextBytes(body);
		listener.Prefixes.Add(site);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		// Set on every construction because each test gets a new instance, while
		// WebRequest.Instance keeps its settings from the last test.
		WebRequest.Instance.ConcurrentConnectionsCount = 2;
		WebRequest.Instance.SingleThreadedCallback = false;
		// Points the cache at this test's empty portal, so a response cached by another test
		// cannot satisfy a request.
		CacheSystem.Instance.Portal = portal;
	}

	public void Dispose() { listener.Close(); CultureInfo.DefaultThreadCurrentCulture = null; }

	static int FreePort()
	{
		// Port 0 lets the system pick a free port, which is read back and released so the listener
		// can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	void Serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext c = listener.GetContext();
				MemoryStream m = new MemoryStream();
				// Read even for a GET, where it is empty, so the request is drained before the
				// reply.
				c.Request.InputStream.CopyTo(m);
				posted = m.ToArray();
				contentType = c.Request.ContentType;
				hits++;
				c.Response.StatusCode = status;
				// Declares the full length before any bytes go out, so the client can report
				// progress against it.
				c.Response.ContentLength64 = body.Length;
				c.Response.OutputStream.Write(body, 0, 1000);
				// Blocks here with 1000 bytes sent for as long as a test holds rest reset.
				rest.Wait();
				c.Response.OutputStream.Write(body, 1000, body.Length - 1000);
				c.Response.Close();
			}
		}
		catch (Exception) { }	// the listener was closed
	}

	/// <summary>
	/// Spins for up to 20 seconds and fails the test if the condition never holds.
	/// </summary>
	static void WaitFor(Func<bool> done) { Assert.True(SpinWait.SpinUntil(done, 20000)); }

	[Fact]
	public void AsyncGetDownloadsWithProgressAndCompletes()
	{
		float progress = 0;
		GetCompletedEventArgs got = null;
		RequestResult result = WebRequest.Instance.AsyncGet(site + "get");
		// Keeps the highest percentage seen, so the wait only needs 1 to have been reported once.
		result.ProgressChanged += e => progress = Math.Max(progress, e.Percentage);
		result.GetCompleted += e => got = e;
		WaitFor(() => got != null && progress == 1f);
		Assert.Equal(body, got.Data);
	}

	[Fact]
	public void RetryableFailureIsRetriedThenReportedFailed()
	{
		status = 500;
		FailedEventArgs failed = null;
		// The third argument, 3, lets the request reach the server three times in all before
		// Failed is raised, as hits shows.
		WebRequest.Instance.AsyncGet(site + "fail", null, 3).Failed += e => failed = e;
		WaitFor(() => failed != null);
		Assert.Equal(3, hits);
		// ProtocolError is the status for an HTTP error reply such as this 500.
		Assert.Equal(WebExceptionStatus.ProtocolError, failed.Error.Status);
	}

	[Fact]
	public void AsyncSendPostsTheBytesAndCompletes()
	{
		SendCompletedEventArgs sent = null;
		// The header name is lower case. HTTP header names are case-insensitive, and the server
		// sees it as the request's content type.
		Dictionary<string, string> headers = new Dictionary<string, string> { { "content-type", "application/json" } };
		WebRequest.Instance.AsyncSend(site + "send", new byte[] { 1, 2, 3 }, headers).SendCompleted += e => sent = e;
		WaitFor(() => sent != null);
		Assert.Null(sent.Error);
		Assert.Equal(new byte[] { 1, 2, 3 }, posted);
		Assert.Equal("application/json", contentType);
		Assert.Equal(body, sent.Data);	// the server's reply
	}

	[Fact]
	public void SingleThreadedModeWaitsForUpdateAndSecondGetComesFromCache()
	{
		WebRequest.Instance.SingleThreadedCallback = true;
		// Sets a non-invariant culture for new threads, which Dispose clears again.
		CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ko-KR");	// local time "2026. 12. 14. 오후 4:12:20"
		byte[] first = null, second = null;
		WebRequest.Instance.AsyncGet(site + "cached").GetCompleted += e => first = e.Data;
		// One portal write means the response was cached, but the handler has not run yet.
		WaitFor(() => portal.Writes == 1);
		Thread.Sleep(100);
		// After 100 ms the handler still has not run, since single-threaded callbacks wait for
		// Update.
		Assert.Null(first);
		WebRequest.Instance.Update();
		Assert.Equal(body, first);

		// Requests the same URL a second time. Hits staying at 1 shows the cache served it, and
		// Update is called inside the wait because only Update delivers the handler.
		WebRequest.Instance.AsyncGet(site + "cached").GetCompleted += e => second = e.Data;
		WaitFor(() => { WebRequest.Instance.Update(); return second != null; });
		Assert.Equal(body, second);
		Assert.Equal(1, hits);
	}

	[Fact]
	public void CancelSetInAProgressHandlerCancelsTheDownloadAndLosesNoConnection()
	{
		WebRequest.Instance.SingleThreadedCallback = true;
		int lost = 0;
		ConnectionLostEventHandler onLost = e => lost++;
		WebRequest.Instance.ConnectionLost += onLost;
		// Holds the server after the first 1000 bytes, so the download is still running when the
		// progress handler cancels it.
		rest.Reset();
		bool asked = false;
		GetCompletedEventArgs got = null;
		RequestResult get = WebRequest.Instance.AsyncGet(site + "cancel");
		get.ProgressChanged += e => e.Cancel = asked = true;
		get.GetCompleted += e => got = e;
		// Once the cancel has been asked for, rest is set so the server thread can finish this
		// response and go back to waiting for requests.
		WaitFor(() => { WebRequest.Instance.Update(); if (asked) rest.Set(); return got != null; });
		// One more Update delivers anything queued after the completion, so a ConnectionLost would
		// be counted before the check.
		WebRequest.Instance.Update();
		WebRequest.Instance.ConnectionLost -= onLost;
		Assert.Equal(WebExceptionStatus.RequestCanceled, got.Error.Status);
		Assert.Equal(0, lost);
	}

	[Fact]
	public void RelativeUrlIsRefusedAtOnceAndLeavesNothingToFailLater()
	{
		// Both calls throw at once for a relative URL, before any event can be attached.
		Assert.Throws<UriFormatException>(() => WebRequest.Instance.AsyncGet("songs/a.mid"));
		Assert.Throws<UriFormatException>(() => WebRequest.Instance.AsyncSend("songs/a", new byte[1]));
		// Forcing a collection and the finalizers makes whatever the refused requests do when
		// finalized happen inside this test.
		GC.Collect();
		GC.WaitForPendingFinalizers();	// the refused requests are finalized here
	}

	[Fact]
	public void RefusedConnectionFailsAndConnectionIsLostThenFound()
	{
		int lost = 0, found = 0;
		ConnectionLostEventHandler onLost = e => lost++;
		ConnectionFoundEventHandler onFound = e => found++;
		WebRequest.Instance.ConnectionLost += onLost;
		WebRequest.Instance.ConnectionFound += onFound;
		FailedEventArgs refused = null;
		bool completed = false;
		// Two tries are allowed, against a port that FreePort has already released, so the
		// connection is refused.
		RequestResult get = WebRequest.Instance.AsyncGet("http://127.0.0.1:" + FreePort() + "/", null, 2);	// nothing listens there
		get.Failed += e => refused = e;
		get.GetCompleted += e => completed = true;
		// A refused connection raises ConnectionLost once as well as Failed, and GetCompleted is
		// never raised.
		WaitFor(() => lost == 1 && refused != null);
		Assert.False(completed);
		// A later request that reaches the server raises ConnectionFound.
		WebRequest.Instance.AsyncGet(site + "back");
		WaitFor(() => found == 1);
		WebRequest.Instance.ConnectionLost -= onLost;
		WebRequest.Instance.ConnectionFound -= onFound;
	}
}
