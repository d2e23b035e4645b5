using System;
using System.IO;

/// <summary>
/// A helper class that gets the path of the folder holding this file, relative to the project root
/// </summary>
namespace Twins.LocalizationApp
{
    public class RootPath
    {
        public RootPath() { }

        /// <summary>
        /// Returns the folder of the first RootPath.cs found under Assets, relative to the project
        /// root. For example, /p/Assets/Tools/RootPath.cs gives "Assets/Tools/". Throws when no
        /// copy exists.
        /// </summary>
        public static string GetPath()
        {
            DirectoryInfo unityRootDir = new DirectoryInfo(UnityEngine.Application.dataPath);
            FileInfo[] files = unityRootDir.GetFiles("RootPath.cs", SearchOption.AllDirectories);

            // From the folder containing this file, unwind the relative path to get all the way back to the root folder
            Uri rootUri = UriFromDirectoryInfo(files[0].Directory);
            Uri relativeRootPath = UriFromDirectoryInfo(unityRootDir.Parent);

            return Uri.UnescapeDataString(relativeRootPath.MakeRelativeUri(rootUri).ToString().Replace('/', Path.DirectorySeparatorChar));
        }

        private static Uri UriFromDirectoryInfo(DirectoryInfo di)
        {
            string dir = di.FullName;
            // Without the trailing separator, Uri treats the last folder as a file, and
            // MakeRelativeUri drops it.
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                dir += Path.DirectorySeparatorChar;
            }

            return new Uri(dir);
        }
    }
}
