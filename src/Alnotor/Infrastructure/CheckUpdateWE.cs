/*
 * Checks an update server or local folder for software versions newer than a given one and
 * describes the newest acceptable one. A versions.xml index under base/product lists version
 * entries. For each entry above the current version, that version's own update document is loaded
 * and its version, tags, file, date and description are read. The highest version that passes tag
 * matching wins, and for staged rollout it must also pass a per-machine percentage check. The
 * remote base path comes from common.config or the primary server, with a reserve server tried
 * when the primary download fails.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using Alnotor.Security;
using Alnotor.Web.Configuration;
using System.Globalization;
using System.Linq;

namespace Alnotor.Infrastructure
{
	public class CheckUpdateWE
	{
		private const string FILE_VERSIONS = "versions.xml";
		private const string PLUGINS_PATH = "/downloads/plugins4/";
		private const string FILE_PLUGINS_VERSIONS = "/downloads/plugins4/versionsPlugins.xml";

		private const string FILE_UPDATE = "update";

		/// <summary>
		/// Public and mutable. A base URL starting with PATH_SERVER is rewritten to
		/// PATH_SERVER_RESERVE on download failure, and PATH_SERVER_ROOT prefixes files marked
		/// fromdownloads and the descriptor's default file path.
		/// </summary>
		public static string PATH_SERVER = "http://files.alnotor.com/updates";
		public static string PATH_SERVER_RESERVE = "http://alnotor.com/updates";
		public static string PATH_SERVER_ROOT = "http://files.alnotor.com";
		public static string PATH_SERVER_ROOT_RESERVE = "http://alnotor.com";

		private static string updPath;

		static CheckUpdateWE()
		{
			// The static constructor runs once before the class is first used, so later changes to
			// common.config are seen only if LoadCustomUpdateBase is called again and its result
			// assigned to UpdatesBasePath.
			UpdatesBasePath = LoadCustomUpdateBase();
		}

		/// <summary>
		/// Returns the CustomUpdatePath setting verbatim, even when it is empty; an empty base
		/// makes IsUpdateAvailableFullInfo return null without any download.
		/// </summary>
		public static string LoadCustomUpdateBase()
		{
			var configFileList = new ConfigurationFile(Path.Combine(FolderInfo.GetPlatformInfrastructureDir(), "common.config"));

			if (configFileList.AppSettings.ContainsKey("CustomUpdatePath"))
				return configFileList.AppSettings["CustomUpdatePath"];

			return PATH_SERVER;
		}

		public static string UpdatesBasePath
		{
			get
			{
				if (!CheckUpdateAppBase)
					CheckCustomUpdatePath();

				return updPath;
			}
			set { updPath = value; }
		}


		/// <summary>
		/// Null or invariant culture gives "update.xml"; any other culture gives its lowercased
		/// two-letter language, so ru-RU gives "update.ru.xml".
		/// </summary>
		private static string GetFileUpdateName(CultureInfo ci)
		{
			if (ci == null || ci == CultureInfo.InvariantCulture)
				return FILE_UPDATE + ".xml";

			return FILE_UPDATE + "." + ci.TwoLetterISOLanguageName.ToLower() + ".xml";
		}

		public static bool CheckUpdateAppBase { get; set; }

		private static void CheckCustomUpdatePath()
		{
			if (CheckUpdateAppBase)
				return;
		}

		/// <summary>
		/// Remote paths are fetched with WebClientTimeout and parsed from memory; local paths are
		/// loaded directly by XmlDocument.
		/// </summary>
		private static XmlDocument GetUpdateFileXml(string path, bool isLocal = false)
		{
			if (!isLocal)
			{
				WebClientTimeout client = new WebClientTimeout();
				client.Credentials = CredentialCache.DefaultCredentials;
				client.UseDefaultCredentials = true;
				using (MemoryStream ms1 = new MemoryStream(client.DownloadData(path)))
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.Load(ms1);
					return xmlDoc;
				}
			}
			else
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(path);
				return xmlDoc;
			}
		}

		#region file url

		/// <summary>
		/// Sends a HEAD request with 3-second timeouts. Any WebException, including 404 and
		/// timeouts, yields false. WebRequest.Create runs before the try, so an unparsable path
		/// throws to the caller.
		/// </summary>
		public static bool IsHttpFileExist(string path)
		{
			bool result = false;

			HttpWebResponse response = null;
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(path);
			request.Method = "HEAD";
			request.ReadWriteTimeout = 3000;
			request.Timeout = 3000;

			request.Credentials = CredentialCache.DefaultCredentials;
			DefaultCertificatePolicy.SetServicePointManagerCertificateValidation();
			try
			{
				response = (HttpWebResponse)request.GetResponse();
				// ContentLength is -1 when the server sends no length header, so such a response
				// also counts as absent.
				if ((response.StatusCode == HttpStatusCode.OK) && (response.ContentLength > 0))
				{
					result = true;
				}
			}
			catch (WebException)
			{
			}
			finally
			{
				if (response != null)
					response.Close();
			}

			return result;
		}

		/// <summary>
		/// Returns the downloaded bytes, or null on any exception.
		/// </summary>
		public static byte[] TryGetFile(string path)
		{
			try
			{
				WebClientTimeout client = new WebClientTimeout();
				client.Credentials = CredentialCache.DefaultCredentials;
				client.UseDefaultCredentials = true;
				return client.DownloadData(path);
			}
			catch (Exception)
			{
			}
			return null;
		}

		private static XmlDocument GetVersionsFileXml(string path, bool isLocal = false)
		{
			if (!isLocal)
			{
				using (MemoryStream ms1 = new MemoryStream(TryGetFile(path)))
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.Load(ms1);
					return xmlDoc;
				}
			}
			else
				return null;
		}
		#endregion

		/// <summary>
		/// Scans the index entries in document order. An entry is taken only if its update version
		/// exceeds the best found so far and its tags match. Errors while loading or reading one
		/// entry are swallowed, so that entry is just skipped.
		/// </summary>
		public static SoftwareVersionDescriptionWE ParseVersionsDescription(XmlDocument xmlDoc, string path, Version versionCurrent, string productName = "Mobile SMARTS", string updateTags = "", bool isLocal = false)
		{
			SoftwareVersionDescriptionWE result = new SoftwareVersionDescriptionWE();
			result.ProductName = productName;
			result.Version = new Version(0, 0, 0, 0);

			// The node list is evaluated once from the index document, so reassigning xmlDoc
			// inside the loop does not change what is iterated.
			foreach (XmlNode node in xmlDoc.SelectNodes("update/versions/version"))
			{
				string verName = node.SelectSingleNode("name").InnerText;
				var ver = new Version(verName);
				// The name is parsed outside the inner try, so a missing or malformed name throws
				// out of the whole method.
				if (ver <= versionCurrent) continue;
				try
				{
					string verPath = verName;
					XmlNode verPathNode = node.SelectSingleNode("path");

					if (verPathNode != null)
						verPath = verPathNode.InnerText;

					// Example: path "base/", product "P" and verPath "2.1" give
					// "base/P/2.1/update". The per-version file is requested without an extension
					// here.
					string productPath = path + (string.IsNullOrEmpty(productName) ? "" : productName);
					xmlDoc = GetUpdateFileXml(productPath + (productPath.EndsWith("/") ? verPath : "/" + verPath) + "/" + FILE_UPDATE, isLocal);
					XmlNode verNode = xmlDoc.SelectSingleNode("update/version");

					Version updateVersion = new Version(verNode.InnerText);

					XmlNode updateTagsNode = xmlDoc.SelectSingleNode("update/updateTags");
					string tags = string.Empty;
					if (updateTagsNode != null && !string.IsNullOrEmpty(updateTagsNode.InnerText))
					{
						tags = updateTagsNode.InnerText;
					}

					if (updateVersion > result.Version && checkTags(tags, updateTags))
					{
						if (updateTagsNode != null)
						{
							result.UpdateTags = updateTagsNode.InnerText;
						}

						XmlNode fileNode = xmlDoc.SelectSingleNode("update/file");
						// Without a file node the entry is skipped before Version is updated, so
						// it cannot become the result.
						if (fileNode == null) continue;
						string file = fileNode.InnerText;
						// Version is set before the date is parsed. A date that fails to parse
						// therefore leaves this version recorded while its file path and
						// description are skipped.
						result.Version = updateVersion;

						XmlNode dateNode = xmlDoc.SelectSingleNode("update/date");
						if (dateNode != null)
						{
							result.ReleaseDate = DateTime.ParseExact(dateNode.InnerText, "dd.MM.yyyy HH:mm:ss", CultureInfo.CurrentCulture);
						}

						XmlNode fromdownloadsNode = xmlDoc.SelectSingleNode("update/fromdownloads");
						// With no fromdownloads node, FilePath keeps the previous entry's value or
						// the constructor default.
						if (fromdownloadsNode != null)
						{
							if (bool.Parse(fromdownloadsNode.InnerText))
							{
								result.FilePath = PATH_SERVER_ROOT + "/downloads/" + file;
							}
							else
							{
								result.FilePath = file;
							}
						}

						XmlNode descriptionNode = xmlDoc.SelectSingleNode("update/description");
						if (descriptionNode != null && !string.IsNullOrEmpty(descriptionNode.InnerXml.Trim()))
						{
							// Each accepted entry is prepended. Accepting 1.1 and then 1.2 gives
							// "1.2, its text, blank line, 1.1, its text", with the newest on top.
							result.Description = string.Format("{0}\r\n{1}\r\n\r\n{2}", updateVersion.ToString(), descriptionNode.InnerXml.Trim(), result.Description);
						}
					}
				}
				catch
				{
				}
			}

			//versions info for last avaliable update
			result.Description = result.Description.Trim();
			if (result.Version > versionCurrent)
				return result;
			return null;
		}

		/// <summary>
		/// Same selection as ParseVersionsDescription, but it reads path/product/version/update
		/// from disk with Path.Combine, and non-download file names get backslashes.
		/// </summary>
		private static SoftwareVersionDescriptionWE ParseVersionsDescriptionLocal(XmlDocument xmlDoc, string path, Version versionCurrent, string productName = "Mobile SMARTS", string updateTags = "")
		{
			SoftwareVersionDescriptionWE result = new SoftwareVersionDescriptionWE();
			result.ProductName = productName;
			result.Version = new Version(0, 0, 0, 0);

			foreach (XmlNode node in xmlDoc.SelectNodes("update/versions/version"))
			{
				string verName = node.SelectSingleNode("name").InnerText;
				var ver = new Version(verName);
				if (ver <= versionCurrent) continue;
				try
				{
					string verPath = verName;
					XmlNode verPathNode = node.SelectSingleNode("path");

					if (verPathNode != null)
						verPath = verPathNode.InnerText;

					string folder = Path.Combine(path, productName);
					folder = Path.Combine(folder, verPath);
					folder = Path.Combine(folder, FILE_UPDATE);
					xmlDoc = new XmlDocument();
					xmlDoc.Load(folder);
					XmlNode verNode = xmlDoc.SelectSingleNode("update/version");

					Version updateVersion = new Version(verNode.InnerText);

					XmlNode updateTagsNode = xmlDoc.SelectSingleNode("update/updateTags");
					string tags = string.Empty;
					if (updateTagsNode != null && !string.IsNullOrEmpty(updateTagsNode.InnerText))
					{
						tags = updateTagsNode.InnerText;
					}

					if (updateVersion > result.Version && checkTags(tags, updateTags))
					{
						if (updateTagsNode != null)
							result.UpdateTags = updateTagsNode.InnerText;

						XmlNode fileNode = xmlDoc.SelectSingleNode("update/file");
						if (fileNode == null) continue;
						string file = fileNode.InnerText;
						result.Version = updateVersion;

						XmlNode dateNode = xmlDoc.SelectSingleNode("update/date");
						if (dateNode != null)
						{
							result.ReleaseDate = DateTime.ParseExact(dateNode.InnerText, "dd.MM.yyyy HH:mm:ss", CultureInfo.CurrentCulture);
						}

						XmlNode fromdownloadsNode = xmlDoc.SelectSingleNode("update/fromdownloads");
						if (fromdownloadsNode != null)
						{
							if (bool.Parse(fromdownloadsNode.InnerText))
							{
								result.FilePath = PATH_SERVER_ROOT + "/downloads/" + file;
							}
							else
							{
								result.FilePath = file.Replace("/", "\\");
							}
						}

						XmlNode descriptionNode = xmlDoc.SelectSingleNode("update/description");
						if (descriptionNode != null && !string.IsNullOrEmpty(descriptionNode.InnerXml.Trim()))
						{
							result.Description = string.Format("{0}\r\n{1}\r\n\r\n{2}", updateVersion.ToString(), descriptionNode.InnerXml.Trim(), result.Description);
						}
					}
				}
				catch
				{
				}
			}

			//versions info for last avaliable update
			result.Description = result.Description.Trim();
			if (result.Version > versionCurrent)
				return result;
			return null;
		}

		/// <summary>
		/// Loads name/versions.xml under a local folder. Any failure, including a missing file,
		/// returns null.
		/// </summary>
		public static SoftwareVersionDescriptionWE IsUpdateAvailableFullInfoPathLocal(string path, Version versionCurrent, string name = "Mobile SMARTS", string updateTags = "")
		{
			try
			{
				string folder = Path.Combine(path, name);
				folder = Path.Combine(folder, FILE_VERSIONS);

				var xmlDoc = new XmlDocument();
				xmlDoc.Load(folder);
				if (xmlDoc != null)
					return ParseVersionsDescriptionLocal(xmlDoc, path, versionCurrent, name, updateTags);
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Uses PATH_SERVER when path is empty and always forces the newest version, bypassing the
		/// percentage rollout. The name serves as both the product folder and the product name.
		/// </summary>
		public static SoftwareVersionDescriptionWE IsUpdateAvailableFullInfoPath(string path, Version versionCurrent, string name = "Mobile SMARTS", string updateTags = "", bool isLocal = false)
		{
			try
			{
				if (string.IsNullOrEmpty(path))
					path = PATH_SERVER;

				return IsUpdateAvailableFullInfo(path, name, versionCurrent, name, updateTags, true);
			}
			catch (Exception)
			{
			}
			return null;
		}

		public static string CombineUriToString(string baseUri, string relativeOrAbsoluteUri)
		{
			try
			{
				var baseU = new Uri(baseUri);
				if (!string.IsNullOrEmpty(baseU.AbsolutePath))
				{
					if (baseU.AbsolutePath != "/")
					{
						var path = Path.Combine(baseU.AbsolutePath + "/", relativeOrAbsoluteUri);
						return new Uri(baseU, path).ToString();
					}
				}

				return new Uri(baseU, relativeOrAbsoluteUri).ToString();
			}
			catch (Exception)
			{

			}

			return string.Empty;
		}

		/// <summary>
		/// Uses the configured UpdatesBasePath as the server base.
		/// </summary>
		public static SoftwareVersionDescriptionWE IsUpdateAvailableFullInfo(string strName, Version versionCurrent, string name = "Mobile SMARTS", string updateTags = "", bool forceLastVersion = true)
		{
			return IsUpdateAvailableFullInfo(UpdatesBasePath, strName, versionCurrent, name, updateTags, forceLastVersion);
		}

		/// <summary>
		/// Downloads strName/versions.xml under the base and evaluates each newer entry's localized
		/// update document. When forceLastVersion is false, it applies the distribution percentage.
		/// A WebException is logged as a download error and any other exception as a failed check;
		/// both return null.
		/// </summary>
		public static SoftwareVersionDescriptionWE IsUpdateAvailableFullInfo(string baseServerUrl, string strName, Version versionCurrent, string name = "Mobile SMARTS", string updateTags = "", bool forceLastVersion = true)
		{
			try
			{
				if (string.IsNullOrEmpty(baseServerUrl))
					return null;

				Log.Write("Checking update " + baseServerUrl);
				string strPathService = Path.Combine(baseServerUrl, strName);
				strPathService = Path.Combine(strPathService, FILE_VERSIONS);

				WebClientTimeout client = new WebClientTimeout();
				client.Credentials = CredentialCache.DefaultCredentials;
				client.UseDefaultCredentials = true;
				byte[] result = null;

				try
				{
					result = client.DownloadData(strPathService);
				}
				catch (WebException)
				{
					Log.Write("Error downloading " + strPathService);

					// Only the PATH_SERVER prefix is swapped and the rest of the URL is kept. The
					// swapped base is also used for every per-version file and stored in
					// DirectUpdateBasePath. A second failure propagates to the outer catch.
					if (baseServerUrl.StartsWith(PATH_SERVER))
					{
						baseServerUrl = PATH_SERVER_RESERVE + baseServerUrl.Substring(PATH_SERVER.Length);
						strPathService = Path.Combine(baseServerUrl, strName);
						strPathService = Path.Combine(strPathService, FILE_VERSIONS);
						result = client.DownloadData(strPathService);
					}
					else
						throw;
				}

				MemoryStream ms1 = new MemoryStream(result);
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(ms1);

				SoftwareVersionDescriptionWE versionDescription = new SoftwareVersionDescriptionWE();
				versionDescription.ProductName = name;
				versionDescription.Version = new Version(0, 0, 0, 0);

				foreach (XmlNode node in xmlDoc.SelectNodes("update/versions/version"))
				{
					string verName = node.SelectSingleNode("name").InnerText;
					var ver = new Version(verName);

					// A malformed version name throws outside the per-entry try, so the outer
					// catch aborts the whole check with null.
					if (ver <= versionCurrent) continue;
					try
					{
						string verPath = verName;
						XmlNode verPathNode = node.SelectSingleNode("path");

						if (verPathNode != null)
							verPath = verPathNode.InnerText;

						string strVerFolder = Path.Combine(baseServerUrl, strName);
						strVerFolder = Path.Combine(strVerFolder, verPath);

						CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
						// Only Russian and English update files are requested. Any other UI
						// language, for example de-DE, asks for "update.en.xml".
						if (currentCulture.TwoLetterISOLanguageName.ToLower() != "ru" && currentCulture.TwoLetterISOLanguageName.ToLower() != "en")
						{
							currentCulture = new CultureInfo("en");
						}

						strVerFolder = Path.Combine(strVerFolder, GetFileUpdateName(currentCulture));

						client = new WebClientTimeout();
						client.Credentials = CredentialCache.DefaultCredentials;
						client.UseDefaultCredentials = true;
						result = null;
						try
						{
							result = client.DownloadData(strVerFolder);
						}
						catch (WebException)
						{
							// If the localized file cannot be downloaded, the culture-neutral
							// "update.xml" is tried; if that also fails, the entry is skipped.
							strVerFolder = Path.Combine(baseServerUrl, strName);
							strVerFolder = Path.Combine(strVerFolder, verPath);
							strVerFolder = Path.Combine(strVerFolder, GetFileUpdateName(null));

							result = client.DownloadData(strVerFolder);
						}

						ms1 = new MemoryStream(result);
						xmlDoc = new XmlDocument();

						xmlDoc.Load(ms1);

						XmlNode verNode = xmlDoc.SelectSingleNode("update/version");

						Version updateVersion = new Version(verNode.InnerText);

						XmlNode forcedNode = xmlDoc.SelectSingleNode("update/forced");
						bool forced = false;
						if (forcedNode != null)
							forced = Convert.ToBoolean(forcedNode.InnerText);

						XmlNode distributionNode = xmlDoc.SelectSingleNode("update/distribution");
						int distribution = 0;
						try
						{
							// A missing node means 100 percent. An unparsable value leaves 0,
							// which excludes the entry whenever the rollout check applies.
							distribution = distributionNode == null ? 100 : Convert.ToInt32(distributionNode.InnerText);
						}
						catch
						{
						}

						XmlNode updateTagsNode = xmlDoc.SelectSingleNode("update/updateTags");
						string tags = "";
						if (updateTagsNode != null && !string.IsNullOrEmpty(updateTagsNode.InnerText))
						{
							tags = updateTagsNode.InnerText;
						}

						if (updateVersion > versionDescription.Version && checkTags(tags, updateTags))
						{
							if (updateTagsNode != null)
							{
								versionDescription.UpdateTags = updateTagsNode.InnerText;
							}

							XmlNode fileNode = xmlDoc.SelectSingleNode("update/file");
							if (fileNode == null) continue;
							string file = fileNode.InnerText;


							if (!forceLastVersion)
							{
								// The seed joins the version text with the file name, so each
								// release gets its own but repeatable yes or no on a given
								// machine.
								if (!CheckUpdateAvailableByPercent(distribution, ver + file))
									continue;
							}

							// These fields are written only for the entry accepted last, which is
							// the highest version that passed every check.
							versionDescription.DirectUpdateBasePath = baseServerUrl;
							versionDescription.Version = updateVersion;
							versionDescription.Forced = forced;

							XmlNode dateNode = xmlDoc.SelectSingleNode("update/date");
							if (dateNode != null)
							{
								versionDescription.ReleaseDate = DateTime.ParseExact(dateNode.InnerText,
									"dd.MM.yyyy HH:mm:ss",
									CultureInfo.CurrentCulture);
							}

							XmlNode fromdownloadsNode =
								xmlDoc.SelectSingleNode("update/fromdownloads");
							if (fromdownloadsNode != null)
							{
								if (bool.Parse(fromdownloadsNode.InnerText))
								{
									versionDescription.FilePath = PATH_SERVER_ROOT + "/downloads/" + file;
								}
								else
								{
									versionDescription.FilePath = file;
								}
							}

							XmlNode descriptionNode =
								xmlDoc.SelectSingleNode("update/description");
							if (descriptionNode != null && !string.IsNullOrEmpty(descriptionNode.InnerXml.Trim()))
							{
								versionDescription.Description =
									string.Format("{0}\r\n{1}\r\n\r\n{2}",
										updateVersion.ToString(),
										descriptionNode.InnerXml.Trim(),
										versionDescription.Description);

							}
							//platform
							if (strName.StartsWith("Platform"))
							{
								// Only products whose name starts with "Platform" read showforall,
								// and only the text "true", in any case, turns it on.
								versionDescription.ShowForAll = false;
								XmlNode showForAllNode = xmlDoc.SelectSingleNode("update/showforall");
								if (showForAllNode != null)
								{
									versionDescription.ShowForAll = string.Equals(showForAllNode.InnerText, "true", StringComparison.InvariantCultureIgnoreCase);
								}
							}

						}
					}
					catch
					{
					}
				}

				//versions info for last avaliable update
				versionDescription.Description = versionDescription.Description.Trim();
				if (versionDescription.Version > versionCurrent)
					return versionDescription;
				return null;
			}
			catch (WebException ex)
			{
				Log.Write("Error downloading", ex);
				return null;
			}
			catch (Exception ex)
			{
				Log.Write("CheckUpdate::IsUpdateAvailable failed", ex);
				return null;
			}
		}

		/// <summary>
		/// 0 means never and 100 or more means always. Otherwise, the XOR of two CRC8 bytes, 0 to
		/// 255, is compared with percents*2.56. At 50 percent the threshold is 128, so byte values
		/// 0 to 127 pass.
		/// </summary>
		private static bool CheckUpdateAvailableByPercent(float percents, string seed)
		{
			if (percents == 0)
				return false;
			if (percents >= 100)
				return true;
			byte bytePC = Compact.Common.CRC8.GetCRC(WinMachineHardwareId.WinPrefixValue());
			byte byteSeed = Compact.Common.CRC8.GetCRC(seed);
			if ((bytePC ^ byteSeed) < percents * 2.56)
				return true;
			return false;
		}

		/// <summary>
		/// Passes if either side is empty. Otherwise, every ';'-separated local tag must appear
		/// exactly, case-sensitive, in the remote list. For example, local "a;b" passes against
		/// remote "a;b;c", but "a;d" fails.
		/// </summary>
		private static bool checkTags(string updateTagsRemote, string updateTags)
		{
			if (string.IsNullOrEmpty(updateTagsRemote) || string.IsNullOrEmpty(updateTags))
				return true;

			var tagsRemote = updateTagsRemote.Split(';');
			return updateTags.Split(';').Aggregate(true, (current, tag) => current && tagsRemote.Any(x => x == tag));
		}

		/// <summary>
		/// Result of an update check. Parsers fill it field by field from the accepted update
		/// documents.
		/// </summary>
		public class SoftwareVersionDescriptionWE
		{
			public bool Forced { get; set; }

			/// <summary>
			/// Description starts empty rather than null because the parsers prepend to it and call
			/// Trim on it. FilePath defaults to an installer under PATH_SERVER_ROOT/downloads.
			/// </summary>
			public SoftwareVersionDescriptionWE()
			{
				Description = "";
				FilePath = PATH_SERVER_ROOT + "/downloads/MobileSMARTS.msi"; //Add Default parameter
			}

			public string ProductName { get; set; }

			public string UpdateTags { get; set; }

			public Version Version { get; set; }

			public string Description { get; set; }

			public DateTime ReleaseDate { get; set; }

			private string _filePath;

			public string FilePath
			{
				get { return _filePath; }
				set { _filePath = value; }
			}

			public bool ShowForAll { get; set; }

			public string DirectUpdateBasePath { get; set; }
		}

		/// <summary>
		/// WebClient whose requests use GET, the Timeout value for both timeouts, and the
		/// certificate policy setting. Its cast requires an HTTP or HTTPS address.
		/// </summary>
		public class WebClientTimeout : WebClient
		{
			/// <summary>
			/// Milliseconds, 30 seconds by default. It is read when each request is created, so it
			/// must be set before downloading.
			/// </summary>
			public int Timeout = 30 * 1000;

			protected override WebRequest GetWebRequest(Uri address)
			{
				HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);
				request.Method = "GET";
				request.ReadWriteTimeout = Timeout;
				request.Timeout = Timeout;
				DefaultCertificatePolicy.SetServicePointManagerCertificateValidation();
				return request;
			}
		}

		/// <summary>
		/// Compares the installed platform MSI version with the "Platform" folder under
		/// UpdatesBasePath, using no tags.
		/// </summary>
		public static SoftwareVersionDescriptionWE IsPlatformUpdateAvailable(bool forceLastVersion)
		{
			Version curVer = PlatformComponents.GetMsiPlatformVersion(true);
			Log.Write("curVer = " + curVer.ToString());

			return IsUpdateAvailableFullInfo("Platform", curVer, "Mobile SMARTS", "", forceLastVersion);
		}

		/// <summary>
		/// Returns a new descriptor holding only constructor defaults: empty description, the
		/// default file path and a null Version.
		/// </summary>
		public static SoftwareVersionDescriptionWE IsPlatformUpdateAvailable4()
		{
			SoftwareVersionDescriptionWE desc = new SoftwareVersionDescriptionWE();
			return desc;
		}
	}
}
