using System;
using System.Runtime.InteropServices;

namespace FenbeFen
{
    // Raw input structures as Windows lays them out (winuser.h), so that Marshal.PtrToStructure
    // reads the buffer GetRawInputData fills, on x86 and x64 alike. Only the keyboard and mouse
    // parts are read; a HID report is never parsed.

    /// <summary>Used to register for raw input (RegisterRawInputDevices).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RAWINPUTDEVICE
    {
        public ushort usUsagePage;
        public ushort usUsage;
        public uint dwFlags;
        public IntPtr hwndTarget;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RAWINPUTDEVICELIST
    {
        public IntPtr hDevice;
        public uint dwType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RAWINPUTHEADER
    {
        /// <summary>0 mouse, 1 keyboard, 2 HID.</summary>
        public uint dwType;
        public uint dwSize;
        public IntPtr hDevice;
        public IntPtr wParam;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RAWINPUT
    {
        public RAWINPUTHEADER header;
        public RawData Data;
    }

    /// <summary>The union after the header: which member holds data depends on header.dwType.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct RawData
    {
        [FieldOffset(0)]
        public RAWMOUSE mouse;
        [FieldOffset(0)]
        public RAWKEYBOARD Keyboard;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct RAWMOUSE
    {
        [FieldOffset(0)]
        public ushort usFlags;
        // ulButtons and buttonsStr are one union: the low word is the button flags, the high word
        // the button data (the wheel delta).
        [FieldOffset(4)]
        public uint ulButtons;
        [FieldOffset(4)]
        public RawMouseButtons buttonsStr;
        [FieldOffset(8)]
        public uint ulRawButtons;
        [FieldOffset(12)]
        public int lLastX;
        [FieldOffset(16)]
        public int lLastY;
        [FieldOffset(20)]
        public uint ulExtraInformation;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RawMouseButtons
    {
        public ushort usButtonFlags;
        public ushort usButtonData;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RAWKEYBOARD
    {
        public ushort MakeCode;
        public ushort Flags;
        public ushort Reserved;
        public ushort VKey;
        public uint Message;
        public uint ExtraInformation;
    }

    /// <summary>The device bits of a WM_APPCOMMAND's parameter.</summary>
    public enum DeviceType
    {
        Key,
        Mouse,
        OEM
    }

    /// <summary>What the Rampage monster (George) is doing.</summary>
    public enum rampageState
    {
        climbing,
        falling,
        burning,
        dead
    }

    /// <summary>What the R-Type ship is doing.</summary>
    public enum rtypeState
    {
        flying,
        dead
    }
}
