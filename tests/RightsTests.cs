/*
 * Checks per-folder rights between two users: the rights list a user sees for a colleague, changes
 * made through UpdateUserRights, and the write checks. It also reads the same rights through a TCP
 * remoting proxy. Finally it checks that GetAllUserList shows only colleagues with a sync date,
 * each ClsUser carrying its folder rights.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using OfficeCalendarDataLibrary;
using Xunit;

public class RightsTests
{
	[Fact]
	public void RightsAreListedChangedAndReadBack()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		int anna = server.GetDBUserID("anna");
		int ben = server.GetDBUserID("ben");

		DataTable list = server.GetUserRightsList("anna").Tables[0];
		// A fresh two-user database gives anna one row per folder type for ben, with write allowed
		// on Calendars at first.
		Assert.Equal(new[] { "Calendars", "Contacts", "Tasks" }, list.Rows.Cast<DataRow>().Select(r => (string)r["FolderType"]).ToArray());
		Assert.All(list.Rows.Cast<DataRow>(), r => Assert.Equal("ben", r["UserName"]));
		Assert.True((bool)list.Rows[0]["WriteRight"]);

		server.UpdateUserRights(anna, ben, "Calendars", false, false, true, 3);
		server.UpdateUserRights(anna, ben, "Contacts", false, false, false, 2);
		Assert.False(server.HasWriteRights(anna, ben, "Calendars"));
		Assert.True(server.HasWriteRights(anna, ben, "Contacts"));
		// Anna still gets write rights on her own folders after the changes.
		Assert.True(server.HasWriteRights(anna, anna, "Calendars"));

		// ClsRights crosses remoting, as the client asks for it.
		ChannelServices.RegisterChannel(new TcpChannel(18021), false);
		// Marshalling the live server under a URI and fetching it through Activator makes
		// GetUserRights return a ClsRights that crossed a real TCP channel.
		RemotingServices.Marshal(server, "RightsTests");
		RemoteSingleton remote = (RemoteSingleton)Activator.GetObject(typeof(RemoteSingleton), "tcp://localhost:18021/RightsTests");
		ClsRights rights = remote.GetUserRights(anna, ben);
		Assert.Equal("False False True True", rights.AppointmentWrite + " " + rights.ContactRead + " " + rights.ContactWrite + " " + rights.TaskDelete);

		// The colleague list carries the rights of each folder, for colleagues who have synced.
		Assert.Empty(server.GetAllUserList(anna));
		server.setSyncDate("ben", DateTime.Now);
		ClsUser colleague = server.GetAllUserList(anna).Cast<ClsUser>().Single();
		Assert.Equal("ben", colleague.UserName);
		Assert.Equal("False True True", colleague.CanWriteCalendar + " " + colleague.CanReadCalendar + " " + colleague.CanDeleteTasks);
		Assert.False(colleague.CanReadContacts);
	}
}
