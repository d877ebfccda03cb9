/*
 * The program's images. The art is not part of the sources: every image is a blank placeholder
 * of the size its name gives (16 pixels unless it ends in _24, _32 or _48).
 */
using System.Drawing;

namespace Main.Properties {
  /// <summary>
  /// Each getter builds a new image on every read, so two reads of one property never return the
  /// same object, and each caller owns, and may dispose, what it gets.
  /// </summary>
  internal static class Resources {
    /// <summary>
    /// new Bitmap(size, size) makes a square 32-bit ARGB image, and size is its side in pixels.
    /// </summary>
    private static Bitmap Blank(int size) {
      return new Bitmap(size, size);
    }

    /// <summary>
    /// Reading Array and Array_32 gives two unrelated objects of 16 and 32 pixels; no image is
    /// cached or shared between the sizes.
    /// </summary>
    internal static Bitmap Array { get { return Blank(16); } }
    internal static Bitmap Array_32 { get { return Blank(32); } }
    internal static Bitmap Error { get { return Blank(16); } }
    internal static Bitmap Error_32 { get { return Blank(32); } }
    internal static Bitmap Field { get { return Blank(16); } }
    internal static Bitmap Field_32 { get { return Blank(32); } }
    internal static Bitmap Function { get { return Blank(16); } }
    internal static Bitmap Function_32 { get { return Blank(32); } }
    internal static Bitmap GlobalOverlay { get { return Blank(16); } }
    /// <summary>
    /// GlobalOverlay is the one name offered in four sizes: 16, 24, 32 and 48 pixels.
    /// </summary>
    internal static Bitmap GlobalOverlay_24 { get { return Blank(24); } }
    internal static Bitmap GlobalOverlay_32 { get { return Blank(32); } }
    internal static Bitmap GlobalOverlay_48 { get { return Blank(48); } }
    internal static Bitmap GoToGlobal { get { return Blank(16); } }
    internal static Bitmap GoToThread { get { return Blank(16); } }
    internal static Bitmap GoToVar { get { return Blank(16); } }
    internal static Bitmap Help { get { return Blank(16); } }
    internal static Bitmap Link { get { return Blank(16); } }
    internal static Bitmap NavBack { get { return Blank(16); } }
    internal static Bitmap Play { get { return Blank(16); } }
    internal static Bitmap Program { get { return Blank(16); } }
    internal static Bitmap Program_32 { get { return Blank(32); } }
    internal static Bitmap Refresh { get { return Blank(16); } }
    internal static Bitmap RefreshThreads { get { return Blank(16); } }
    internal static Bitmap StructBlock { get { return Blank(16); } }
    internal static Bitmap StructBlock_32 { get { return Blank(32); } }
    internal static Bitmap Task { get { return Blank(16); } }
    internal static Bitmap Task_32 { get { return Blank(32); } }
    internal static Bitmap Thread { get { return Blank(16); } }
    internal static Bitmap Thread_32 { get { return Blank(32); } }
    internal static Bitmap Var { get { return Blank(16); } }
    internal static Bitmap VarInput { get { return Blank(16); } }
    internal static Bitmap VarInput_32 { get { return Blank(32); } }
    internal static Bitmap VarOutput { get { return Blank(16); } }
    internal static Bitmap VarOutput_32 { get { return Blank(32); } }
    internal static Bitmap Var_32 { get { return Blank(32); } }
    /// <summary>
    /// The lowercase names follow the same rule: they have no size suffix, so each is 16 pixels.
    /// </summary>
    internal static Bitmap auto_update_threads { get { return Blank(16); } }
    internal static Bitmap breakpoint { get { return Blank(16); } }
    internal static Bitmap close { get { return Blank(16); } }
    internal static Bitmap dot { get { return Blank(16); } }
    internal static Bitmap logo { get { return Blank(16); } }
    internal static Bitmap minimize { get { return Blank(16); } }
    internal static Bitmap pause_threads { get { return Blank(16); } }
    internal static Bitmap refresh_thread { get { return Blank(16); } }
    internal static Bitmap resume_thread { get { return Blank(16); } }
    internal static Bitmap stop_thread { get { return Blank(16); } }
    /// <summary>
    /// Each read makes a new 16-pixel bitmap, turns it into a native icon handle with GetHicon, and
    /// wraps that handle with Icon.FromHandle.
    /// </summary>
    internal static Icon _112_LeftArrowShort_Blue { get { return Icon.FromHandle(Blank(16).GetHicon()); } }
    /// <summary>
    /// Built the same way as the left arrow; the colour and direction in the name have no effect on
    /// the result.
    /// </summary>
    internal static Icon _112_RightArrowShort_Green { get { return Icon.FromHandle(Blank(16).GetHicon()); } }
  }
}
