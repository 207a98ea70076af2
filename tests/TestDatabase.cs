using System;
using System.IO;
using OfficeCalendarDataLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Gives a test a new database made from the server's offcal.sql, and points /ConfigServer.xml at
// it, which RemoteSingleton's constructor reads as the program does.
static class TestDatabase
{
	public static RemoteSingleton Create()
	{
		string folder = Path.Combine(Path.GetTempPath(), "offcal" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "offcal.sql"), Path.Combine(folder, "offcal.sql"));
		File.WriteAllText("/ConfigServer.xml", "<?xml version=\"1.0\"?><ConnectionString>Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
			+ folder.Replace('/', '\\') + "\\offcal.mdb</ConnectionString>");
		return new RemoteSingleton();
	}
}
