// The base form of the client's input screens: lays a screen out from the appearance settings kept
// under its styles code, and prints a control of it with the page settings kept for that code.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	public class FrmBaseInput : System.Windows.Forms.Form
	{
		// 外观编码 → 打印页面设置
		private Hashtable htPageSettings = new Hashtable();
		// 外观编码下的帮助文字
		private string sHelpText = string.Empty;

		public FrmBaseInput()
		{
			this.KeyPreview = true;
		}

		/// <summary>
		/// 是否显示状态说明
		/// </summary>
		public bool StateExplain { get; set; }

		/// <summary>
		/// 按外观编码布置录入框（放在工具栏与网格之间）和网格列
		/// </summary>
		protected void CommonlyInputInitialize(string StylesCode, int OperationState)
		{
			DataSet dsStyles = new DataSet();
			dsStyles.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml"));
			GridInput myGrid = null;
			foreach (Control myControl in this.Controls)
			{
				if (myControl is GridInput)
					myGrid = (GridInput)myControl;
			}
			int iLeft = myGrid.Left;
			foreach (DataRow dr in dsStyles.Tables["InputControlsStyles"].Rows)
			{
				if (dr["StylesCode"].ToString() != StylesCode) continue;
				string sName = dr["Name"].ToString();
				int iWidth = int.Parse(dr["Width"].ToString());
				switch (dr["Kind"].ToString())
				{
					case "Text":
						MyInputText myInputText = new MyInputText();
						myInputText.Name = sName;
						myInputText.LabelText = dr["Caption"].ToString();
						myInputText.SetBounds(iLeft, myGrid.Top - 26, iWidth, 22);
						this.Controls.Add(myInputText);
						iLeft += iWidth + 8;
						break;
					case "Column":
						myGrid.Columns.Add(sName, dr["Caption"].ToString());
						myGrid.Cols[sName].ValueType = Type.GetType(dr["DataType"].ToString());
						myGrid.Cols[sName].Width = iWidth;
						break;
				}
			}
			foreach (DataRow dr in dsStyles.Tables["InputControlsHelp"].Rows)
			{
				if (dr["StylesCode"].ToString() == StylesCode)
					this.sHelpText = dr["HelpText"].ToString();
			}
		}
		/// <summary>
		/// F1 显示本屏的帮助
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				MessageWindow.Show(this.sHelpText, StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			base.OnKeyDown(e);
		}

		private PageSettings GetPageSettings(string StylesCode)
		{
			if (!this.htPageSettings.ContainsKey(StylesCode))
				this.htPageSettings[StylesCode] = new PageSettings();
			return (PageSettings)this.htPageSettings[StylesCode];
		}
		// A page of the control as it shows now, scaled down to the margins where it is larger.
		private PrintDocument CreatePrintDocument(string StylesCode, Control myControl)
		{
			PrintDocument myDocument = new PrintDocument();
			myDocument.DefaultPageSettings = (PageSettings)this.GetPageSettings(StylesCode).Clone();
			myDocument.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				using (Bitmap bmp = new Bitmap(myControl.Width, myControl.Height))
				{
					myControl.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
					float fScale = Math.Min(1f, Math.Min((float)e.MarginBounds.Width / bmp.Width, (float)e.MarginBounds.Height / bmp.Height));
					e.Graphics.DrawImage(bmp, e.MarginBounds.Left, e.MarginBounds.Top, bmp.Width * fScale, bmp.Height * fScale);
				}
			};
			return myDocument;
		}
		/// <summary>
		/// 打印设置
		/// </summary>
		protected void PrintSetupOperation(string StylesCode)
		{
			PageSetupDialog myDialog = new PageSetupDialog();
			myDialog.PageSettings = (PageSettings)this.GetPageSettings(StylesCode).Clone();
			if (myDialog.ShowDialog(this) == DialogResult.OK)
				this.htPageSettings[StylesCode] = myDialog.PageSettings;
		}
		/// <summary>
		/// 打印预览
		/// </summary>
		protected void PrintViewOperation(string StylesCode, Control myControl)
		{
			PrintPreviewDialog myDialog = new PrintPreviewDialog();
			myDialog.Document = this.CreatePrintDocument(StylesCode, myControl);
			// Mono's preview keeps a landscape page's portrait bounds: the preview gets the paper turned instead.
			PageSettings myPageSettings = myDialog.Document.DefaultPageSettings;
			if (myPageSettings.Landscape)
			{
				myPageSettings.PaperSize = new PaperSize(myPageSettings.PaperSize.PaperName, myPageSettings.PaperSize.Height, myPageSettings.PaperSize.Width);
				myPageSettings.Landscape = false;
			}
			myDialog.ShowDialog(this);
		}
		/// <summary>
		/// 打印到默认打印机
		/// </summary>
		protected void PrintOperation(string StylesCode, Control myControl)
		{
			this.CreatePrintDocument(StylesCode, myControl).Print();
		}
	}
}
