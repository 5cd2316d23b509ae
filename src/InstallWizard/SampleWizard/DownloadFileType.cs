/*
 * Lists downloadable file kinds; the platform package is the only member.
 */
using Alnotor;
using Alnotor.Infrastructure;
using Alnotor.Web.Configuration;

namespace InstallWizard.SampleWizard
{
	public enum DownloadFileType
	{
		MobileSmartsPlatform
	}
}
