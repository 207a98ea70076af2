/*
 * Records one permission row between two users: the pair of IDs, a folder type given as a free
 * string, and separate read, write and delete flags that all start false. The properties only
 * store values, and nothing here checks FolderType against a fixed set.
 */
using System;


namespace OfficeCalendarDataLibrary
{
    [Serializable]
	public class ClsUserRights
	{
		private long _userid=0;
		private long _otheruserid=0;
		private string _foldertype="";
		private bool _read=false;
		private bool _write=false;
		private bool _delete=false;


		public ClsUserRights()
		{

		}


		#region Properties.

		public Int64 UserID
		{
			get{ return _userid; }
			set { _userid = value; }
		}

		public Int64 OtherUserID
		{
			get{ return _otheruserid; }
			set { _otheruserid = value; }
		}

		public string FolderType
		{
			get{ return _foldertype; }
			set { _foldertype = value; }
		}

		public bool Read
		{
			get{ return _read; }
			set { _read = value; }
		}

		public bool Write
		{
			get{ return _write; }
			set { _write = value; }
		}

		public bool Delete
		{
			get{ return _delete; }
			set { _delete = value; }
		}

		#endregion




	}
}
