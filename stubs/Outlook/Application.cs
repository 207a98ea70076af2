// Stand-in for the Outlook object model (a host program). ApplicationClass holds one plain store of
// folders and items, kept in one XML file, <application data folder>/Outlook/store.xml. The file is
// read when an ApplicationClass is created and written again on every Save, Delete, Move and
// folder change, so a run can be given items and its result read back. The file looks like
//   <store><folder name="Contacts" kind="olFolderContacts">
//     <item type="ContactItem"><FullName>Ann Lee</FullName>...</item>
//     <folder name="Lee,Ann" kind="olFolderContacts">...</folder></folder></store>
// with one element per property (enums by name, dates as ISO 8601). An item without an EntryID
// gets one, and its times, when the file is read, and the file is written again.
using System;
using System.IO;
using System.Xml.Linq;

namespace Outlook
{
	public class ApplicationClass
	{
		internal string path = Path.Combine(Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Outlook"), "store.xml");
		internal MAPIFolder root;
		/// <summary>Set when reading the file gave an item its EntryID; the file is then written.</summary>
		internal bool stamped;

		public ApplicationClass()
		{
			root = new MAPIFolder(this, null, "", 0);
			if (File.Exists(path))
			{
				foreach (XElement folder in XElement.Load(path).Elements("folder"))
				{
					root.folders.Add(MAPIFolder.FromXml(this, root, folder));
				}
				if (stamped) Write();
			}
		}

		public NameSpace GetNamespace(string type)
		{
			return new NameSpace(this);
		}

		/// <summary>A new item that belongs to no folder until it is moved.</summary>
		public object CreateItem(OlItemType type)
		{
			return StoreItem.Create(this, type, null);
		}

		internal void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			XElement store = new XElement("store");
			foreach (MAPIFolder folder in root.folders)
			{
				store.Add(folder.ToXml());
			}
			store.Save(path);
		}
	}

	public class NameSpace
	{
		private ApplicationClass app;

		internal NameSpace(ApplicationClass app)
		{
			this.app = app;
		}

		/// <summary>The top folder of that kind, made (and named, e.g. "Contacts") when missing.</summary>
		public MAPIFolder GetDefaultFolder(OlDefaultFolders type)
		{
			foreach (MAPIFolder folder in app.root.folders)
			{
				if (folder.kind == type) return folder;
			}
			MAPIFolder made = new MAPIFolder(app, app.root, type.ToString().Substring(8), type);
			app.root.folders.Add(made);
			app.Write();
			return made;
		}

		/// <summary>The saved item with that EntryID in any folder, or null. There is one store.</summary>
		public object GetItemFromID(string entryID, object storeID)
		{
			return app.root.Find(entryID);
		}
	}
}
