/*
 * Pairs one time stamp with the GnssData sentence objects collected for it.
 */
using System.Collections.Generic;

namespace Main.Modules.GNSS
{
    public class GnssSample
    {
        public GnssTime Time;
        public List<GnssData> Entries = new List<GnssData>();
    }
}
