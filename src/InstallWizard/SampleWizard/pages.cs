using System.Windows.Forms;
using InstallWizard.SampleWizard;
using Alnotor;
using Microsoft.Deployment.WindowsInstaller;
using System.Management;
using Alnotor.WinForms;
using Alnotor.Statistics;
using System.Data.SqlTypes;
using Alnotor.Infrastructure;
using Alnotor.WinForms.InputBox;
using Alnotor.Web.Configuration;
using Alnotor.Security;
using Alnotor.WH16.Infrastructure;
using System.Security.Cryptography;
using Alnotor.Common;
using System.Windows.Forms.VisualStyles;
using Alnotor.WinForms.MessageBox2;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace InstallWizard.SampleWizard
{
	public enum pages
	{
		Welcome,
		License,
		SelectGroupConfType,
		SelectProductConfType,
		SelectProductType,
		SelectWorkScheme,
		SelectTSDConnectionType,
		MobileSMARTS,
		Finish
	}
}
