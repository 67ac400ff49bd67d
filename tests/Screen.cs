// Test helpers: opens the tax-rate screen as the start does, on a data file of the test's own, and
// reads and closes the modal windows that it opens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.PM;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.PM.Tests
{
	public class Screen : IDisposable
	{
		public string DataFile = Path.Combine(Path.GetTempPath(), "PM_TaxRate_" + Guid.NewGuid().ToString("N") + ".xml");
		public PM_TaxRate Form;

		public static string Data(string Brackets, string Js, string Add)
		{
			return "<TaxRateData>" + Brackets + "<BaseSetDataTable><PM_TaxRateSet_Js>" + Js + "</PM_TaxRateSet_Js><PM_TaxRateSet_Add>" + Add + "</PM_TaxRateSet_Add></BaseSetDataTable></TaxRateData>";
		}
		public static string Bracket(int Grade, int Low, string Up, int Rate, int Deduct)
		{
			return "<GridDataTable><TaxGrade>" + Grade + "</TaxGrade><TaxLowLimit>" + Low + "</TaxLowLimit>" + (Up == "" ? "" : "<TaxUpLimit>" + Up + "</TaxUpLimit>") + "<TaxRate>" + Rate + "</TaxRate><QuickDeduct>" + Deduct + "</QuickDeduct></GridDataTable>";
		}

		// Writes the data file (none when Xml is null) and opens the screen; returns the messages shown meanwhile.
		public List<string> Open(string Xml)
		{
			if (Xml != null) File.WriteAllText(this.DataFile, Xml);
			StaticVariable.sZENLEREXWebService = new ZENLEREX.WebService.ZENLEREXWebService(this.DataFile);
			StaticVariable.MessageBoxTitle = "薪资管理";
			StaticVariable.UserRights.Clear();
			StaticVariable.UserRights.Add("PM_TaxRate_Edit");
			this.Form = new PM_TaxRate();
			return Messages(delegate { this.Form.Show(); Application.DoEvents(); });
		}

		public GridInput Grid
		{
			get { return (GridInput)CommonFunction.FindControl(this.Form, "gridInputAddRow"); }
		}
		public MyInputText Box(string Name)
		{
			return (MyInputText)CommonFunction.FindControl(this.Form, Name);
		}
		// A grid row as its five cells, an empty cell as "".
		public string Row(int iRow)
		{
			return string.Join(",", new string[] { "TaxGrade", "TaxLowLimit", "TaxUpLimit", "TaxRate", "QuickDeduct" }.Select(c => Convert.ToString(this.Grid[iRow, c])));
		}
		// Types a bracket's upper limit, then its rate, into a row as the user does, leaving the rate in edit.
		public void Type(int iRow, string Up, string Rate)
		{
			this.TypeCell(iRow, "TaxUpLimit", Up);
			this.TypeCell(iRow, "TaxRate", Rate);
		}
		private void TypeCell(int iRow, string Column, string Text)
		{
			this.Grid.Row = iRow;
			this.Grid.Col = this.Grid.Cols[Column].Index;
			this.Grid.BeginEdit(true);
			this.Grid.EditingControl.Text = Text;
		}
		public List<string> Click(string Tag, Action<Form> OnDialog = null)
		{
			ToolBar toolBar = this.Form.toolBarBase;
			ToolBarButton button = toolBar.Buttons.Cast<ToolBarButton>().First(b => Tag.Equals(b.Tag));
			return Messages(delegate { Invoke(toolBar, "OnButtonClick", new ToolBarButtonClickEventArgs(button)); }, OnDialog);
		}
		// A key that the grid gets, as the grid's own key handling takes it.
		public List<string> GridKey(Keys Key)
		{
			return Messages(delegate { Invoke(this.Grid, "ProcessDataGridViewKey", new KeyEventArgs(Key)); });
		}
		// A key that the form gets, as its own key handling (KeyPreview) takes it.
		public List<string> FormKey(Keys Key)
		{
			return Messages(delegate { Invoke(this.Form, "OnKeyDown", new KeyEventArgs(Key)); });
		}
		public static object Invoke(object Target, string Method, object Argument)
		{
			Type type = Target.GetType();
			MethodInfo method = null;
			for (; method == null; type = type.BaseType)
				method = type.GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			return method.Invoke(Target, new object[] { Argument });
		}

		// Runs Action; each modal window that opens meanwhile is handed to OnDialog, else read when
		// it is a MessageWindow, and closed.
		public static List<string> Messages(Action Action, Action<Form> OnDialog = null)
		{
			List<string> texts = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
				{
					Control[] labels = form.Controls.Find("labelMessage", true);
					if (labels.Length > 0)
						texts.Add(labels[0].Text);
					else if (OnDialog != null)
						OnDialog(form);
					form.Close();
				}
			};
			timer.Start();
			try
			{
				Action();
			}
			finally
			{
				timer.Dispose();
			}
			return texts;
		}

		public void Dispose()
		{
			if (this.Form != null) this.Form.Dispose();
			File.Delete(this.DataFile);
		}
	}
}
