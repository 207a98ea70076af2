// Stand-in for the Outlook object model (a host program): folders, the folder collection and the
// item collection. Items.Restrict and Items.Find evaluate the filters the client writes:
// [Property] compared with = or > to a quoted value or to True/False, joined with AND, OR and
// parentheses. Dates are compared as dates, enums and numbers as numbers, text without case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Outlook
{
	public class MAPIFolder
	{
		internal ApplicationClass app;
		internal MAPIFolder parent;
		internal OlDefaultFolders kind;
		internal List<MAPIFolder> folders = new List<MAPIFolder>();
		internal List<StoreItem> items = new List<StoreItem>();

		internal MAPIFolder(ApplicationClass app, MAPIFolder parent, string name, OlDefaultFolders kind)
		{
			this.app = app;
			this.parent = parent;
			this.Name = name;
			this.kind = kind;
		}

		public string Name { get; private set; }
		public Folders Folders { get { return new Folders(this); } }
		public Items Items { get { return new Items(this, items); } }
		public string StoreID { get { return "Store"; } }

		/// <summary>Removes the folder with its items and subfolders.</summary>
		public void Delete()
		{
			parent.folders.Remove(this);
			app.Write();
		}

		internal StoreItem Find(string entryID)
		{
			foreach (StoreItem item in items)
			{
				if (item.EntryID == entryID) return item;
			}
			foreach (MAPIFolder folder in folders)
			{
				StoreItem found = folder.Find(entryID);
				if (found != null) return found;
			}
			return null;
		}

		internal XElement ToXml()
		{
			XElement e = new XElement("folder", new XAttribute("name", Name), new XAttribute("kind", kind));
			foreach (MAPIFolder folder in folders) e.Add(folder.ToXml());
			foreach (StoreItem item in items) e.Add(item.ToXml());
			return e;
		}

		internal static MAPIFolder FromXml(ApplicationClass app, MAPIFolder parent, XElement e)
		{
			MAPIFolder folder = new MAPIFolder(app, parent, (string)e.Attribute("name"),
				(OlDefaultFolders)Enum.Parse(typeof(OlDefaultFolders), (string)e.Attribute("kind")));
			foreach (XElement child in e.Elements("folder")) folder.folders.Add(FromXml(app, folder, child));
			foreach (XElement child in e.Elements("item")) folder.items.Add(StoreItem.FromXml(app, folder, child));
			return folder;
		}
	}

	public class Folders
	{
		private MAPIFolder parent;

		internal Folders(MAPIFolder parent)
		{
			this.parent = parent;
		}

		public int Count { get { return parent.folders.Count; } }

		/// <summary>A subfolder by name or by 1-based index; an unknown name throws.</summary>
		public MAPIFolder Item(object index)
		{
			if (!(index is string)) return parent.folders[Convert.ToInt32(index) - 1];
			foreach (MAPIFolder folder in parent.folders)
			{
				if (string.Equals(folder.Name, (string)index, StringComparison.OrdinalIgnoreCase)) return folder;
			}
			throw new COMException("The folder " + index + " was not found.");
		}

		/// <summary>Makes a subfolder; a name already in use throws.</summary>
		public MAPIFolder Add(string name, object type)
		{
			foreach (MAPIFolder folder in parent.folders)
			{
				if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					throw new COMException("A folder named " + name + " already exists.");
				}
			}
			MAPIFolder made = new MAPIFolder(parent.app, parent, name, type == null ? parent.kind : (OlDefaultFolders)type);
			parent.folders.Add(made);
			parent.app.Write();
			return made;
		}
	}

	/// <summary>
	/// A folder's items (live), or the fixed result of Restrict. Indexes are 1-based.
	/// </summary>
	public class Items
	{
		private MAPIFolder folder;
		private List<StoreItem> list;

		internal Items(MAPIFolder folder, List<StoreItem> list)
		{
			this.folder = folder;
			this.list = list;
		}

		public int Count { get { return list.Count; } }

		public object Item(object index)
		{
			return list[Convert.ToInt32(index) - 1];
		}

		/// <summary>A new item for this folder; it joins the folder when it is saved.</summary>
		public object Add(object type)
		{
			return StoreItem.Create(folder.app, (OlItemType)type, folder);
		}

		/// <summary>Deletes the item at that 1-based index.</summary>
		public void Remove(int index)
		{
			list[index - 1].Delete();
		}

		public Items Restrict(string filter)
		{
			return new Items(folder, list.FindAll(delegate(StoreItem item) { return Matches(item, filter); }));
		}

		/// <summary>The first item that matches, or null.</summary>
		public object Find(string filter)
		{
			return list.Find(delegate(StoreItem item) { return Matches(item, filter); });
		}

		private static bool Matches(StoreItem item, string filter)
		{
			List<string> tokens = Tokens(filter);
			int pos = 0;
			bool result = Or(item, tokens, ref pos);
			if (pos != tokens.Count) throw new COMException("Cannot parse the filter " + filter);
			return result;
		}

		/// <summary>Splits a filter into [Name], 'text', ( ) = > and words.</summary>
		private static List<string> Tokens(string filter)
		{
			List<string> tokens = new List<string>();
			int i = 0;
			while (i < filter.Length)
			{
				int start = i;
				char c = filter[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (c == '[') i = filter.IndexOf(']', i) + 1;
				else if (c == '\'') i = filter.IndexOf('\'', i + 1) + 1;
				else if ("()=>".IndexOf(c) >= 0) i++;
				else while (i < filter.Length && char.IsLetterOrDigit(filter[i])) i++;
				if (i <= start) throw new COMException("Cannot parse the filter " + filter);
				tokens.Add(filter.Substring(start, i - start));
			}
			return tokens;
		}

		private static bool Or(StoreItem item, List<string> tokens, ref int pos)
		{
			bool result = And(item, tokens, ref pos);
			while (pos < tokens.Count && tokens[pos].ToUpperInvariant() == "OR")
			{
				pos++;
				bool right = And(item, tokens, ref pos);
				result = result || right;
			}
			return result;
		}

		private static bool And(StoreItem item, List<string> tokens, ref int pos)
		{
			bool result = Comparison(item, tokens, ref pos);
			while (pos < tokens.Count && tokens[pos].ToUpperInvariant() == "AND")
			{
				pos++;
				bool right = Comparison(item, tokens, ref pos);
				result = result && right;
			}
			return result;
		}

		private static bool Comparison(StoreItem item, List<string> tokens, ref int pos)
		{
			if (tokens[pos] == "(")
			{
				pos++;
				bool inner = Or(item, tokens, ref pos);
				if (tokens[pos++] != ")") throw new COMException("Missing ) in the filter.");
				return inner;
			}
			string name = tokens[pos++].Trim('[', ']');
			string op = tokens[pos++];
			string text = tokens[pos++].Trim('\'');
			PropertyInfo property = item.GetType().GetProperty(name);
			if (property == null) return false;
			object value = property.GetValue(item, null);
			int compared;
			if (value is DateTime) compared = ((DateTime)value).CompareTo(DateTime.Parse(text, CultureInfo.CurrentCulture));
			else if (value is bool) compared = ((bool)value).CompareTo(bool.Parse(text));
			else if (value is string) compared = string.Compare((string)value, text, StringComparison.OrdinalIgnoreCase);
			else compared = Convert.ToInt64(value).CompareTo(long.Parse(text));
			if (op == "=") return compared == 0;
			if (op == ">") return compared > 0;
			throw new COMException("Unknown operator " + op + " in the filter.");
		}
	}
}
