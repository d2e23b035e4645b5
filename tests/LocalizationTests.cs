/*
 * Sets the current culture, loads the first scene, and checks the language chosen and the text
 * VersionLabel writes.
 */
using System.Globalization;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalizationTests : GameTest
	{
		/// <summary>
		/// The label is read after one frame so VersionLabel has filled it, with trailing spaces
		/// trimmed.
		/// </summary>
		static string VersionText()
		{
			var go = Scenes.Go("Version");
			var label = Scenes.Add<UILabel>(go);
			Scenes.Add<VersionLabel>(go);
			Host.Step();
			return label.text.TrimEnd();
		}

		/// <summary>
		/// Only pt-BR picks Portuguese; pt-PT and de-DE fall back to English.
		/// </summary>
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
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo(locale);
				Host.LoadFirstScene();
				Assert.Equal(language, Localization.language);
				Assert.Equal(word + " 1.0.0", VersionText());
			}
			finally
			{
				// Culture and language are restored even when an assert fails, so later tests
				// start in English.
				CultureInfo.CurrentCulture = culture;
				Localization.language = "English";
			}
		}
	}
}
