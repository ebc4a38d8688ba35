/*
 * Declares the Win32 DEVMODE layout and the two user32 calls that read and set a display mode. A
 * caller fills a DEVMODE through EnumDisplaySettings, changes its fields and passes it back by
 * reference to ChangeDisplaySettings. The struct is marshalled in declaration order, so its layout
 * must match the native one field for field.
 */
using System.Runtime.InteropServices;

namespace Resolution
{
    /// <summary>
    /// The display settings of Windows' user32 (DEVMODE and the calls that read and change the
    /// display mode). Windows only: elsewhere the calls throw DllNotFoundException.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DEVMODE
    {
        /// <summary>
        /// With no CharSet given, the imports use ANSI, so this is a fixed 32-byte buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmDeviceName;
        public short dmSpecVersion;
        public short dmDriverVersion;
        /// <summary>
        /// Windows reads this to learn which DEVMODE it was given, so it must hold the marshalled
        /// size of this struct before either call.
        /// </summary>
        public short dmSize;
        public short dmDriverExtra;
        /// <summary>
        /// Bit mask that tells ChangeDisplaySettings which fields to apply.
        /// </summary>
        public int dmFields;
        public short dmOrientation;
        public short dmPaperSize;
        public short dmPaperLength;
        public short dmPaperWidth;
        public short dmScale;
        public short dmCopies;
        public short dmDefaultSource;
        public short dmPrintQuality;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string dmFormName;
        public short dmLogPixels;
        public short dmBitsPerPel;
        public int dmPelsWidth;
        public int dmPelsHeight;
        public int dmDisplayFlags;
        public int dmDisplayFrequency;
        public int dmICMMethod;
        public int dmICMIntent;
        public int dmMediaType;
        public int dmDitherType;
        public int dmReserved1;
        public int dmReserved2;
        public int dmPanningWidth;
        public int dmPanningHeight;
    }

    internal class User_32
    {
        /// <summary>
        /// Nonzero when mode modeNum exists; a null deviceName means the current display.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        /// <summary>
        /// Zero means success; flags choose whether the change is tested, temporary or stored.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ChangeDisplaySettings(ref DEVMODE devMode, int flags);
    }
}
