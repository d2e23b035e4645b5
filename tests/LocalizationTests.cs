using System.Globalization;
using System.Reflection;
using System.Text;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalizationTests : GameTest
	{
		static string VersionText()
		{
			var go = Scenes.Go("Version");
			var label = Scenes.Add<UILabel>(go);
			Scenes.Add<VersionLabel>(go);
			Host.Step();
			return label.text.TrimEnd();
		}

		/// <summary>Localization keeps its table for the process; a launch with another table starts it afresh.</summary>
		static void ReloadTable() => typeof(Localization).GetField("mDictionary", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

		[Fact]
		public void VersionLabelShowsTheLocalizedVersion()
		{
			Host.LoadFirstScene();
			Assert.Equal("English", Localization.language);
			Assert.Equal("Version 1.0.0", VersionText());
		}

		[Theory]
		[InlineData("pt-BR", "Portuguese", "Versão")]
		[InlineData("pt-PT", "English", "Version")]
		[InlineData("zh-CN", "Chinese (Simplified)", "版本")]
		[InlineData("hi-IN", "Hindi", "संस्करण")]
		[InlineData("ms-MY", "Malay", "Versi")]
		[InlineData("fil-PH", "Filipino", "Bersyon")]
		[InlineData("de-DE", "English", "Version")]
		public void LanguageFollowsTheDeviceLocale(string locale, string language, string word)
		{
			var culture = CultureInfo.CurrentCulture;
			Host.RegisterAsset("Localization", new TextAsset(Encoding.UTF8.GetBytes(
				"KEY,English,Portuguese,Chinese (Simplified),Hindi,Malay,Filipino\n" +
				"SETTINGS_VERSION,Version {0},Versão {0},版本 {0},संस्करण {0},Versi {0},Bersyon {0}\n")));
			ReloadTable();
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo(locale);
				Host.LoadFirstScene();
				Assert.Equal(language, Localization.language);
				Assert.Equal(word + " 1.0.0", VersionText());
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
				Localization.language = "English";
				Host.RegisterAsset("Localization", null);
				ReloadTable();
			}
		}
	}
}
