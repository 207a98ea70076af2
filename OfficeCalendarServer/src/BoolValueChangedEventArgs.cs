using System;

namespace OfficeCalendarServer
{
	/// <summary>
	/// The grid cell whose check box changed, and its new value.
	/// </summary>
	public class BoolValueChangedEventArgs : EventArgs
	{
		private int row;
		private int column;
		private bool boolValue;

		public BoolValueChangedEventArgs(int row, int column, bool boolValue)
		{
			this.row = row;
			this.column = column;
			this.boolValue = boolValue;
		}

		public int Row
		{
			get { return row; }
		}

		public int Column
		{
			get { return column; }
		}

		public bool BoolValue
		{
			get { return boolValue; }
		}
	}
}
