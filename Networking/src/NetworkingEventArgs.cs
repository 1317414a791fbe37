/*
 * Empty base that RequestEventArgs extends; it carries no data of its own.
 */
using System;

namespace Networking
{
	public class NetworkingEventArgs : EventArgs
	{
		public NetworkingEventArgs()
		{
		}
	}
}
