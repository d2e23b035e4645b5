/*
 * Saves and loads objects as indented UTF-8 XML through XmlSerializer, using files named
 * path/filename.xml. SaveFile and LoadFile work on disk, while LoadFromResources reads a TextAsset
 * through Unity's Resources.Load. Both loaders return null with a warning when nothing is found.
 * RestoreSettings acts only for BaseAnimationController: it loads a
 * CharacterAnimationControllerXmlProxy from the controller backup folder under Resources and
 * applies it to that controller.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using DRARITEC.Unity.Extensions;

using UnityEngine;

namespace DRARITEC.Animation
{
	public class AnimationXMLSerializer
	{
		/// <summary>
		/// Starts with "/Resources/", which LoadFromResources cuts off, so backups are loaded as
		/// "SavedSettings/CharControllers/&lt;name&gt;".
		/// </summary>
		private const string PathToControllerBackups = "/Resources/SavedSettings/CharControllers";
		private const string XmlPostfix = ".xml";



		#region Methods
		#region Public

		public static void SaveFile<T>(string path, string filename, T obj) where T : class
		{
			// For path "Saved" and filename "Hero" this gives "Saved/Hero.xml".
			var fullPath = path + "/" + filename + XmlPostfix;
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// FileMode.Create overwrites any existing file of that name.
			using (var xmlStream = new FileStream(fullPath, FileMode.Create))
			{
				var settings = new XmlWriterSettings
				{
					CloseOutput = false,
					Encoding = Encoding.UTF8,
					OmitXmlDeclaration = false,
					Indent = true
				};

				using (var xmlWriter = XmlWriter.Create(xmlStream, settings))
				{
					var xml_serializer = new XmlSerializer(typeof(T));
					var namespaces = new XmlSerializerNamespaces();
					// An empty prefix mapped to an empty namespace stops the serializer from
					// adding xsi and xsd declarations to the root element.
					namespaces.Add(string.Empty, string.Empty);
					xml_serializer.Serialize(xmlWriter, obj, namespaces);
				}
			}
		}//SaveFile()

		public static T LoadFile<T>(string path, string filename) where T : class, new()
		{
			var fullPath = path + "/" + filename + XmlPostfix;
			// A missing file gives null rather than an exception, so callers must check the
			// result.
			if (!Directory.Exists(path) || !File.Exists(fullPath))
			{
				Debug.LogWarning(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename + XmlPostfix, path));
				return null;
			}

			T obj;
			using (var xmlStream = new FileStream(fullPath, FileMode.Open))
			{
				var xml_serializer = new XmlSerializer(typeof(T));
				var namespaces = new XmlSerializerNamespaces();
				namespaces.Add(string.Empty, string.Empty);
				obj = (T) xml_serializer.Deserialize(xmlStream);

				xmlStream.Flush();
				xmlStream.Close();
			}

			return obj;
		}//LoadFile()

		public static T LoadFromResources<T>(string path, string filename) where T : class
		{
			const string RESOURCES = "/Resources/";

			// The path must begin with a segment as long as "/Resources/", since that many
			// characters are removed. Resources.Load expects a path relative to a Resources folder
			// without an extension, so the filename is passed without ".xml".
			var path_cooked = path.Substring(RESOURCES.Length) + "/" + filename;

			TextAsset fileTextAsset = Resources.Load(path_cooked, typeof(TextAsset)) as TextAsset;
			if (fileTextAsset == null)
			{
				Debug.LogWarning(string.Format("Couldn't find file \"{0}\" at \"{1}\"!", filename, path_cooked + XmlPostfix));
				return null;
			}

			T obj;
			using (TextReader xmlStream = new StringReader(fileTextAsset.text))
			{
				var xml_serializer = new XmlSerializer(typeof(T));
				var namespaces = new XmlSerializerNamespaces();
				namespaces.Add(string.Empty, string.Empty);
				obj = (T) xml_serializer.Deserialize(xmlStream);
			}

			return obj;
		}//LoadFromResources()

		public static void BackupSettings<T>(T obj, string name = null) where T : class, new()
		{
		}//BackupSettings()

		public static void RestoreSettings<T>(T obj, string name = null) where T : class, new()
		{
			// The generic argument is compared exactly, so a call with any other T, even a
			// subclass given as T, does nothing.
			if (typeof(T) == typeof(BaseAnimationController))
			{
				var controller = (BaseAnimationController) (object) obj;

				// Without an explicit name, the backup is looked up by the prefab name of the
				// controller's game object.
				var fileName = name ?? controller.gameObject.GetPrefabName();
				var settings = LoadFromResources<CharacterAnimationControllerXmlProxy>(PathToControllerBackups, fileName);
				if (settings != null)
				{
					settings.LoadSettings(ref controller);
					return;
				}

				Debug.LogWarning(string.Format("Couldn't restore settings for \"{0}\" of type \"{1}\"", fileName, typeof(T)));
			}
		}//RestoreSettings()
		#endregion Public
		#endregion Methods
	}//class AnimationXMLSerializer
}//namespace DRARITEC.Animation
