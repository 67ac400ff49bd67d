// Stand-in for the application's web service, which can't be had here: it answers the operations
// that the tax-rate screen calls from a DataSet XML data file on this machine.
using System;
using System.Data;
using System.IO;

namespace ZENLEREX.WebService
{
	public class ZENLEREXWebService
	{
		private string _DataFile;
		public ZENLEREXWebService(string DataFile)
		{
			this._DataFile = DataFile;
		}

		/// <summary>
		/// 执行请求数据集 Operation 表中写明的操作；失败时 DataOut 的 Exception 表说明原因
		/// </summary>
		public bool Execute(DataSet DataIn, ref DataSet DataOut)
		{
			try
			{
				string ObjectCode = DataIn.Tables["Operation"].Rows[0]["ObjectCode"].ToString();
				switch (ObjectCode)
				{
					case "PM_TaxRate_QueryAll":
						DataOut = this.ReadDataFile();
						return true;
					case "PM_TaxRate_Insert":
						this.WriteDataFile(DataIn);
						DataOut = new DataSet();
						return true;
				}
				throw new InvalidOperationException("服务器没有操作\"" + ObjectCode + "\"！");
			}
			catch (Exception ex)
			{
				DataOut = new DataSet();
				DataTable dtException = DataOut.Tables.Add("Exception");
				dtException.Columns.Add("Message");
				dtException.Rows.Add(new object[] { ex.Message });
				return false;
			}
		}

		private DataSet CreateDataSet()
		{
			DataSet myDataSet = new DataSet("TaxRateData");
			DataTable myDataTable = myDataSet.Tables.Add("GridDataTable");
			foreach (string ColumnName in new string[] { "TaxGrade", "TaxLowLimit", "TaxUpLimit", "TaxRate", "QuickDeduct" })
				myDataTable.Columns.Add(ColumnName, typeof(decimal));
			myDataTable = myDataSet.Tables.Add("BaseSetDataTable");
			myDataTable.Columns.Add("PM_TaxRateSet_Js", typeof(decimal));
			myDataTable.Columns.Add("PM_TaxRateSet_Add", typeof(decimal));
			return myDataSet;
		}
		// The stored brackets in grade order, and the deductions (0 and 0 while none are stored).
		private DataSet ReadDataFile()
		{
			DataSet myDataSet = this.CreateDataSet();
			if (File.Exists(this._DataFile))
				myDataSet.ReadXml(this._DataFile, XmlReadMode.IgnoreSchema);
			if (myDataSet.Tables["BaseSetDataTable"].Rows.Count == 0)
				myDataSet.Tables["BaseSetDataTable"].Rows.Add(new object[] { 0, 0 });
			DataTable dtGrid = myDataSet.Tables["GridDataTable"];
			dtGrid.DefaultView.Sort = "TaxGrade";
			DataTable dtSorted = dtGrid.DefaultView.ToTable();
			myDataSet.Tables.Remove(dtGrid);
			myDataSet.Tables.Add(dtSorted);
			return myDataSet;
		}
		// Replaces the stored brackets and deductions with the request's; the open top bracket's "null" is stored empty.
		private void WriteDataFile(DataSet DataIn)
		{
			DataSet myDataSet = this.CreateDataSet();
			foreach (DataTable myDataTable in myDataSet.Tables)
			{
				foreach (DataRow dr in DataIn.Tables[myDataTable.TableName].Rows)
				{
					DataRow myDataRow = myDataTable.NewRow();
					foreach (DataColumn dc in myDataTable.Columns)
						myDataRow[dc] = dr[dc.ColumnName].ToString() == "null" ? (object)DBNull.Value : dr[dc.ColumnName];
					myDataTable.Rows.Add(myDataRow);
				}
			}
			myDataSet.WriteXml(this._DataFile);
		}
	}
}
