/*
 * Holds one sticky note as a plain serializable record: two IDs, the text and categories, a colour
 * code, a position and size, and creation and modification times. Every property reads and writes
 * its backing field directly with no checks, so any value set is kept exactly as given.
 */
using System;

namespace OfficeCalendarDataLibrary
{
    [Serializable]
	public class ClsNotes
	{
        /// <summary>
        /// Starts at zero until an ID is assigned; nothing here requires it to be positive or
        /// unique.
        /// </summary>
        private long _notesid = 0;
        private long _userid = 0;
        private string _entryid = "";
		/// <summary>
		/// Left unset, both DateTime fields hold DateTime.MinValue.
		/// </summary>
		private DateTime _creationtime;
		private string _body = "";
		private string _categories = "";
		private int _color = 0;
		private int _height = 0;
		/// <summary>
		/// Left, Top, Width and Height are stored independently, and nothing stops a negative or
		/// zero size.
		/// </summary>
		private int _left = 0;
		private int _top = 0;
		private int _width = 0;
		private DateTime _lastmodification;

        public ClsNotes()
        {

        }

        public Int64 NotesID
        {
            get { return _notesid; }
            set { _notesid = value; }
        }

        public Int64 UserID
        {
            get { return _userid; }
            set { _userid = value; }
        }

		public DateTime CreationTime
		{
			get{ return _creationtime; }
			set { _creationtime = value; }
		}

		public string Body
		{
			get{ return _body; }
			set { _body = value; }
		}

		public string Categories
		{
			get{ return _categories; }
			set { _categories = value; }
		}

		public int Color
		{
			get{ return _color; }
			set { _color = value; }
		}

		public int Height
		{
			get{ return _height; }
			set { _height = value; }
		}


		public int Left
		{
			get{ return _left; }
			set { _left = value; }
		}

		public int Top
		{
			get{ return _top; }
			set { _top = value; }
		}
		public int Width
		{
			get{ return _width; }
			set { _width = value; }
		}

        public string EntryID
        {
            get { return _entryid; }
            set { _entryid = value; }
        }

		public DateTime LastModificationTime
		{
			get{ return _lastmodification; }
			set { _lastmodification = value; }
		}

    }
}
