/*
 * Progress report for one request; a handler can set Cancel to stop the transfer.
 */
using System;

namespace Networking
{
	public class ProgressChangedEventArgs : RequestEventArgs
	{
		private float percentage;
		private long totalTransferedBytes;
		private long totalBytesToTransfer;
		private bool cancel = false;

		internal ProgressChangedEventArgs(string ID, long TotalTransferedBytes, long TotalBytesToTransfer, Uri URI) : base(ID, URI)
		{
			totalTransferedBytes = TotalTransferedBytes;
			totalBytesToTransfer = TotalBytesToTransfer;
			// A fraction, not a percent: 512 of 2048 bytes gives 0.25. When the total is unknown
			// and reported as -1, the value is negative.
			percentage = (float)totalTransferedBytes / totalBytesToTransfer;
		}

		public float Percentage
		{
			get { return percentage; }
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
