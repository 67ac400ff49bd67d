// The start of the tax-rate screen: the server stand-in over the data file that the settings name,
// and the rights that they grant.
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.PM
{
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			StaticVariable.sZENLEREXWebService = new ZENLEREX.WebService.ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DataFile"]));
			StaticVariable.MessageBoxTitle = ConfigurationManager.AppSettings["MessageBoxTitle"];
			// The sign-in is not rebuilt: the rights that the setting lists are granted.
			StaticVariable.UserRights.AddRange(ConfigurationManager.AppSettings["UserRights"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			Application.Run(new PM_TaxRate());
		}
	}
}
