using System;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Handles a tick or untick in a MyDataGridBoolColumn.
	/// </summary>
	public delegate void BoolValueChangedEventHandler(object sender, BoolValueChangedEventArgs e);
}
