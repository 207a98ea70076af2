/*
 * Runs two independent steps that each swallow their own errors, so a failed config write never
 * stops the installer copy.
 */
namespace OfficeCalendarInstallUtils
 {
	using System;
	using System.Xml;
	using System.IO;
	using System.Text;

	public class servername
	{
	
		public servername()
		{
		}
		public static void Main(string[] args)
		{
			// Read outside any try, so a missing argument throws; quotes are stripped and every
			// backslash is doubled.
			string dotfilepath=args[0].Replace("\\", "\\\\").Replace("\"","")+"\\dotnetfx.exe";

			try
			{
				FileInfo configfile = new FileInfo("c:\\ocalclient\\configclient.xml");
				if (configfile.Exists)
				{
					configfile.Delete(); 
				}
				
				XmlTextWriter writer=new XmlTextWriter(configfile.FullName,Encoding.UTF8);
				writer.WriteStartDocument(); 
				writer.WriteElementString("appSettings",Environment.MachineName + ",1802,15");
				writer.Close();
			}
			catch 
			{
			}
			try
			{
				FileInfo dotfile = new FileInfo(dotfilepath);
				if (dotfile.Exists)
				{
					// Passing true overwrites any copy already in the target folder.
					dotfile.CopyTo("c:\\ocalclient\\Dotnetfx.exe",true); 
				}
			}
			catch
			{
			}

		}
	}
}
