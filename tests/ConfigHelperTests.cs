/*
 * Checks shared helpers one at a time: reading text and loading prefabs and data assets from
 * Resources, JSON round trips, finding a source folder below the project, and splitting web view
 * messages. Assets are registered with the host first and then read back by path, so each
 * assertion ties a lookup path to the object registered under it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARITEC.Config;
using DRARITEC.Multiresolution;
using DRARITEC.Unity;
using DRARITEC.Unity.PrefabUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Twins.LocalizationApp;
using UnityEngine;
using Xunit;
using static Example.Scenes;

namespace Game.Tests
{
	public class ConfigHelperTests : GameTest
	{
		[Fact]
		public void ResourceReaderOpensShippedTextAndRefusesMissingText()
		{
			var reader = new ResourceReader();
			// A shipped text file is read by its Resources path without an extension. For a
			// missing file TryOpenFile gives null, while OpenFile throws.
			Assert.Equal("1.0.0", reader.OpenFile("Version").ReadToEnd());
			Assert.Null(reader.TryOpenFile("Config/Missing"));
			Assert.Throws<Exception>(() => reader.OpenFile("Config/Missing"));
		}

		[Fact]
		public void PrefabsAndDataAssetsLoadFromResources()
		{
			var fox = Template(Go("Fox"));
			Host.RegisterAsset("Prefabs/Heroes/Fox", fox);
			// The locator is given one prefab path and finds the prefab by its name alone, so Fox
			// is found and Clod, which has no path, is not.
			var locator = Add<ResourcesPrefabLocator>(Go("Locator"), "_prefabPaths", new[] { "Prefabs/Heroes/Fox" });
			Assert.Same(fox, locator.GetPrefab("Fox"));
			Assert.Null(locator.GetPrefab("Clod"));

			var data = ScriptableObject.CreateInstance<MultiresolutionData>();
			Host.RegisterAsset("Config/Data", data);
			Assert.Same(data, ScriptableObjectUtils.LoadFromResource<MultiresolutionData>("Config/Data"));
			// Loading marks the data asset NotEditable, and loading by its asset file path yields
			// null in this run.
			Assert.True(data.hideFlags.HasFlag(HideFlags.NotEditable));
			Assert.Null(ScriptableObjectUtils.LoadFromAsset<MultiresolutionData>("Assets/Resources/Config/Data.asset"));
		}

		[Fact]
		public void JsonKeepsValueTypesOnlyWithTypeNames()
		{
			var saved = new Dictionary<string, object> { { "at", new Vector3(1, 2, 3) } };
			// With the default settings the Vector3 comes back as a Vector3. With
			// TypeNameHandling.None no type name is written, so the value comes back as a JObject.
			Assert.Equal(new Vector3(1, 2, 3), JsonUtils.GetObjectFromJson<Dictionary<string, object>>(JsonUtils.GetJsonString(saved))["at"]);
			string plain = JsonUtils.GetJsonString(saved, TypeNameHandling.None);
			Assert.IsType<JObject>(JsonUtils.GetObjectFromJson<Dictionary<string, object>>(plain, TypeNameHandling.None)["at"]);
		}

		[Fact]
		public void RootPathIsTheFolderOfRootPathSourceBelowTheProjectRoot()
		{
			// With no RootPath.cs under the data path the lookup throws. The test then writes an
			// empty one in Tools/Localization and expects the path from the data folder's name
			// down to that folder, ending in a separator. It deletes the whole Tools folder
			// afterwards.
			Assert.Throws<IndexOutOfRangeException>(() => RootPath.GetPath());
			string dir = Path.Combine(Application.dataPath, "Tools", "Localization");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "RootPath.cs"), "");
			try
			{
				Assert.Equal(string.Join(Path.DirectorySeparatorChar, Path.GetFileName(Application.dataPath), "Tools", "Localization", ""), RootPath.GetPath());
			}
			finally
			{
				Directory.Delete(Path.Combine(Application.dataPath, "Tools"), true);
			}
		}

		[Theory]
		[InlineData("uniwebview://close/?a=1&b=x%20y&a=2&flag", "uniwebview", "close", "a=2;b=x y")]
		[InlineData("app://one://two?k=v", "app", "onetwo", "k=v")]
		[InlineData("no scheme", null, null, null)]
		public void WebViewMessageSplitsIntoSchemePathAndArguments(string raw, string scheme, string path, string args)
		{
			var message = new UniWebViewMessage(raw);
			Assert.Equal(scheme, message.scheme);
			Assert.Equal(path, message.path);
			// Arguments are sorted by key and joined as key=value with ';', so dictionary order
			// does not affect the comparison.
			Assert.Equal(args, message.args == null ? null : string.Join(";", message.args.OrderBy(a => a.Key).Select(a => a.Key + "=" + a.Value)));
		}
	}
}
