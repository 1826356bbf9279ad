/*
 * Declares P/Invoke bindings to two user32.dll functions. AnimateWindow plays a show or hide
 * animation on a window handle for dwTime milliseconds, using the AW_ flags. GetCursorPos writes
 * the cursor's screen position into a POINT passed by ref.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Animation;

namespace DALI_KNX_Gateway_DcaApp
{
  /// <summary>
  /// Win32 User API imports from user32.dll and helper classes / members.
  /// </summary>
  public static class Win32
  {
    /* Begin default AnimateWindow Flags */
    public const Int32 AW_HOR_POSITIVE = 0x00000001;
    public const Int32 AW_HOR_NEGATIVE = 0x00000002;
    public const Int32 AW_VER_POSITIVE = 0x00000004;
    public const Int32 AW_VER_NEGATIVE = 0x00000008;
    public const Int32 AW_CENTER = 0x00000010;
    public const Int32 AW_HIDE = 0x00010000;
    public const Int32 AW_ACTIVATE = 0x00020000;
    /// <summary>
    /// Flags combine with bitwise OR, for example AW_SLIDE | AW_HOR_POSITIVE gives 0x00040001.
    /// </summary>
    public const Int32 AW_SLIDE = 0x00040000;
    public const Int32 AW_BLEND = 0x00080000;
    /* End default AnimateWindow Flags */

    [DllImport("user32.dll", EntryPoint = "AnimateWindow", CharSet = CharSet.Auto)]
    public static extern Boolean AnimateWindow(IntPtr hwnd,
        Int32 dwTime, Int32 dwFlags);

    /// <summary>
    /// Sequential layout keeps X before Y, as the native POINT expects.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
      public Int32 X;
      public Int32 Y;
    }

    [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
    public static extern Boolean GetCursorPos(ref POINT point);
  }
}
