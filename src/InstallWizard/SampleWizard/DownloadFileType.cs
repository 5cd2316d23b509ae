using Alnotor;
using Alnotor.Common;
using Alnotor.Infrastructure;
using Alnotor.MSIWrapper;
using Alnotor.Web.Configuration;
using Microsoft.Deployment.WindowsInstaller;

namespace InstallWizard.SampleWizard
{
	public enum DownloadFileType
	{
		MobileSmartsPlatform
	}
}
