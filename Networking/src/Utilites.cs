/*
 * Makes request IDs from the third and fourth groups of a new GUID: 8 hex characters.
 */
using System;

namespace Networking
{
	internal sealed class Utilites
	{
		public static string NewID
		{
			get
			{
				string[] all = Guid.NewGuid().ToString().Split('-');
				return all[2] + all[3];
			}
		}
	}
}
