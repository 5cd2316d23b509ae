/*
 * Names the wizard pages in declaration order, from welcome and license through product, scheme
 * and connection choices to finish; members take implicit values 0 to 8.
 */
using System.Windows.Forms;
using InstallWizard.SampleWizard;
using Alnotor;
using System.Management;
using System.Data.SqlTypes;
using Alnotor.Infrastructure;
using Alnotor.Web.Configuration;
using Alnotor.Security;
using System.Security.Cryptography;
using System.Windows.Forms.VisualStyles;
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
