/*
 * Installs a process-wide ServicePointManager callback that accepts a server certificate only when
 * there are no SSL policy errors.
 */
using System.Net;
using System.Net.Security;

namespace Alnotor.Security
{
	public static class DefaultCertificatePolicy
	{
		public static void SetServicePointManagerCertificateValidation()
		{
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
		}
	}
}
