/*
 * Event arguments pairing a byte array, exposed read-only through Data, with the ID, error and URI
 * given to the RequestEventArgs base.
 */
using System;
using System.Net;

namespace Networking
{
    public class GetCompletedEventArgs : RequestEventArgs
    {
        private byte[] data;

        internal GetCompletedEventArgs(string ID, byte[] Data, WebException Error, Uri URI) : base(ID, Error, URI)
        {
            this.data = Data;
        }

        public byte[] Data
        {
            get { return this.data; }
        }
    }
}
