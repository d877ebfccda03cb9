/*
 * Holds one image header plus the global and program blocks and file header ParseMap attaches.
 */
namespace Main.Modules.Core
{
    public class vmapImageHeader
    {
        public ushort cookie;
        public string vpxname;
        public ushort img_ref;
        public uint vmap_size;
        public ushort task_cnt;

        public vpxVmapBlock global, program;
        public VmpParse.vmapFileheader file;
    }
}
