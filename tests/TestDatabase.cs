using System;
using System.IO;
using OfficeCalendarDataLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Gives a test a new database made from the server's offcal.sql, and points /ConfigServer.xml at
// it, which RemoteSingleton's constructor reads as the program does. LogStep writes into the C:
// folder, which under Mono is a folder of that name in the working directory. /ConfigServer.xml is
// put back as it was when the tests' application domain unloads.
static class TestDatabase
{
	public static string File;

	static TestDatabase()
	{
		string configServer = System.IO.File.Exists("/ConfigServer.xml") ? System.IO.File.ReadAllText("/ConfigServer.xml") : null;
		AppDomain.CurrentDomain.DomainUnload += delegate
		{
			if (configServer == null)
				System.IO.File.Delete("/ConfigServer.xml");
			else
				System.IO.File.WriteAllText("/ConfigServer.xml", configServer);
		};
	}

	public static RemoteSingleton Create()
	{
		Directory.CreateDirectory("C:");
		string folder = Path.Combine(Path.GetTempPath(), "offcal" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "offcal.sql"), Path.Combine(folder, "offcal.sql"));
		File = Path.Combine(folder, "offcal.mdb");
		WriteConfigServer("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + File.Replace('/', '\\'));
		return new RemoteSingleton();
	}

	public static void WriteConfigServer(string connString)
	{
		System.IO.File.WriteAllText("/ConfigServer.xml", "<?xml version=\"1.0\"?><ConnectionString>" + connString + "</ConnectionString>");
	}

	public static RemoteSingleton CreateWithTwoUsers()
	{
		RemoteSingleton server = Create();
		AddTwoUsers(server);
		return server;
	}

	// Two users who grant each other every right, as the console adds them, on the demo licence
	// unless one is registered; the first is an admin.
	public static void AddTwoUsers(RemoteSingleton server)
	{
		if (!server.IsRegistered())
			server.RegisterDemo(Environment.MachineName.ToLower());
		server.RegisterUser("anna", "Anna", "Adams", "secret");
		server.SetDefaultRights(server.GetDBUserID("anna"), true, true, true, true, true, true, true);
		server.RegisterUser("ben", "Ben", "Brown", "pass");
		server.SetDefaultRights(server.GetDBUserID("ben"), true, true, true, true, true, true, false);
	}

	// Runs SQL on a database file directly, for what no call of the program reads or writes.
	public static object Sql(string file, string sql)
	{
		using (Mono.Data.Sqlite.SqliteConnection cnn = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + file))
		{
			cnn.Open();
			return new Mono.Data.Sqlite.SqliteCommand(sql, cnn).ExecuteScalar();
		}
	}
}
