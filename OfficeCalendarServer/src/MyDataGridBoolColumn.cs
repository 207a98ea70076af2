using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeCalendarServer
{
	/// <summary>
	/// A check box column that raises BoolValueChanged as soon as the user ticks or unticks a box.
	/// </summary>
	public class MyDataGridBoolColumn : DataGridBoolColumn
	{
		public event BoolValueChangedEventHandler BoolValueChanged;

		private int column;
		private int editRow = -1;
		private object editValue;
		private DataGrid grid;
		private bool painted = false;

		public MyDataGridBoolColumn(int column)
		{
			this.column = column;
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			base.SetDataGridInColumn(value);
			if (value != null && grid == null)
			{
				grid = value;
				grid.MouseUp += new MouseEventHandler(Grid_MouseUp);
				grid.KeyUp += new KeyEventHandler(Grid_KeyUp);
			}
		}

		//Mono starts as if row 0 were being edited and paints its box unticked: end that before the first paint
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			if (!painted)
			{
				painted = true;
				if (editRow < 0)
				{
					Abort(0);
				}
			}
			base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			editRow = rowNum;
			editValue = GetColumnValueAtRow(source, rowNum);
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			bool result = base.Commit(dataSource, rowNum);
			if (rowNum == editRow)
			{
				editRow = -1;
				object value = GetColumnValueAtRow(dataSource, rowNum);
				if (!value.Equals(editValue) && BoolValueChanged != null)
				{
					BoolValueChanged(this, new BoolValueChangedEventArgs(rowNum, column, TrueValue.Equals(value)));
				}
			}
			return result;
		}

		protected override void Abort(int rowNum)
		{
			editRow = -1;
			base.Abort(rowNum);
		}

		//The grid toggles the box on a click or space; commit it at once and go on editing the cell.
		//Columns of a table style that the grid no longer holds stay hooked but save nothing.
		private void SaveValue()
		{
			if (editRow >= 0 && grid.TableStyles.Contains(this.DataGridTableStyle))
			{
				grid.EndEdit(this, editRow, false);
				grid.CurrentCell = grid.CurrentCell;
			}
		}

		private void Grid_MouseUp(object sender, MouseEventArgs e)
		{
			SaveValue();
		}

		private void Grid_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				SaveValue();
			}
		}
	}
}
