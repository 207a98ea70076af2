/*
 * Checks that each sync date set for a user reads back as the same instant in UTC. An unset date
 * reads as 1 January 1970, and setting a date under a day-first culture does not shift it.
 */
using System;
using System.Globalization;
using System.Threading;
using OfficeCalendarDataLibrary;
using Xunit;

public class SyncDateTests
{
	[Fact]
	public void SyncDatesAreKeptInUniversalTime()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		DateTime first = new DateTime(2026, 3, 1, 8, 30, 0, DateTimeKind.Local);
		DateTime last = new DateTime(2026, 3, 2, 9, 45, 10, DateTimeKind.Local);
		DateTime start = new DateTime(2026, 3, 2, 9, 40, 0, DateTimeKind.Local);

		// The unset first sync is compared after ToLocalTime, unlike anna's unset sync date below,
		// which must equal 1970-01-01 exactly.
		Assert.Equal(new DateTime(1970, 1, 1), server.getFirstSync("ben").ToLocalTime().Date);
		server.setFirstSync("ben", first);
		server.setSyncDate("ben", last);
		server.setSyncStartDate("ben", start);

		// Each local input is converted to UTC before comparing. DateTime equality ignores Kind,
		// so only the ticks must match.
		Assert.Equal(first.ToUniversalTime(), server.getFirstSync("ben"));
		Assert.Equal(last.ToUniversalTime(), server.getSyncDate("ben"));
		Assert.Equal(start.ToUniversalTime(), server.getSyncStartDate("ben"));
		Assert.Equal(new DateTime(1970, 1, 1), server.getSyncDate("anna"));

		// A server whose culture writes the day first keeps the same dates.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// Under en-GB, 2 March formatted as text reads 02/03, which a month-first reader takes as
		// 3 February. The date read back must still match.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
		try
		{
			server.setSyncDate("anna", last);
			Assert.Equal(last.ToUniversalTime(), server.getSyncDate("anna"));
		}
		finally
		{
			// Restored even when the assertion throws, so later tests on this thread keep the
			// original culture.
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
