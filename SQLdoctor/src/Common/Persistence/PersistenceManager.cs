using System;
using System.IO;
using System.Xml.Serialization;

namespace Melretro.SQLdoctor.Common.Persistence
{
    /// <summary>
    /// Where SQLdoctor keeps its data (the user's application data folder), and how it reads and writes it.
    /// </summary>
    public static class PersistenceManager
    {
        /// <summary>%APPDATA%\Melretro\SQL doctor</summary>
        public static string DataFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Melretro", "SQL doctor");
            }
        }

        public static T Load<T>(string file) where T : class
        {
            if (!File.Exists(file))
                return null;
            using (FileStream stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>Writes the object to a temporary file first, so that a failed write leaves the old file.</summary>
        public static void Save<T>(string file, T value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string temp = file + ".tmp";
            using (FileStream stream = File.Create(temp))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
            if (File.Exists(file))
                File.Delete(file);
            File.Move(temp, file);
        }

        /// <summary>Saves what is still unsaved when the application ends.</summary>
        public static void Shutdown()
        {
            CommonSettings.Default.Save();
        }
    }
}
