/*
 * Loads the key and value attributes of configuration/appSettings/add elements from an XML file
 * into AppSettings. A missing file leaves the dictionary empty, and a repeated key keeps its last
 * value.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Alnotor.Web.Configuration
{
	public class ConfigurationFile
	{
		public ConfigurationFile(string path)
		{
			AppSettings = new Dictionary<string, string>();
			if (!File.Exists(path))
				return;

			var xmlDoc = new XmlDocument();
			xmlDoc.Load(path);
			foreach (XmlElement node in xmlDoc.SelectNodes("configuration/appSettings/add"))
				AppSettings[node.GetAttribute("key")] = node.GetAttribute("value");
		}

		public Dictionary<string, string> AppSettings { get; private set; }
	}
}
