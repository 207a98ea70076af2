/*
 * Runs servername.Main on a temporary setup folder and checks that it leaves a client config
 * naming this machine, plus a copy of the folder's dotnetfx.exe, in c:/ocalclient, and that a
 * missing argument throws.
 */
using System;
using System.IO;
using OfficeCalendarInstallUtils;
using Xunit;

public class InstallUtilsTests
{
	[Fact]
	public void WritesClientConfigAndCopiesTheInstaller()
	{
		string setup = Path.Combine(Path.GetTempPath(), "ocsetup" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(setup);
		File.WriteAllText(Path.Combine(setup, "dotnetfx.exe"), "installer bytes");
		Directory.CreateDirectory("c:/ocalclient");
		// Removing any earlier copy makes the content check prove that this run of Main did the
		// copy.
		File.Delete("c:/ocalclient/Dotnetfx.exe");

		servername.Main(new string[] { setup });

		string config = File.ReadAllText("c:/ocalclient/configclient.xml");
		Assert.Contains("<appSettings>" + Environment.MachineName + ",1802,15</appSettings>", config);
		Assert.Equal("installer bytes", File.ReadAllText("c:/ocalclient/Dotnetfx.exe"));
	}

	[Fact]
	public void MissingArgumentThrows()
	{
		Assert.Throws<IndexOutOfRangeException>(() => servername.Main(new string[0]));
	}
}
