using System.IO;

namespace Utilities
{
    /// <summary>Path joining for the asset loaders and the updater; paths use '/' on every platform.</summary>
    public class PathTool
    {
        public static string GetSeparaor()
        {
            return "/";
        }

        /// <summary>Turns every '\' into '/'.</summary>
        public static string CorrectSeparator(string path)
        {
            return path == null ? null : path.Replace('\\', '/');
        }

        /// <summary>dir and name joined by exactly one '/': ("a/", "/b") and ("a", "b") both give "a/b".</summary>
        public static string ConcatDir(string dir, string name)
        {
            if (string.IsNullOrEmpty(dir))
            {
                return name;
            }
            if (string.IsNullOrEmpty(name))
            {
                return dir;
            }
            return CorrectSeparator(dir).TrimEnd('/') + "/" + CorrectSeparator(name).TrimStart('/');
        }

        /// <summary>Makes the folder (and its parents) when missing.</summary>
        public static void CreateDir(string dir)
        {
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
    }
}
