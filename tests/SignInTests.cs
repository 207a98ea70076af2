/*
 * Checks sign-in on a fresh database with two users. AuthenticateUser returns the user's ID, or -1
 * on a failed sign-in. ServerAuthenticateUser accepts anna but not ben, whose last default right
 * is false. A user marked deleted can no longer sign in.
 */
using System;
using OfficeCalendarDataLibrary;
using Xunit;

public class SignInTests
{
	[Fact]
	public void UsersSignInWithTheirPassword()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		long userid;

		Assert.True(server.AuthenticateUser("ben", "pass", out userid));
		Assert.Equal(server.GetDBUserID("ben"), userid);
		Assert.False(server.AuthenticateUser("ben", "wrong", out userid));
		// A failed sign-in sets the out ID to -1 rather than leaving the ID from the sign-in
		// above.
		Assert.Equal(-1, userid);

		Assert.True(server.ServerAuthenticateUser("anna", "secret"));
		Assert.False(server.ServerAuthenticateUser("ben", "pass"));
		Assert.False(server.ServerAuthenticateUser("anna", "wrong"));

		server.MarkDeleteUser("ben");
		Assert.False(server.AuthenticateUser("ben", "pass", out userid));

		// These calls need no user. The server time must lie within a minute of UTC now, and the
		// connection string must hold the test file with backslashes, as TestDatabase writes it.
		Assert.True(server.getHandShake());
		Assert.InRange(server.GetServerCurrentTime(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
		Assert.Equal(System.Windows.Forms.Application.ProductVersion, server.GetServerVersionNumber());
		Assert.Contains(TestDatabase.File.Replace('/', '\\'), server.GetConnString());
	}
}
