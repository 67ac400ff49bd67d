/*
 * Edits a progressive tax-rate table: a grid of brackets (grade, lower limit, upper limit, rate,
 * quick deduction) plus two deduction amounts held in input boxes found by name. On load the form
 * sets its server object codes, initializes its inputs from a style code and queries the server,
 * which fills the grid and both boxes. Each row change and each row delete rebuilds the grid
 * through GetGridData. GetGridData validates the brackets, re-derives lower limits, appends an
 * open top bracket and fills quick deductions through ComputeQuickDeduct. Saving sends that
 * rebuilt table and a deduction table in one request, then queries again; the Save button and F6
 * share one permission check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using System.Data;
namespace ZENLEREX.Client.PM
{
	public class PM_TaxRate : ZENLEREX.Win.Frm.FrmBaseInput
	{
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		private System.Windows.Forms.ToolBarButton PrintSetButton;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.Windows.Forms.ToolBarButton toolBarButton;
		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		/// <summary>
		/// The bracket grid; its RowEditChange event drives validation and rebuilding of the whole
		/// table.
		/// </summary>
		private ZENLEREX.Win.UserControl.GridInput gridInputAddRow;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set to "1" only while DeleteRowOperation rebuilds the grid, so that GetGridData does not
		/// report an empty first row during a delete.
		/// </summary>
		private string OperationState = string.Empty;
		public PM_TaxRate()
		{
            InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PM_TaxRate));
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.gridInputAddRow = new ZENLEREX.Win.UserControl.GridInput();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(656, 42);
			this.panel1.TabIndex = 13;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																															this.PrintSetButton,
																															this.PrintButton,
																															this.PrintViewButton,
																															this.toolBarButton,
																															this.DelButton,
																															this.toolBarButton2,
																															this.SaveButton,
																															this.toolBarButton1,
																															this.SysHelpButton,
																															this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(10, 1);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(657, 43);
			this.toolBarBase.TabIndex = 13;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintSetButton
			// 
			this.PrintSetButton.ImageIndex = 1;
			this.PrintSetButton.Tag = "PrintSetButton";
			this.PrintSetButton.Text = "设置";
			this.PrintSetButton.ToolTipText = "打印设置";
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 0;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "打印当前表格内容(Ctrl+P)";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 2;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "打印预览";
			// 
			// toolBarButton
			// 
			this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删行";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 12;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			this.SaveButton.ToolTipText = "保存税率(F6)";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// gridInputAddRow
			// 
			this.gridInputAddRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
			this.gridInputAddRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gridInputAddRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.gridInputAddRow.BackColor = System.Drawing.SystemColors.Window;
			this.gridInputAddRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputAddRow.CellButtonImage")));
			this.gridInputAddRow.Colmns = null;
			this.gridInputAddRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
			this.gridInputAddRow.CopyOperation = false;
			this.gridInputAddRow.DataRows = 8;
			this.gridInputAddRow.DataTableName = "";
			this.gridInputAddRow.FixedRowHeigth = 21;
			this.gridInputAddRow.GridDataSource = null;
			this.gridInputAddRow.GridStylesCode = "";
			this.gridInputAddRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.gridInputAddRow.Location = new System.Drawing.Point(8, 72);
			this.gridInputAddRow.Name = "gridInputAddRow";
			this.gridInputAddRow.OperationState = 0;
			this.gridInputAddRow.Print = false;
			this.gridInputAddRow.ReferenceDataOperation = false;
			this.gridInputAddRow.Resume = true;
			this.gridInputAddRow.ReturnData = true;
			this.gridInputAddRow.RowHeigth = 21;
			this.gridInputAddRow.Rows.Count = 9;
			this.gridInputAddRow.SelectColumnName = "";
			this.gridInputAddRow.ShowDelete = false;
			this.gridInputAddRow.ShowErrMessage = false;
			this.gridInputAddRow.ShowFixedRowInput = false;
			this.gridInputAddRow.ShowInsert = false;
			this.gridInputAddRow.ShowSelectColumn = false;
			this.gridInputAddRow.ShowSumGrid = false;
			this.gridInputAddRow.Size = new System.Drawing.Size(657, 336);
			this.gridInputAddRow.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tH" +
				"ighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlig" +
				"ht;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorks" +
				"pace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:W" +
				"hite;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColo" +
				"r:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColo" +
				"r:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackCo" +
				"lor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeCo" +
				"lor:White;}\t");
			this.gridInputAddRow.StylesData = null;
			this.gridInputAddRow.StylesDataColmns = null;
			this.gridInputAddRow.StylesDatas = null;
			this.gridInputAddRow.SumGridBackColor = System.Drawing.Color.Empty;
			this.gridInputAddRow.SumLabel = "";
			this.gridInputAddRow.TabIndex = 16;
			this.gridInputAddRow.RowEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputAddRow_RowEditChange);
			// 
			// PM_TaxRate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(656, 429);
			this.Controls.Add(this.gridInputAddRow);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PM_TaxRate";
			this.StateExplain = false;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PM_TaxRate_KeyDown);
			this.Load += new System.EventHandler(this.PM_TaxRate_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region  外观设计器设定
		//在该部分中数据必须以用于外观设定的数据表内标记的编号进行设置
		private string _InputControlsStylesCode = string.Empty;
		/// <summary>
		/// 控件组外观编码 0
		/// </summary>
		[System.ComponentModel.DescriptionAttribute("控件组外观编码"), System.ComponentModel.CategoryAttribute("新增")]
		public string InputControlsStylesCode 
		{
			// This code is passed to CommonlyInputInitialize and to the print setup, preview and
			// print calls.
			get{return _InputControlsStylesCode;}

			set{ _InputControlsStylesCode = value;}

		}
		private string _OperationColumnID=string.Empty;
		/// <summary>
		/// 操作表唯一ID标识,要求网格列ID与表中ID名称相同
		/// </summary>
		[System.ComponentModel.DescriptionAttribute("操作表唯一ID标识,要求网格列ID与表中ID名称相同"), System.ComponentModel.CategoryAttribute("新增")]
		public string OperationColumnID
		{
			// Load sets this to "TaxGrade"; GetGridData treats a grid row as filled when this
			// column has a value.
			get{return _OperationColumnID;}
			set{_OperationColumnID=value;}
		}
		#endregion //外观设计器设定

		#region 查询条件

		private string _QueryConditionCode = string.Empty;
		/// <summary>
		/// 查询条件代码
		/// </summary>
		[System.ComponentModel.Category("新增"), System.ComponentModel.Description("查询条件代码")]
		public string QueryConditionCode
		{
			set { this._QueryConditionCode = value; }
			get { return this._QueryConditionCode; }
		}

		private string _QueryConditionName = string.Empty;
		/// <summary>
		/// 查询条件名称
		/// </summary>
		[System.ComponentModel.Description("查询条件名称"), System.ComponentModel.Category("新增")]
		public string QueryConditionName
		{
			set { this._QueryConditionName = value; }
			get { return this._QueryConditionName; }
		}
        /// <summary>
        /// 查询条件代码内容
        /// </summary>
        private string _QueryConditionCodeText = string.Empty;
        [System.ComponentModel.Category("新增"), System.ComponentModel.Description("查询条件代码内容")]
        public string QueryConditionCodeText
        {
            set { this._QueryConditionCodeText = value; }
            get { return this._QueryConditionCodeText; }
        }

        /// <summary>
        /// 查询条件名称内容
        /// </summary>
        private string _QueryConditionNameText = string.Empty;
        [System.ComponentModel.Category("新增"), System.ComponentModel.Description("查询条件名称内容")]
        public string QueryConditionNameText
        {
            set { this._QueryConditionNameText = value; }
            get { return this._QueryConditionNameText; }
        }

		private string _ServerQueryOperationObjectCode = string.Empty;
		/// <summary>
		/// Server端进行查询操作的对象代码
		/// </summary>
		[System.ComponentModel.Description("Server端进行查询操作的对象代码"), System.ComponentModel.Category("新增")]
		public string ServerQueryOperationObjectCode
		{
			set { this._ServerQueryOperationObjectCode = value; }
			get { return this._ServerQueryOperationObjectCode; }
		}


		private string _ServerInsertOperationObjectCode = string.Empty;
		/// <summary>
		/// Server端进行插入操作的对象代码
		/// </summary>
		[System.ComponentModel.Description("Server端进行插入操作的对象代码"), System.ComponentModel.Category("新增")]
		public string ServerInsertOperationObjectCode
		{
			set { this._ServerInsertOperationObjectCode = value; }
			get { return this._ServerInsertOperationObjectCode; }
		}

		private string _ServerUpdateOperationObjectCode = string.Empty;
		/// <summary>
		///  Server端进行修改操作的对象代码
		/// </summary>
		[System.ComponentModel.Description("Server端进行修改操作的对象代码"), System.ComponentModel.Category("新增")]
		public string ServerUpdateOperationObjectCode
		{
			set { this._ServerUpdateOperationObjectCode = value; }
			get { return this._ServerUpdateOperationObjectCode; }
		}

		private string _ServerDelOperationObjectCode = string.Empty;
		/// <summary>
		/// Server端进行删除操作的对象代码
		/// </summary>
		[System.ComponentModel.Description("Server端进行删除操作的对象代码"), System.ComponentModel.Category("新增")]
		public string ServerDelOperationObjectCode
		{
			set { this._ServerDelOperationObjectCode = value; }
			get { return this._ServerDelOperationObjectCode; }
		}
		#endregion

		#region Main

		/// <summary>
		/// The object codes are set before the two calls below because QueryOperation reads the
		/// query code and the initialization takes the style code.
		/// </summary>
		private void PM_TaxRate_Load(object sender, System.EventArgs e)
		{
			this.QueryConditionCode = "";
			this.QueryConditionName = "";
			this.OperationColumnID = "TaxGrade";
			this.ServerQueryOperationObjectCode = "PM_TaxRate_QueryAll";
			this.ServerInsertOperationObjectCode = "PM_TaxRate_Insert";
			this.ServerUpdateOperationObjectCode = "";
			this.ServerDelOperationObjectCode = "";
			this.InputControlsStylesCode = "PM_TaxRate";

			this.CommonlyInputInitialize(this.InputControlsStylesCode, 0);
			this.QueryOperation();
		}
		/// <summary>
		/// 查询操作
		/// </summary>
		public void QueryOperation()
		{
			
			// The request is built from the query object code; a successful reply must carry a
			// GridDataTable and a BaseSetDataTable with at least one row.
			AccessDataSet ADS = new AccessDataSet();
			DataSet myDataSet = ADS.CreatInDataSet(this.ServerQueryOperationObjectCode);
				
			DataSet DataSource = new DataSet();
			// Execute reports success with its return value; on failure the reply holds an
			// Exception table, and the first row's Message is shown instead.
			if (StaticVariable.sZENLEREXWebService.Execute(myDataSet, ref DataSource))
			{
				this.gridInputAddRow.GridDataSource = DataSource.Tables["GridDataTable"];
				// Locking runs after binding because it inspects the rows that were just loaded.
				this.LockLastLine();
				MyInputText textboxDeduct = (MyInputText)CommonFunction.FindControl(this, "PM_TaxRateSet_Js");
				textboxDeduct.TextBoxText= DataSource.Tables["BaseSetDataTable"].Rows[0]["PM_TaxRateSet_Js"].ToString();
				// A stored deduction of 0 is shown as an empty box. The save check in GetBaseSetData
				// refuses that value.
				if (decimal.Parse(textboxDeduct.TextBoxText) == 0)
					textboxDeduct.TextBoxText = "";
				// Unlike the deduction box above, this value is shown as stored, so a 0 stays
				// visible.
				MyInputText textboxAddDeduct = (MyInputText)CommonFunction.FindControl(this, "PM_TaxRateSet_Add");
				textboxAddDeduct.TextBoxText= DataSource.Tables["BaseSetDataTable"].Rows[0]["PM_TaxRateSet_Add"].ToString();
			}
			else
				MessageWindow.Show(DataSource.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		#endregion

		#region 事件函数
		/// <summary>
		/// Separator buttons have no Tag and are ignored; the permission check runs before any
		/// action, and the cases match the Tag strings set on each button.
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag == null) return;
			if (!this.SecurityOperation(sender, e.Button.Tag.ToString())) return;
			switch(e.Button.Tag.ToString())
			{
				case "PrintSetButton"://打印设置
					PrintSetButtonOperation();
					break;
				case "PrintViewButton"://预览
					PrintViewButtonOperation();
					break;
				case "PrintButton"://打印
					PrintButtonOperation();
					break;
				case "DelButton"://删行
					DeleteRowOperation();
					break;
				case "SaveButton"://保存
					SaveButtonOperation();
					break;
				case "SysHelpButton":    //帮助
					// Help is opened by queuing an F1 key press rather than by a direct call.
					SendKeys.Send("{F1}");
					break;
				case "ExitButton"://退出
					this.Close();
					break;
			}
		}
		/// <summary>
		/// On failure the cursor stays on e.Row and the change is cancelled; on success it moves
		/// one row down in the same column. The column is saved first because ChangeRowOperation
		/// clears and rebinds the grid.
		/// </summary>
		private void gridInputAddRow_RowEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
			int TempCol=this.gridInputAddRow.Col;
			int TempRow =e.Row;
			if (!this.ChangeRowOperation(e.Row))
			{
				e.Cancel = true;
				this.gridInputAddRow.Row = e.Row;
			}
			else
			{
				TempRow ++;
				// Clamp to the last grid row, e.g. with Rows.Count 5 and e.Row 4, TempRow becomes
				// 5 and is set back to 4.
				if (TempRow>this.gridInputAddRow.Rows.Count-1) TempRow = this.gridInputAddRow.Rows.Count-1;
				this.gridInputAddRow.Row =TempRow;   
				this.gridInputAddRow.Col =TempCol; 
			}
		}
		private void DeleteRowOperation()
		{
			// Nothing is done when the grid holds only fixed rows or the cursor is on the last
			// fixed row.
			if (this.gridInputAddRow.Rows.Count == this.gridInputAddRow.Rows.Fixed || this.gridInputAddRow.Row == this.gridInputAddRow.Rows.Fixed - 1) return;
			int iRow = this.gridInputAddRow.Row;
			int iCol = this.gridInputAddRow.Col;
			if (iCol <= 0) iCol = 0;
			this.gridInputAddRow.Col = -1;
			this.gridInputAddRow.Col = iCol;

			// At least one data row is kept: with a single data row nothing is removed, but the
			// grid is still rebuilt below.
			if (this.gridInputAddRow.Rows.Count > this.gridInputAddRow.Rows.Fixed + 1) 
			{
				this.gridInputAddRow.Rows.Remove(this.gridInputAddRow.Row);
			}
			this.OperationState="1";
			// The rebuild renumbers grades, takes each lower limit from the row above and
			// recomputes quick deductions, so the rows after the removed one close the gap.
			ChangeRowOperation(iRow);
			this.gridInputAddRow.Col = iCol;
			this.gridInputAddRow.Row = iRow; 
			// Cleared so that later rebuilds report an empty first row again.
			this.OperationState=string.Empty;
		}
		private void PM_TaxRate_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F6 acts like the Save button, only while that button is enabled and after the same
			// permission check.
			if(e.KeyCode==Keys.F6)
			{
				if (this.SaveButton.Enabled)
				{
					if (!this.SecurityOperation(sender, this.SaveButton.Tag.ToString())) return;  
					this.SaveButtonOperation();
				}
			}
		}
		/// <summary>
		/// The request holds GridDataTable then BaseSetDataTable; any failed check returns before
		/// anything is sent, and the error has already been shown.
		/// </summary>
		private void SaveButtonOperation()
		{
			AccessDataSet ADS = new AccessDataSet();
			DataSet myDataSet = ADS.CreatInDataSet(this.ServerInsertOperationObjectCode);
			//终止编辑状态
			DataTable dt;
			this.gridInputAddRow.Col = -1;
			// The table sent is the one GetGridData rebuilds, including the appended open top
			// bracket and computed quick deductions, not the grid's bound source.
			if (this.GetGridData(this.gridInputAddRow.Row,out dt))
			{
				myDataSet.Tables.Add(dt);
			}
			else
			{
				return;
			}
			
			this.gridInputAddRow.Focus();
																
			if (this.GetBaseSetData(out dt))
			{
				myDataSet.Tables.Add(dt);
			}
			else
			{
				return;
			}
			DataSet DataOut = new DataSet();
			if (StaticVariable.sZENLEREXWebService.Execute(myDataSet, ref DataOut))
			{
				// Querying again makes the grid and boxes show what the server now holds.
				this.QueryOperation();
				MessageWindow.Show("保存完毕！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
				MessageWindow.Show(DataOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		private void PrintSetButtonOperation()
		{
			this.PrintSetupOperation(this.InputControlsStylesCode);
		}
		private void PrintViewButtonOperation()
		{
			// The grid is looked up by its control name and handed to the preview with the style
			// code.
			System.Windows.Forms.Control myControl = CommonFunction.FindControl(this, "gridInputAddRow");
			this.PrintViewOperation(this.InputControlsStylesCode, myControl);
		}
		private void PrintButtonOperation()
		{
			System.Windows.Forms.Control myControl = CommonFunction.FindControl(this, "gridInputAddRow");
			this.PrintOperation(this.InputControlsStylesCode, myControl);
		}
		#endregion		
	
		#region 其他函数
		/// <summary>
		/// Only the Save tag maps to a permission key; every other tag, and a blank one, passes.
		/// For example "PrintButton" reaches the default case and returns true.
		/// </summary>
		private bool SecurityOperation(object sender, string KeyString)
		{
			if (KeyString.Trim() == "" ) return true;
			string KeyCode = string.Empty;
			switch(KeyString)
			{
				case "SaveButton":			//保存
					KeyCode = "PM_TaxRate_Edit";
					break;				
				default:
					return true;
			}
			return CommonFunction.Security(KeyCode);
		}

		//屏蔽最后一行
		private void LockLastLine()
		{
			// The last grid row is read-only until the row above it has both an upper limit and a
			// rate. For example with Rows.Count 6, row 5 is locked while row 4 lacks either value.
			int LastRow = this.gridInputAddRow.Rows.Count-1;
			if (this.gridInputAddRow[LastRow-1,"TaxUpLimit"] == null || this.gridInputAddRow[LastRow-1,"TaxRate"] == null)
				this.gridInputAddRow.Rows[LastRow].AllowEditing = false;
		}
		//行改变操作
		private bool ChangeRowOperation(int CurrentRow)
		{
			// On a validation failure the grid is left as it was, so the user can correct the
			// flagged cell.
			DataTable dtDataTable;
			if (GetGridData(CurrentRow,out dtDataTable))
			{
				// All data rows are dropped first so the rebuilt table fully replaces the old
				// rows.
				this.gridInputAddRow.Rows.Count=this.gridInputAddRow.Rows.Fixed ;
				this.gridInputAddRow.GridDataSource=dtDataTable;
                this.LockLastLine();
				return true;
			}
			else
			{
				return false;
			}
		}

		//取出有关基本设置的数据
		private bool GetBaseSetData(out DataTable dtDataTable)
		{
			// Columns added by name only are string columns, so the decimals stored below are kept
			// as text.
			DataTable myDataTable=new DataTable("BaseSetDataTable");
			myDataTable.Columns.Add("PM_TaxRateSet_Add");
			myDataTable.Columns.Add("PM_TaxRateSet_Js");
			DataRow myDataRow=myDataTable.NewRow();
			MyInputText textboxDeduct = (MyInputText)CommonFunction.FindControl(this, "PM_TaxRateSet_Js");
			// The error calls a 0 deduction empty; focus moves to the box and no table is
			// returned.
			if (decimal.Parse(textboxDeduct.Text.Trim())==0)
			{
				MessageWindow.Show("\"减除费用\"不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textboxDeduct.Focus();
				dtDataTable=null;
				return false;
			}
			else
			{
				myDataRow["PM_TaxRateSet_Js"]=decimal.Parse(textboxDeduct.TextBoxText.Trim());
			}
			MyInputText textboxAddDeduct = (MyInputText)CommonFunction.FindControl(this, "PM_TaxRateSet_Add");
			// The additional deduction has no check, so 0 is accepted here.
			myDataRow["PM_TaxRateSet_Add"]=decimal.Parse(textboxAddDeduct.Text.Trim());
			myDataTable.Rows.Add(myDataRow);
			dtDataTable=myDataTable;
			return true;
		}

		//获取GRID数据
		private bool GetGridData(int CurrentRow,out DataTable dtDataTable)
		{
			// A grid with no rows at all, not even fixed ones, yields failure with no table.
			if(this.gridInputAddRow.Rows.Count==0)
			{
				dtDataTable=null;
				return false;
			}
			// These untyped columns hold every value as text, so each later read parses it with
			// decimal.Parse, and the open top bracket can hold the text "null".
			DataTable dt = new DataTable("GridDataTable");
			dt.Columns.Add("TaxGrade");
			dt.Columns.Add("TaxLowLimit");
			dt.Columns.Add("TaxUpLimit");
			dt.Columns.Add("TaxRate");
			dt.Columns.Add("QuickDeduct");
			// When called for a fixed row and no data row has a grade yet, as in a fresh grid, an
			// empty table is returned as success with no checks.
			if (CurrentRow < this.gridInputAddRow.Rows.Fixed)
			{
				int i;
				for ( i = this.gridInputAddRow.Rows.Fixed; i < this.gridInputAddRow.Rows.Count; i++)
				{
					if (this.gridInputAddRow[i, this.OperationColumnID] != null)
						break;
				}
				if (i == this.gridInputAddRow.Rows.Count)
				{
					dtDataTable=dt;
					return true;
				}
			}
			for (int i = this.gridInputAddRow.Rows.Fixed; i < this.gridInputAddRow.Rows.Count; i++)
			{
				// Input ends at the first row whose predecessor has no upper limit; that
				// predecessor is the open top bracket and any rows after it are dropped.
				if (i != this.gridInputAddRow.Rows.Fixed && this.gridInputAddRow[i-1,"TaxUpLimit"] == null)
					break;
				// A row with neither grade nor rate ends the input. On the first data row this is
				// an error, except during a delete.
				if (this.gridInputAddRow[i, this.OperationColumnID] == null && this.gridInputAddRow[i, "TaxRate"] == null)
				{
					if (i == this.gridInputAddRow.Rows.Fixed && this.OperationState != "1")
					{
						MessageWindow.Show("第1行税率不能为零！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = this.gridInputAddRow.Rows.Fixed;
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxRate"].Index;
						dtDataTable=null;
						return false;
					}
					break;
				}
				if (this.gridInputAddRow[i, "TaxLowLimit"] != null && this.gridInputAddRow[i, "TaxUpLimit"] != null && decimal.Parse(this.gridInputAddRow[i, "TaxUpLimit"].ToString()) < decimal.Parse(this.gridInputAddRow[i, "TaxLowLimit"].ToString()))
				{
					MessageWindow.Show("第" + i.ToString() + "行应纳税所得额上限必须大于应纳税所得额下限！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.gridInputAddRow.Row = i;
					this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxUpLimit"].Index;
					dtDataTable=null;
					return false;
				}
				else
				{
					DataRow dr = dt.NewRow();
					// The grade is the grid row index, so it starts at Rows.Fixed.
					dr["TaxGrade"] = i;
					// The lower limit is always derived from the previous row's upper limit, and
					// the first row always starts at 0. A lower limit typed into the grid is used
					// only in the upper-above-lower check above.
					if (i == this.gridInputAddRow.Rows.Fixed)
						dr["TaxLowLimit"] = 0;
					else
					{
						dr["TaxLowLimit"] = 0;
						if (this.gridInputAddRow[i - 1, "TaxUpLimit"] != null)
							dr["TaxLowLimit"] = decimal.Parse(this.gridInputAddRow[i - 1, "TaxUpLimit"].ToString());
					}
					if (this.gridInputAddRow[i, "TaxUpLimit"] != null)
						dr["TaxUpLimit"] = decimal.Parse(this.gridInputAddRow[i, "TaxUpLimit"].ToString());
					else
					{
						// A blank upper limit on the grid's last row marks the open top bracket
						// with the text "null". This text is what the new-row step below checks for. A
						// blank limit on any other row becomes 0, which the checks below reject
						// unless it is the last data row.
						if (i == this.gridInputAddRow.Rows.Count - 1)
							dr["TaxUpLimit"] = "null";
						else
							dr["TaxUpLimit"] = 0;
					}
					// A blank rate becomes 0, which the checks below reject.
					if (this.gridInputAddRow[i, "TaxRate"] != null)
						dr["TaxRate"] = decimal.Parse(this.gridInputAddRow[i, "TaxRate"].ToString());
					else
						dr["TaxRate"] = 0;
					// Filled in later by ComputeQuickDeduct.
					dr["QuickDeduct"] = 0;
					dt.Rows.Add(dr);
				}
			}
			if (dt.Rows.Count == 0)
			{
                dtDataTable = dt;
				return true;
			}
			else
			{
				// The first bracket is checked in this order: rate below 100, upper limit not
				// zero, rate not zero. The first failing check moves the cursor to the bad cell
				// and returns.
				if (decimal.Parse(dt.Rows[0]["TaxRate"].ToString()) >= 100)
				{
					MessageWindow.Show("第1行税率数值错误！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.gridInputAddRow.Row = this.gridInputAddRow.Rows.Fixed;
					this.gridInputAddRow.Col=(int)this.gridInputAddRow.Colmns["TaxRate"];
					 dtDataTable = null;
					return false;
				}
				if (decimal.Parse(dt.Rows[0]["TaxUpLimit"].ToString()) == 0)
				{
					MessageWindow.Show("第1行应纳税所得额上限不能为零！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.gridInputAddRow.Row = this.gridInputAddRow.Rows.Fixed;
					this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxUpLimit"].Index;
					dtDataTable = null;
					return false;
				}
				if (decimal.Parse(dt.Rows[0]["TaxRate"].ToString()) == 0)
				{
					MessageWindow.Show("第1行税率不能为零！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.gridInputAddRow.Row = this.gridInputAddRow.Rows.Fixed;
					this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxRate"].Index;
					dtDataTable = null;
					return false;
				}
				int iRow;
				// Table row i comes from grid row i + Rows.Fixed, which is where the cursor is
				// sent. Checks that parse the upper limit skip the last bracket, whose upper limit
				// may be the text "null".
				for (int i = 1; i < dt.Rows.Count; i++)
				{
					iRow = i + this.gridInputAddRow.Rows.Fixed;
					if (i != dt.Rows.Count - 1 && decimal.Parse(dt.Rows[i]["TaxUpLimit"].ToString()) == 0)
					{
						MessageWindow.Show("第" + iRow.ToString() + "行应纳税所得额上限不能为零！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = iRow;
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxUpLimit"].Index;
						dtDataTable = null;
						return false;
					}
					// Upper limits must rise strictly, e.g. 1500 followed by 1500 is rejected.
					if (i < dt.Rows.Count - 1 && decimal.Parse(dt.Rows[i]["TaxUpLimit"].ToString()) <= decimal.Parse(dt.Rows[i - 1]["TaxUpLimit"].ToString()))
					{
						MessageWindow.Show("应纳税所得额上限应从小到大！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = iRow;
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxUpLimit"].Index;
						dtDataTable = null;
						return false;
					}
					if (decimal.Parse(dt.Rows[i]["TaxRate"].ToString()) == 0)
					{
						MessageWindow.Show("第" + iRow.ToString() + "行税率不能为0！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = iRow;
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxRate"].Index;
						dtDataTable=null;
						return false;
					}
					// Rates must rise strictly, e.g. 3 followed by 3 is rejected, so every rate
					// above the first is also above zero.
					if (decimal.Parse(dt.Rows[i]["TaxRate"].ToString()) <= decimal.Parse(dt.Rows[i - 1]["TaxRate"].ToString()))
					{
						MessageWindow.Show("税率应从小到大！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = iRow;
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxRate"].Index;
						dtDataTable=null;
						return false;
					}
					if (decimal.Parse(dt.Rows[i]["TaxRate"].ToString()) >= 100)
					{
						MessageWindow.Show("第" + iRow.ToString() + "行税率不能大于100！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = iRow; 
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxRate"].Index;
						dtDataTable=null;
						return false;
					}
					if (i != dt.Rows.Count - 1 && decimal.Parse(dt.Rows[i]["TaxUpLimit"].ToString()) > 0 && decimal.Parse(dt.Rows[i]["TaxUpLimit"].ToString()) <= decimal.Parse(dt.Rows[i]["TaxLowLimit"].ToString()))
					{
						MessageWindow.Show("第" + iRow.ToString() + "行应纳税所得额上限应大于应纳税所得额下限！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.gridInputAddRow.Row = iRow;
						this.gridInputAddRow.Col=this.gridInputAddRow.Cols["TaxRate"].Index;
					     dtDataTable=null;
						return false;
					}
				}
				//增加新行
				int iMaxRow = dt.Rows.Count;
				// If the last bracket is not already open, a zero upper limit turns it into the
				// open bracket. Otherwise a new open bracket is appended from its upper limit,
				// with a rate 5 higher but capped at 99. Example: last row up to 5000 at 20 gives
				// a new row from 5000 at 25; a last rate of 97 gives 99.
				if (dt.Rows[iMaxRow - 1]["TaxUpLimit"].ToString() != "null")
				{
					if (decimal.Parse(dt.Rows[iMaxRow - 1]["TaxUpLimit"].ToString()) == 0)
					{
						dt.Rows[iMaxRow - 1]["TaxUpLimit"] = "null";
					}
					else
					{
						DataRow drNewRow = dt.NewRow();
						drNewRow["TaxGrade"] = iMaxRow + 1;
						drNewRow["TaxLowLimit"] = decimal.Parse(dt.Rows[iMaxRow - 1]["TaxUpLimit"].ToString());
						drNewRow["TaxUpLimit"] = "null";
						if (decimal.Parse(dt.Rows[iMaxRow - 1]["TaxRate"].ToString()) + 5 < 100)
							drNewRow["TaxRate"] = decimal.Parse(dt.Rows[iMaxRow - 1]["TaxRate"].ToString()) + 5;
						else
							drNewRow["TaxRate"] = 99;
						drNewRow["QuickDeduct"] = 0;
						dt.Rows.Add(drNewRow);
					}
				}
				// The quick deductions are written into dt itself, and dtDataTable receives that
				// same table.
				this.ComputeQuickDeduct(dt,out dtDataTable);
                return true;
			}
		}
		//计算速算扣除数
		private void ComputeQuickDeduct(DataTable dtInData,out DataTable dtOutData)
		{
			decimal QuickDeduct = 0;
			decimal HalfQuickDeduct = 0;
			decimal HalfQuickDeduct2 = 0;
			// Row 0 keeps the 0 set by GetGridData. For row i the value is the sum over earlier
			// rows of (lower × rate − upper × rate) / 100, plus this row's lower × rate / 100,
			// with each product rounded to 2 places. So tax on income x in bracket i is x × rate /
			// 100 minus this value.
			for (int i = 1; i < dtInData.Rows.Count; i++)
			{
				QuickDeduct = 0;
				for (int j = 0; j < i; j++)
				{
					// Only earlier rows' upper limits are parsed, so the "null" text on the last
					// row is never read here.
					HalfQuickDeduct = decimal.Parse(dtInData.Rows[j]["TaxLowLimit"].ToString()) * decimal.Parse(dtInData.Rows[j]["TaxRate"].ToString()) / 100;
					HalfQuickDeduct2 = decimal.Parse(dtInData.Rows[j]["TaxUpLimit"].ToString()) * decimal.Parse(dtInData.Rows[j]["TaxRate"].ToString()) / 100;
					HalfQuickDeduct = decimal.Round(HalfQuickDeduct, 2);
					HalfQuickDeduct2 = decimal.Round(HalfQuickDeduct2, 2);
					QuickDeduct = QuickDeduct + HalfQuickDeduct - HalfQuickDeduct2;
				}
				// Example with 0–1500 at 3, 1500–4500 at 10 and 4500 upward at 20. Row 1 gets 0 −
				// 45 + 150 = 105. Row 2 gets −45 + (150 − 450) + 900 = 555.
				HalfQuickDeduct = decimal.Parse(dtInData.Rows[i]["TaxLowLimit"].ToString()) * decimal.Parse(dtInData.Rows[i]["TaxRate"].ToString()) / 100;
				HalfQuickDeduct = decimal.Round(HalfQuickDeduct, 2);
				QuickDeduct = QuickDeduct + HalfQuickDeduct;
				dtInData.Rows[i]["QuickDeduct"] = QuickDeduct;
			}
			dtOutData=dtInData;
		}
		#endregion 
	}
}
