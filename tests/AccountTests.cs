/*
 * Checks user accounts end to end against a fresh two-user database: registration checks, listing,
 * password encoding, edits that change the admin count, marking a user deleted and purging that
 * user. Each step reads its result back through other server calls, so every assert depends on the
 * steps above it.
 */
using System;
using System.Collections;
using System.Linq;
using OfficeCalendarDataLibrary;
using Xunit;

public class AccountTests
{
	[Fact]
	public void UsersAreRegisteredEditedAndDeleted()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();

		Assert.True(server.CheckRegisterUser("anna", "", ""));
		Assert.True(server.CheckRegisterUser("someone", "Ben", "Brown"));
		Assert.False(server.CheckRegisterUser("carl", "Carl", "Clark"));
		Assert.False(server.RegisterUser("anna", "Another", "Anna", "x"));
		Assert.Equal(new[] { "anna", "ben" }, server.GetAllUserList().Cast<ClsUser>().Select(u => u.UserName).ToArray());
		Assert.Equal(1, server.AdminUserCount());

		ClsUser ben = server.GetUserInfo("ben");
		Assert.Equal("Brown", ben.LastName);
		Assert.Equal("pass", ben.Pass);
		Assert.Equal("0", ben.UserType);
		Assert.Equal("cGFzcw==", server.encrypt("pass"));
		Assert.Equal("pass", server.decrypt("cGFzcw=="));

		server.UpdateUserInfo("ben", "Benjamin", "O'Brown", "new", 1);
		ben = server.GetUserInfo("ben");
		Assert.Equal("Benjamin O'Brown new 1", ben.FirstName + " " + ben.LastName + " " + ben.Pass + " " + ben.UserType);
		// User type 1 counts as admin, so giving it to ben raises the count from 1 to 2.
		Assert.Equal(2, server.AdminUserCount());

		DateTime before = DateTime.UtcNow.AddMinutes(-1);
		server.MarkDeleteUser("ben");
		Assert.Equal(new[] { "anna" }, server.GetAllUserList().Cast<ClsUser>().Select(u => u.UserName).ToArray());
		// before lies a minute back, so the deletion just made falls after it; the time a minute
		// ahead in the next assert leaves it out.
		Assert.Equal("ben", ((ClsUser)server.GetDeletedUserList("anna", before).Cast<ClsUser>().Single()).UserName);
		Assert.Empty(server.GetDeletedUserList("anna", DateTime.UtcNow.AddMinutes(1)));

		// A deleted user is purged once it is older than 30 days before the oldest sync.
		server.setSyncDate("anna", DateTime.Now.AddDays(40));
		server.RemoveDeletedItems();
		// ben's own sync date has not been moved yet, and ben is still kept with id 2.
		Assert.Equal(2, server.GetDBUserID("ben"));
		server.setSyncDate("ben", DateTime.Now.AddDays(40));
		server.RemoveDeletedItems();
		// Once both sync dates are 40 days ahead, the oldest is too, and the deletion made today
		// lies 40 days before it, past the 30; GetDBUserID then gives 0 for the purged name.
		Assert.Equal(0, server.GetDBUserID("ben"));
		Assert.NotEqual(0, server.GetDBUserID("anna"));
	}
}
