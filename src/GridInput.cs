// The input grid of the client's screens: a C1FlexGrid that takes a DataTable by column name, keeps
// its data rows ready for input, and tells its screen when the user ends the edit of a row.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class GridInput : C1.Win.C1FlexGrid.C1FlexGrid
	{
		public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
		public class RowChangeEventArgs : EventArgs
		{
			private int _Row;
			public RowChangeEventArgs(int Row)
			{
				this._Row = Row;
			}
			/// <summary>
			/// 结束编辑的行
			/// </summary>
			public int Row
			{
				get { return this._Row; }
			}
			/// <summary>
			/// 为 true 时光标留在该行
			/// </summary>
			public bool Cancel { get; set; }
		}
		/// <summary>
		/// 用户结束一行的编辑时发生
		/// </summary>
		public event RowChangeEventHandler RowEditChange;

		// Set when the user commits a typed value into a cell of the current row.
		private bool bRowEdited = false;

		public bool CopyOperation { get; set; }
		public string DataTableName { get; set; }
		public string GridStylesCode { get; set; }
		public int OperationState { get; set; }
		public bool Print { get; set; }
		public bool ReferenceDataOperation { get; set; }
		public bool Resume { get; set; }
		public bool ReturnData { get; set; }
		public string SelectColumnName { get; set; }
		public bool ShowDelete { get; set; }
		public bool ShowErrMessage { get; set; }
		public bool ShowFixedRowInput { get; set; }
		public bool ShowInsert { get; set; }
		public bool ShowSelectColumn { get; set; }
		public bool ShowSumGrid { get; set; }
		public DataTable StylesData { get; set; }
		public Hashtable StylesDataColmns { get; set; }
		public DataSet StylesDatas { get; set; }
		public Color SumGridBackColor { get; set; }
		public string SumLabel { get; set; }
		/// <summary>
		/// 至少保留的数据行数
		/// </summary>
		public int DataRows { get; set; }
		/// <summary>
		/// 列名到列号的对照表
		/// </summary>
		public Hashtable Colmns { get; set; }

		public int FixedRowHeigth
		{
			get { return this.ColumnHeadersHeight; }
			set { this.ColumnHeadersHeight = value; }
		}
		public int RowHeigth
		{
			get { return this.RowTemplate.Height; }
			set { this.RowTemplate.Height = value; }
		}

		private DataTable _GridDataSource;
		/// <summary>
		/// 按列名把表中各行从 Rows.Fixed 行起写入网格
		/// </summary>
		public DataTable GridDataSource
		{
			get { return this._GridDataSource; }
			set
			{
				this._GridDataSource = value;
				if (value == null) return;
				int iCount = this.Rows.Fixed + Math.Max(value.Rows.Count, this.DataRows);
				if (this.Rows.Count < iCount)
					this.Rows.Count = iCount;
				for (int i = 0; i < value.Rows.Count; i++)
				{
					foreach (DataColumn dc in value.Columns)
					{
						if (this.Columns.Contains(dc.ColumnName))
							this[i + this.Rows.Fixed, dc.ColumnName] = value.Rows[i][dc];
					}
				}
			}
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			base.OnColumnAdded(e);
			if (this.Colmns == null)
				this.Colmns = new Hashtable();
			this.Colmns[e.Column.Name] = e.Column.Index;
		}
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
			if (this.IsCurrentCellInEditMode)
				this.bRowEdited = true;
		}
		// Raises RowEditChange for the current row; returns whether it was cancelled.
		private bool OnRowEditChange()
		{
			RowChangeEventArgs e = new RowChangeEventArgs(this.Row);
			if (this.RowEditChange != null)
				this.RowEditChange(this, e);
			if (e.Cancel)
				this.Row = e.Row;
			else
				this.bRowEdited = false;
			return e.Cancel;
		}
		// Whether moving to iNewRow ends the edit of a changed row.
		private bool RowEditEnded(int iNewRow)
		{
			if (iNewRow == this.Row) return false;
			this.EndEdit();
			return this.bRowEdited;
		}
		// Enter ends the edit of the current row; Up and Down end it once a cell of it was changed.
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Enter)
			{
				base.ProcessDataGridViewKey(e);
				this.OnRowEditChange();
				return true;
			}
			if ((e.KeyData == Keys.Up && this.RowEditEnded(this.Row - 1)) || (e.KeyData == Keys.Down && this.RowEditEnded(this.Row + 1)))
			{
				this.OnRowEditChange();
				return true;
			}
			return base.ProcessDataGridViewKey(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTestInfo hit = this.HitTest(e.X, e.Y);
			if (hit.Type == DataGridViewHitTestType.Cell && this.RowEditEnded(hit.RowIndex + this.Rows.Fixed) && this.OnRowEditChange())
				return;
			base.OnMouseDown(e);
		}
	}
}
