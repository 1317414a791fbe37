/*
 * Handle the caller gets back for one request. It subscribes to the request's events, records the
 * state and the latest event of each kind, and forwards them to the caller's handlers. With
 * SingleThreadedCallback off it forwards them at once, on the thread the request reports on. With
 * it on it only stores them, and WebRequest.Update later raises them through RaiseStoredEvents on
 * the caller's thread.
 */
using System;

namespace Networking
{
	public class RequestResult
	{
		private Request request = null;
		/// <summary>
		/// Set to Complete on either completion, even one carrying an error, and to Failed only
		/// after the retries run out.
		/// </summary>
		private State state = State.InProgress;
		private ProgressChangedEventHandler progressChanged;
		private FailedEventHandler failed;
		private GetCompletedEventHandler getCompleted;
		private SendCompletedEventHandler sendCompleted;
		private Uri uri = null;
		private ProgressChangedEventArgs progressChangedEvent = null;
		private GetCompletedEventArgs getCompletedEvent = null;
		private SendCompletedEventArgs sendCompletedEvent = null;
		private FailedEventArgs failedEvent = null;

		internal RequestResult(Request Request)
		{
			request = Request;
			uri = request.URI;
			// These handlers are added after WebRequest's own, so WebRequest counts the request as
			// finished before the caller hears of it.
			request.ProgressChanged += new ProgressChangedEventHandler(Request_ProgressChanged);
			request.GetCompleted += new GetCompletedEventHandler(Request_GetCompleted);
			request.SendCompleted += new SendCompletedEventHandler(Request_SendCompleted);
			request.Failed += new FailedEventHandler(Request_Failed);
		}

		public string ID
		{
			get { return request == null ? string.Empty : request.ID; }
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
			if (request != null)
				request.Cancel();
		}

		/// <summary>
		/// Cancel is read after the caller's handler runs, so a flag set in the handler cancels the
		/// transfer.
		/// </summary>
		private void Request_ProgressChanged(ProgressChangedEventArgs e)
		{
			progressChangedEvent = e;

			if (!Singleton<WebRequest>.Instance.SingleThreadedCallback && progressChanged != null)
				progressChanged(progressChangedEvent);

			if (e.Cancel)
				Cancel();
		}

		private void Request_Failed(FailedEventArgs e)
		{
			state = State.Failed;
			failedEvent = e;

			if (!Singleton<WebRequest>.Instance.SingleThreadedCallback && failed != null)
				failed(failedEvent);
		}

		private void Request_GetCompleted(GetCompletedEventArgs e)
		{
			state = State.Complete;
			getCompletedEvent = e;

			if (!Singleton<WebRequest>.Instance.SingleThreadedCallback && getCompleted != null)
				getCompleted(getCompletedEvent);
		}

		private void Request_SendCompleted(SendCompletedEventArgs e)
		{
			state = State.Complete;
			sendCompletedEvent = e;

			if (!Singleton<WebRequest>.Instance.SingleThreadedCallback && sendCompleted != null)
				sendCompleted(sendCompletedEvent);
		}

		/// <summary>
		/// Called by WebRequest.Update in single-threaded mode: raises the latest progress once, then
		/// the final event, and returns true once the final event is raised.
		/// </summary>
		internal bool RaiseStoredEvents()
		{
			// Exchange takes and clears the stored progress in one step, so a newer progress
			// stored meanwhile is kept for the next Update and none is raised twice.
			ProgressChangedEventArgs progress = System.Threading.Interlocked.Exchange(ref progressChangedEvent, null);
			if (progress != null && progressChanged != null)
				progressChanged(progress);
			// In this mode the caller's handler runs just above, so its Cancel flag is checked
			// here as well.
			if (progress != null && progress.Cancel)
				Cancel();

			// If several were stored, GetCompleted wins over SendCompleted, which wins over
			// Failed; a null result means the request is still running.
			RequestEventArgs last = getCompletedEvent ?? (RequestEventArgs)sendCompletedEvent ?? failedEvent;
			if (last is GetCompletedEventArgs && getCompleted != null)
				getCompleted((GetCompletedEventArgs)last);
			else if (last is SendCompletedEventArgs && sendCompleted != null)
				sendCompleted((SendCompletedEventArgs)last);
			else if (last is FailedEventArgs && failed != null)
				failed((FailedEventArgs)last);
			return last != null;
		}
	}
}
