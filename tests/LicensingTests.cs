/*
 * Checks the licence flow of RemoteSingleton on a fresh database: a demo licence registered for
 * the lower-cased machine name, its validity date, and the refusal of altered codes. StoredCode
 * reads Tbl_License directly, so the tests can compare what the server keeps before and after each
 * call.
 */
using System;
using OfficeCalendarDataLibrary;
using Xunit;

public class LicensingTests
{
	[Fact]
	public void NewDatabaseRegistersTheDemoLicence()
	{
		RemoteSingleton server = TestDatabase.Create();
		string machine = Environment.MachineName.ToLower();

		Assert.False(server.IsRegistered());
		Assert.False(server.AllowAdd());
		Assert.True(server.RegisterDemo(machine));
		Assert.True(server.IsRegistered());
		Assert.True(server.IsValidLicense(machine));
		// The demo runs 15 days from today, and GetNumUsersForServerDisplay shows that same date
		// as its short date string.
		Assert.Equal(DateTime.Today.AddDays(15), server.GetValidityPeriod());
		Assert.Equal(DateTime.Today.AddDays(15).ToShortDateString(), server.GetNumUsersForServerDisplay());
		Assert.True(server.AllowAdd());

		// The stored demo code, entered again as the console's Enter Code does, is kept.
		string code = StoredCode();
		Assert.True(server.IsValidLicense(machine, code, false));
		// RegisterServer returns a day count: the days from the fixed start date to 14 days from
		// today, plus one.
		Assert.Equal((DateTime.Today.AddDays(14) - new DateTime(2004, 1, 1)).Days + 1, server.RegisterServer(code));
		Assert.Equal(code, StoredCode());
	}

	[Fact]
	public void RefusesWrongCodesAndALateDemo()
	{
		RemoteSingleton server = TestDatabase.Create();
		string machine = Environment.MachineName.ToLower();
		server.RegisterDemo(machine);
		string code = StoredCode();

		Assert.False(server.IsValidLicense(machine, "NOT A LICENCE!!", false));
		Assert.False(server.IsValidLicense("other-machine", code, false));
		// One character changed at index 7 must fail the check and leave the stored code
		// unchanged.
		Assert.False(server.IsValidLicense(machine, code.Substring(0, 7) + "X" + code.Substring(8), false));
		Assert.Equal(code, StoredCode());

		// A demo registered once is not registered again once users exist.
		server.RegisterUser("anna", "Anna", "Adams", "secret");
		Assert.False(server.RegisterDemo(machine));
	}

	private static string StoredCode()
	{
		return (string)TestDatabase.Sql(TestDatabase.File, "Select LicenseCode from Tbl_License");
	}
}
