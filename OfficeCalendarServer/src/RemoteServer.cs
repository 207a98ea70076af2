using System;
using System.Runtime.Remoting;

using OfficeCalendarDataLibrary;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Publishes RemoteSingleton as the well-known singleton "OfficeCalendarServer"
	/// on the channels that FrmServerComponent registers.
	/// </summary>
	public class RemoteServer
	{
		//The service stays registered when the channel is stopped, so a restart reuses it
		private static bool registered = false;

		public RemoteServer()
		{
			if (!registered)
			{
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteSingleton), "OfficeCalendarServer", WellKnownObjectMode.Singleton);
				registered = true;
			}
		}
	}
}
