/*
 * Test HTTP file server: Put writes files into a fresh temp folder, and a background thread
 * answers each request on a loopback port with the matching file's bytes or a 404. Versions and
 * Update build the versions.xml and per-version update XML that the tests serve to CheckUpdateWE.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Alnotor.Tests
{
	// Serves a temporary folder over HTTP on 127.0.0.1, so no test reaches the update hosts named in the code.
	public sealed class UpdateServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();

		public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		public readonly string Root;
		/// <summary>
		/// Base URL of the updates subfolder, the update root the tests pass to CheckUpdateWE.
		/// </summary>
		public string Base { get { return Root + "updates"; } }

		public UpdateServer()
		{
			Directory.CreateDirectory(Folder);
			Root = "http://127.0.0.1:" + FreePort() + "/";
			listener.Prefixes.Add(Root);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Binding to port 0 lets the OS pick an unused loopback port, which is read and then
		/// released; the tests also use such a port as an address where nothing listens.
		/// </summary>
		public static int FreePort()
		{
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			int port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			return port;
		}

		public void Put(string relativePath, string text)
		{
			string file = Path.Combine(Folder, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text);
		}

		public static string Versions(params string[] versions)
		{
			return "<update><versions>" + string.Concat(Array.ConvertAll(versions, v => "<version><name>" + v + "</name></version>")) + "</versions></update>";
		}

		public static string Update(string version, string file, string more = "")
		{
			return "<update><version>" + version + "</version><file>" + file + "</file>" + more + "</update>";
		}

		/// <summary>
		/// Maps the URL path onto Folder, so a request for /updates/Tool/versions.xml serves the
		/// file Put stored as updates/Tool/versions.xml; HEAD gets only the length. GetContext
		/// throws once the listener is closed, which ends the loop.
		/// </summary>
		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string file = Path.Combine(Folder, context.Request.Url.AbsolutePath.TrimStart('/'));
				if (File.Exists(file))
				{
					byte[] data = File.ReadAllBytes(file);
					context.Response.ContentLength64 = data.Length;
					if (context.Request.HttpMethod != "HEAD")
						context.Response.OutputStream.Write(data, 0, data.Length);
				}
				else
					context.Response.StatusCode = 404;
				context.Response.Close();
			}
		}

		/// <summary>
		/// Closing the listener makes the waiting GetContext throw and stops the serving loop; the
		/// folder and every file in it are then deleted.
		/// </summary>
		public void Dispose()
		{
			listener.Close();
			Directory.Delete(Folder, true);
		}
	}
}
