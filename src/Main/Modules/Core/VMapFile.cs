/*
 * Holds what ParseMap reads from one map: application name, version, image keys and tasks.
 */
namespace Main.Modules.Core
{
    public class VMapFile
    {
        public vmapTask[] tasks;
        public string app_name;
        public ushort app_ver;
        public uint[] image_key = new uint[2];
        public string path;
    }
}
