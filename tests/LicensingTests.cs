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
		Assert.True(server.RegisterDemo(machine));
		Assert.True(server.IsRegistered());
		Assert.True(server.IsValidLicense(machine));
		Assert.Equal(DateTime.Today.AddDays(14), server.GetValidityPeriod().AddDays(-1));
		Assert.Equal(DateTime.Today.AddDays(14).AddDays(1).ToShortDateString(), server.GetNumUsersForServerDisplay());
		Assert.True(server.AllowAdd());
	}
}
