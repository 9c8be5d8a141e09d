/*
 * Reads an embedded resource of the executing assembly as text, picking the first manifest
 * resource whose name ends with the given name, compared case-insensitively.
 */
namespace GARDETOR.Model.Financial {
    using System;
    using System.IO;
    using System.Reflection;
    public sealed class ModelResource {
        public static string Get(string ResourceName) {
            string result = string.Empty;
            Assembly assembly1 = Assembly.GetExecutingAssembly();
            string[] strArray = assembly1.GetManifestResourceNames();
            Stream stream = null;
            try {
                StreamReader reader;
                foreach (string text in strArray) {
                    // Only the first matching name is tried: the loop stops even if its stream is
                    // null. An empty string comes back when nothing matches.
                    if (text.ToLower().EndsWith(ResourceName.ToLower())) {
                        stream = assembly1.GetManifestResourceStream(text);
                        if (stream != null) {
                            reader = new StreamReader(stream);
                            result = reader.ReadToEnd();
                            reader.Close();
                        }
                        break;
                    }
                }
            }
            finally {
                if (stream != null) {
                    stream.Close();
                    stream.Dispose();
                }
            }
            return result;
        }
    }
}
