// Stand-in for the C1FlexGrid grid component, which no registry serves here: a DataGridView with
// the members that PM_TaxRate and GridInput call. Grid row numbers count the one header row, so grid
// row r is DataGridView row r - Rows.Fixed. A cell holds a value of its column's data type, or null.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public enum AllowMergingEnum
	{
		None,
		FixedOnly
	}

	public enum AllowSortingEnum
	{
		None
	}

	public enum KeyActionEnum
	{
		None
	}

	/// <summary>
	/// 单元格样式，保存其定义文本
	/// </summary>
	public class CellStyleCollection
	{
		private string _StylesText;
		public CellStyleCollection(string StylesText)
		{
			this._StylesText = StylesText;
		}
	}

	public class Row
	{
		private DataGridViewRow _GridRow;
		internal Row(DataGridViewRow GridRow)
		{
			this._GridRow = GridRow;
		}
		public bool AllowEditing
		{
			get { return !this._GridRow.ReadOnly; }
			set { this._GridRow.ReadOnly = !value; }
		}
	}

	public class RowCollection
	{
		private DataGridView _Grid;
		// The count asked for while the grid has no columns yet; it is applied with the first column.
		private int _Count = 1;
		internal RowCollection(DataGridView Grid)
		{
			this._Grid = Grid;
		}
		public int Fixed
		{
			get { return 1; }
		}
		public int Count
		{
			get { return this._Grid.ColumnCount == 0 ? this._Count : this._Grid.RowCount + this.Fixed; }
			set
			{
				this._Count = value;
				if (this._Grid.ColumnCount > 0)
					this._Grid.RowCount = Math.Max(value - this.Fixed, 0);
			}
		}
		internal void ApplyCount()
		{
			this.Count = this._Count;
		}
		public Row this[int index]
		{
			get { return new Row(this._Grid.Rows[index - this.Fixed]); }
		}
		public void Remove(int index)
		{
			this._Grid.Rows.RemoveAt(index - this.Fixed);
		}
	}

	public class C1FlexGrid : DataGridView
	{
		private RowCollection _Rows;
		public C1FlexGrid()
		{
			this._Rows = new RowCollection(this);
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
			this.RowHeadersVisible = false;
			this.MultiSelect = false;
			this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
		}

		public AllowMergingEnum AllowMerging { get; set; }
		public AllowSortingEnum AllowSorting { get; set; }
		public KeyActionEnum KeyActionEnter { get; set; }
		public CellStyleCollection Styles { get; set; }
		public string ColumnInfo { get; set; }
		public Image CellButtonImage { get; set; }

		public new RowCollection Rows
		{
			get { return this._Rows; }
		}
		public DataGridViewColumnCollection Cols
		{
			get { return this.Columns; }
		}
		/// <summary>
		/// 当前行，含表头行；无当前单元格时为 Rows.Fixed - 1
		/// </summary>
		public int Row
		{
			get { return this.CurrentCell == null ? this.Rows.Fixed - 1 : this.CurrentCell.RowIndex + this.Rows.Fixed; }
			set { this.MoveTo(value - this.Rows.Fixed, this.CurrentCell == null ? 0 : this.CurrentCell.ColumnIndex); }
		}
		/// <summary>
		/// 当前列；设为 -1 时结束正在进行的编辑
		/// </summary>
		public int Col
		{
			get { return this.CurrentCell == null ? -1 : this.CurrentCell.ColumnIndex; }
			set
			{
				if (value < 0)
					this.EndEdit();
				else
					this.MoveTo(this.CurrentCell == null ? 0 : this.CurrentCell.RowIndex, value);
			}
		}
		public object this[int row, string columnName]
		{
			get
			{
				object oValue = base.Rows[row - this.Rows.Fixed].Cells[columnName].Value;
				return oValue == DBNull.Value ? null : oValue;
			}
			set { base.Rows[row - this.Rows.Fixed].Cells[columnName].Value = this.ConvertValue(value, this.Columns[columnName].ValueType); }
		}

		private void MoveTo(int iRow, int iCol)
		{
			if (iRow >= 0 && iRow < this.RowCount && iCol >= 0 && iCol < this.ColumnCount)
				this.CurrentCell = base.Rows[iRow].Cells[iCol];
		}
		// A value that does not convert to the column's type (a blank, the text "null") leaves the cell empty.
		private object ConvertValue(object oValue, Type DataType)
		{
			if (oValue == null || oValue == DBNull.Value)
				return null;
			if (DataType == null)
				return oValue;
			try
			{
				return Convert.ChangeType(oValue, DataType);
			}
			catch (Exception)
			{
				return null;
			}
		}
		// A typed value is converted to the column's type when its edit ends.
		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			DataGridViewCell myCell = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
			myCell.Value = this.ConvertValue(myCell.Value, myCell.OwningColumn.ValueType);
			base.OnCellEndEdit(e);
		}
		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			base.OnColumnAdded(e);
			// AllowSorting None: a header click does not sort.
			e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
			if (this.ColumnCount == 1)
				this.Rows.ApplyCount();
		}
		// KeyActionEnter None: Enter ends the edit and leaves the cursor where it is.
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyData != Keys.Enter)
				return base.ProcessDataGridViewKey(e);
			this.EndEdit();
			return true;
		}
	}
}
