/*
 * The single shared instance P fixes the storage locations under the per-user application data
 * path and creates their folders.
 */
using System.Windows.Forms;

namespace Main.Data
{
    public class StoragePaths
    {
        public readonly string SaveFolder;
        public readonly string DefaultLayoutFile;
        public readonly string MqttConfigFolder;

        public static StoragePaths P = new StoragePaths();

        /// <summary>
        /// Runs once, when P is initialised. Combine with one element returns that path unchanged,
        /// and both folders are created if missing.
        /// </summary>
        private StoragePaths()
        {
            SaveFolder = System.IO.Path.Combine(new string[] { Application.UserAppDataPath });
            DefaultLayoutFile = System.IO.Path.Combine(SaveFolder, "default.iexconfig");
            MqttConfigFolder = System.IO.Path.Combine(SaveFolder, "mqtt_config");

            if (!System.IO.Directory.Exists(SaveFolder))
                System.IO.Directory.CreateDirectory(SaveFolder);
            if (!System.IO.Directory.Exists(MqttConfigFolder))
                System.IO.Directory.CreateDirectory(MqttConfigFolder);
        }
    }
}
