/*
 * Holds one satellite's id, elevation, azimuth, signal value and tracking flag.
 */
namespace Main.Modules.GNSS {
  public struct SatData {
    public int SvId;
    public int Elevation;
    public int Az;
    public int CNO;
    public bool Tracked;
  }
}
