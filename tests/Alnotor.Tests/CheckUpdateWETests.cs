/*
 * xUnit tests that run CheckUpdateWE against a local UpdateServer: each test writes versions.xml
 * and per-version update files into the server's folder, then checks which version is picked and
 * how its fields are filled. Each test gets a new class instance whose fields snapshot
 * CheckUpdateWE's static server paths and the UI culture, and Dispose restores them and stops the
 * server. Since those statics are shared by the whole process, parallel test runs are turned off.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Alnotor.Infrastructure;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alnotor.Tests
{
	public sealed class CheckUpdateWETests : IDisposable
	{
		private const string DATE = "<date>01.02.2026 10:30:00</date>";
		/// <summary>
		/// With fromdownloads set to false, FromDownloads_ChoosesFilePath shows the file value is
		/// used as FilePath unchanged, whereas without the element FilePath keeps its default, so
		/// tests that check FilePath include this element.
		/// </summary>
		private const string LOCAL = "<fromdownloads>false</fromdownloads>";

		private readonly UpdateServer server = new UpdateServer();
		/// <summary>
		/// Field initializers run for each test instance, so these hold the static settings as they
		/// stood before the test; Dispose writes them back.
		/// </summary>
		private readonly string[] saved = { CheckUpdateWE.PATH_SERVER, CheckUpdateWE.PATH_SERVER_RESERVE, CheckUpdateWE.UpdatesBasePath };
		private readonly CultureInfo savedCulture = Thread.CurrentThread.CurrentUICulture;

		public void Dispose()
		{
			CheckUpdateWE.PATH_SERVER = saved[0];
			CheckUpdateWE.PATH_SERVER_RESERVE = saved[1];
			CheckUpdateWE.UpdatesBasePath = saved[2];
			Thread.CurrentThread.CurrentUICulture = savedCulture;
			server.Dispose();
		}

		/// <summary>
		/// With common.config in the base directory its CustomUpdatePath value is returned, and
		/// after the file is deleted the default PATH_SERVER is returned; the delete sits in
		/// finally so a failed assertion can't leave the file behind for later tests.
		/// </summary>
		[Fact]
		public void LoadCustomUpdateBase_ReadsCommonConfigElseDefaultServer()
		{
			string config = Path.Combine(FolderInfo.GetPlatformInfrastructureDir(), "common.config");
			File.WriteAllText(config, "<configuration><appSettings><add key=\"CustomUpdatePath\" value=\"" + server.Base + "\"/></appSettings></configuration>");
			try
			{
				Assert.Equal(server.Base, CheckUpdateWE.LoadCustomUpdateBase());
			}
			finally
			{
				File.Delete(config);
			}
			Assert.Equal(CheckUpdateWE.PATH_SERVER, CheckUpdateWE.LoadCustomUpdateBase());
		}

		/// <summary>
		/// versions.xml lists 1.3 before 1.2, so the pick must compare versions rather than take
		/// the last entry. The result carries 1.3's own fields, while Description holds text from
		/// 1.1 and 1.3 but not from 1.0, which equals the current version.
		/// </summary>
		[Fact]
		public void IsUpdateAvailableFullInfo_NewestAboveCurrentWins()
		{
			server.Put("updates/Tool/versions.xml", UpdateServer.Versions("1.0.0.0", "1.1.0.0", "1.3.0.0", "1.2.0.0"));
			server.Put("updates/Tool/1.0.0.0/update.xml", UpdateServer.Update("1.0.0.0", "old.msi", "<description>Old</description>"));
			server.Put("updates/Tool/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<description>First</description>"));
			server.Put("updates/Tool/1.2.0.0/update.xml", UpdateServer.Update("1.2.0.0", "b.msi", "<description>Second</description>"));
			server.Put("updates/Tool/1.3.0.0/update.xml", UpdateServer.Update("1.3.0.0", "c.msi", DATE + LOCAL + "<forced>true</forced><description>Third</description>"));

			var update = CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", new Version(1, 0, 0, 0), "Tool");

			Assert.Equal(new Version(1, 3, 0, 0), update.Version);
			Assert.Equal("c.msi", update.FilePath);
			Assert.Equal(new DateTime(2026, 2, 1, 10, 30, 0), update.ReleaseDate);
			Assert.True(update.Forced);
			Assert.Contains("Third", update.Description);
			Assert.Contains("First", update.Description);
			Assert.DoesNotContain("Old", update.Description);

			// The overload without a base path reads UpdatesBasePath, so setting it here points
			// that call at the test server.
			CheckUpdateWE.UpdatesBasePath = server.Base;
			Assert.Equal("c.msi", CheckUpdateWE.IsUpdateAvailableFullInfo("Tool", new Version(1, 0, 0, 0), "Tool").FilePath);
		}

		/// <summary>
		/// Only 1.1 is tagged beta, so it is returned even though 1.2 is newer.
		/// </summary>
		[Fact]
		public void IsUpdateAvailableFullInfoPath_HonoursTags()
		{
			server.Put("updates/Tool/versions.xml", UpdateServer.Versions("1.1.0.0", "1.2.0.0"));
			server.Put("updates/Tool/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<updateTags>beta</updateTags>"));
			server.Put("updates/Tool/1.2.0.0/update.xml", UpdateServer.Update("1.2.0.0", "b.msi", "<updateTags>stable</updateTags>"));

			var update = CheckUpdateWE.IsUpdateAvailableFullInfoPath(server.Base, new Version(1, 0, 0, 0), "Tool", "beta");

			Assert.Equal(new Version(1, 1, 0, 0), update.Version);
			Assert.Equal("beta", update.UpdateTags);
		}

		/// <summary>
		/// The local variant reads from Folder itself, with no updates prefix, and from an update
		/// file named just update. FilePath is expected with its slash turned into a backslash, and
		/// Description as the version, CRLF, then the description text; the result is null once the
		/// current version equals the newest.
		/// </summary>
		[Fact]
		public void IsUpdateAvailableFullInfoPathLocal_ReadsFolder()
		{
			server.Put("Tool/versions.xml", UpdateServer.Versions("1.1.0.0"));
			server.Put("Tool/1.1.0.0/update", UpdateServer.Update("1.1.0.0", "sub/a.msi", DATE + LOCAL + "<description>Local</description>"));

			var update = CheckUpdateWE.IsUpdateAvailableFullInfoPathLocal(server.Folder, new Version(1, 0, 0, 0), "Tool");

			Assert.Equal(new Version(1, 1, 0, 0), update.Version);
			Assert.Equal("sub\\a.msi", update.FilePath);
			Assert.Equal("1.1.0.0\r\nLocal", update.Description);
			Assert.Null(CheckUpdateWE.IsUpdateAvailableFullInfoPathLocal(server.Folder, new Version(1, 1, 0, 0), "Tool"));
		}

		[Fact]
		public void ParseVersionsDescription_FetchesUpdateOfEachNewerVersion()
		{
			server.Put("updates/Tool/1.1.0.0/update", UpdateServer.Update("1.1.0.0", "a.msi", DATE + LOCAL + "<updateTags>x</updateTags>"));
			var versions = new XmlDocument();
			versions.LoadXml(UpdateServer.Versions("1.0.0.0", "1.1.0.0"));

			var update = CheckUpdateWE.ParseVersionsDescription(versions, server.Base + "/", new Version(1, 0, 0, 0), "Tool", "x");

			Assert.Equal(new Version(1, 1, 0, 0), update.Version);
			Assert.Equal("a.msi", update.FilePath);
			Assert.Null(CheckUpdateWE.ParseVersionsDescription(versions, server.Base + "/", new Version(1, 0, 0, 0), "Tool", "y"));
		}

		[Fact]
		public void IsPlatformUpdateAvailable_ComparesInstalledVersionWithServer()
		{
			const string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\AlnotorTestPlatform";
			using (var entry = Registry.LocalMachine.CreateSubKey(key))
			{
				entry.SetValue("DisplayName", "Mobile SMARTS");
				entry.SetValue("DisplayVersion", "2.0.0.0");
			}
			try
			{
				server.Put("updates/Platform/versions.xml", UpdateServer.Versions("2.0.0.0", "2.1.0.0"));
				server.Put("updates/Platform/2.0.0.0/update.xml", UpdateServer.Update("2.0.0.0", "p20.msi"));
				server.Put("updates/Platform/2.1.0.0/update.xml", UpdateServer.Update("2.1.0.0", "p21.msi", LOCAL));
				CheckUpdateWE.UpdatesBasePath = server.Base;

				var update = CheckUpdateWE.IsPlatformUpdateAvailable(false);

				Assert.Equal(new Version(2, 1, 0, 0), update.Version);
				Assert.Equal("p21.msi", update.FilePath);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKey(key);
			}
		}

		/// <summary>
		/// The server's 404 for b.txt yields false and null, while the body abc of a.txt comes back
		/// as its bytes 97, 98, 99.
		/// </summary>
		[Fact]
		public void IsHttpFileExistAndTryGetFile_ServedAndMissingFile()
		{
			server.Put("files/a.txt", "abc");

			Assert.True(CheckUpdateWE.IsHttpFileExist(server.Root + "files/a.txt"));
			Assert.False(CheckUpdateWE.IsHttpFileExist(server.Root + "files/b.txt"));
			Assert.Equal(new byte[] { 97, 98, 99 }, CheckUpdateWE.TryGetFile(server.Root + "files/a.txt"));
			Assert.Null(CheckUpdateWE.TryGetFile(server.Root + "files/b.txt"));
		}

		/// <summary>
		/// Relative Uri resolution would drop the final updates segment of the base; the expected
		/// strings keep it and join the parts with one slash.
		/// </summary>
		[Fact]
		public void CombineUriToString_KeepsBasePath()
		{
			Assert.Equal("http://127.0.0.1/updates/Tool/versions.xml", CheckUpdateWE.CombineUriToString("http://127.0.0.1/updates", "Tool/versions.xml"));
			Assert.Equal("http://127.0.0.1/Tool", CheckUpdateWE.CombineUriToString("http://127.0.0.1", "Tool"));
		}

		/// <summary>
		/// Under ru-RU, 1.1 has both update.ru.xml and update.xml; Description holds the Russian
		/// text and not Neutral first, so the language file wins, while 1.2, having only
		/// update.xml, falls back to it.
		/// </summary>
		[Fact]
		public void UpdateFile_LanguageFilePreferredElsePlainFile()
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
			server.Put("updates/Tool/versions.xml", UpdateServer.Versions("1.1.0.0", "1.2.0.0"));
			server.Put("updates/Tool/1.1.0.0/update.ru.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<description>Russian</description>"));
			server.Put("updates/Tool/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<description>Neutral first</description>"));
			server.Put("updates/Tool/1.2.0.0/update.xml", UpdateServer.Update("1.2.0.0", "b.msi", "<description>Neutral second</description>"));

			var update = CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", new Version(1, 0, 0, 0), "Tool");

			Assert.Equal(new Version(1, 2, 0, 0), update.Version);
			Assert.Contains("Russian", update.Description);
			Assert.Contains("Neutral second", update.Description);
			Assert.DoesNotContain("Neutral first", update.Description);
		}

		/// <summary>
		/// Every requested tag must appear in a version's list, in any order: b;a matches a;b on
		/// 1.1, an empty request matches anything so 1.2 as newest wins, and a;c matches neither
		/// version, giving null.
		/// </summary>
		[Fact]
		public void UpdateTags_EveryRequestedTagMustBeListed()
		{
			server.Put("updates/Tool/versions.xml", UpdateServer.Versions("1.1.0.0", "1.2.0.0"));
			server.Put("updates/Tool/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<updateTags>a;b</updateTags>"));
			server.Put("updates/Tool/1.2.0.0/update.xml", UpdateServer.Update("1.2.0.0", "b.msi", "<updateTags>c</updateTags>"));
			var current = new Version(1, 0, 0, 0);

			Assert.Equal(new Version(1, 1, 0, 0), CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", current, "Tool", "b;a").Version);
			Assert.Equal(new Version(1, 2, 0, 0), CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", current, "Tool", "").Version);
			Assert.Null(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", current, "Tool", "a;c"));
		}

		[Fact]
		public void FromDownloads_ChoosesFilePath()
		{
			// FilePath of a fresh description, which is expected when update.xml has no
			// fromdownloads element.
			string defaultPath = new CheckUpdateWE.SoftwareVersionDescriptionWE().FilePath;
			var current = new Version(1, 0, 0, 0);
			foreach (var name in new[] { "Web", "Own", "None" })
				server.Put("updates/" + name + "/versions.xml", UpdateServer.Versions("1.1.0.0"));
			server.Put("updates/Web/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "w.msi", "<fromdownloads>true</fromdownloads>"));
			server.Put("updates/Own/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "http://127.0.0.1/o.msi", LOCAL));
			server.Put("updates/None/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "n.msi"));

			// fromdownloads true prefixes the file with PATH_SERVER_ROOT and /downloads/, while
			// false keeps the file value as given.
			Assert.Equal(CheckUpdateWE.PATH_SERVER_ROOT + "/downloads/w.msi", CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Web", current, "Web").FilePath);
			Assert.Equal("http://127.0.0.1/o.msi", CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Own", current, "Own").FilePath);
			Assert.Equal(defaultPath, CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "None", current, "None").FilePath);
		}

		/// <summary>
		/// Both update files set showforall True, yet only the Platform4 name yields ShowForAll.
		/// </summary>
		[Fact]
		public void ShowForAll_ReadOnlyForPlatformNames()
		{
			var current = new Version(1, 0, 0, 0);
			foreach (var name in new[] { "Platform4", "Tool" })
			{
				server.Put("updates/" + name + "/versions.xml", UpdateServer.Versions("1.1.0.0"));
				server.Put("updates/" + name + "/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<showforall>True</showforall>"));
			}

			Assert.True(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Platform4", current, "Platform4").ShowForAll);
			Assert.False(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", current, "Tool").ShowForAll);
		}

		/// <summary>
		/// A distribution of 0 hides the update unless the last argument is true, while 100 shows
		/// it even with that argument false.
		/// </summary>
		[Fact]
		public void Distribution_LimitsRolloutUnlessForced()
		{
			var current = new Version(1, 0, 0, 0);
			foreach (var percent in new[] { "0", "100" })
			{
				server.Put("updates/P" + percent + "/versions.xml", UpdateServer.Versions("1.1.0.0"));
				server.Put("updates/P" + percent + "/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi", "<distribution>" + percent + "</distribution>"));
			}

			Assert.Null(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "P0", current, "P0", "", false));
			Assert.NotNull(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "P0", current, "P0", "", true));
			Assert.NotNull(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "P100", current, "P100", "", false));
		}

		/// <summary>
		/// down points at a free port where nothing listens. Calling with down, equal to
		/// PATH_SERVER, falls back to PATH_SERVER_RESERVE and reports it in DirectUpdateBasePath;
		/// another unreachable base gets no fallback and returns null, as does a current version
		/// equal to the newest.
		/// </summary>
		[Fact]
		public void Server_ReserveUsedOnlyForDefaultServer()
		{
			string down = "http://127.0.0.1:" + UpdateServer.FreePort() + "/updates";
			server.Put("updates/Tool/versions.xml", UpdateServer.Versions("1.1.0.0"));
			server.Put("updates/Tool/1.1.0.0/update.xml", UpdateServer.Update("1.1.0.0", "a.msi"));
			CheckUpdateWE.PATH_SERVER = down;
			CheckUpdateWE.PATH_SERVER_RESERVE = server.Base;
			var current = new Version(1, 0, 0, 0);

			Assert.Equal(server.Base, CheckUpdateWE.IsUpdateAvailableFullInfo(down, "Tool", current, "Tool").DirectUpdateBasePath);
			Assert.Null(CheckUpdateWE.IsUpdateAvailableFullInfo(down.Replace("updates", "other"), "Tool", current, "Tool"));
			Assert.Null(CheckUpdateWE.IsUpdateAvailableFullInfo(server.Base, "Tool", new Version(1, 1, 0, 0), "Tool"));
		}
	}
}
