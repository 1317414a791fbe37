using System;
using System.Net;

namespace Networking
{
    public class GetCompletedEventArgs : RequestEventArgs
    {
        // Fields

        private byte[] data;

        // Constructors

        internal GetCompletedEventArgs(string ID, byte[] Data, WebException Error, Uri URI) : base(ID, Error, URI)
        {
            // The array is kept by reference, not copied.
            this.data = Data;
        }

        // Properties

        public byte[] Data
        {
            // Returns that same array, so all callers share it.
            get { return this.data; }
        }
    }
}
