/*
 * Declares a satellite list view that takes per-slot satellite data and reports satellites in view
 * and in use.
 */
using System.Collections.Generic;

namespace GPS {
  public interface ISatelliteList {
    void SetSat(int idx, int Id, int el, int az, int snr, bool inview, bool tracked, bool used);
    void SuspendLayout();
    void ResumeLayout();
    int GetSatsInView(List<Main.Modules.GNSS.SatData> data);
    int GetSatsUsed(int[] svId, int start);
  }
}
