/*
 * Declares the wlanapi.dll functions and the native structures they fill, laid out field by field
 * so the marshaler can copy them. ThrowOnError turns a nonzero return code into an exception. The
 * interface and network lists come back as native memory that the caller frees with
 * WlanFreeMemory.
 */
using System;
using System.Runtime.InteropServices;

namespace NetworkDiagnosis.Helpers.ManagedWifi.Interop.Wlan
{
    /// <summary>
    /// The functions and structures of the Windows WLAN API (wlanapi.dll) that the WLAN
    /// configuration detection reads.
    /// </summary>
    internal static class NativeMethods
    {
        internal const uint ClientVersion = 2;

        [DllImport("wlanapi.dll")]
        internal static extern int WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanGetNetworkBssList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, Dot11BssType dot11BssType, bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList);

        [DllImport("wlanapi.dll")]
        internal static extern void WlanFreeMemory(IntPtr pMemory);

        /// <summary>
        /// Zero means success; any other code becomes a Win32Exception carrying the system message
        /// for that code.
        /// </summary>
        internal static void ThrowOnError(int errorCode)
        {
            if (errorCode != 0)
            {
                throw new System.ComponentModel.Win32Exception(errorCode);
            }
        }
    }

    /// <summary>
    /// Any asks for both infrastructure and independent networks.
    /// </summary>
    public enum Dot11BssType
    {
        Infrastructure = 1,
        Independent = 2,
        Any = 3
    }

    /// <summary>
    /// Sequential layout keeps the field order of the native structure; only the first SSIDLength
    /// bytes of SSID are meaningful.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Dot11Ssid
    {
        public uint SSIDLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] SSID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WlanRateSet
    {
        public uint rateSetLength;

        /// <summary>
        /// The fixed size must equal the native array's, or every field after it would be read from
        /// the wrong offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 126)]
        public ushort[] rateSet;
    }

    /// <summary>
    /// One network (basic service set) seen by an interface.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WlanBssEntry
    {
        public Dot11Ssid dot11Ssid;
        public uint phyId;

        /// <summary>
        /// The BSSID is the six-byte hardware address of the access point.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] dot11Bssid;

        public Dot11BssType dot11BssType;
        public uint dot11BssPhyType;
        /// <summary>
        /// Signed, as the signal strength is negative.
        /// </summary>
        public int rssi;
        public uint linkQuality;
        public byte inRegDomain;
        public ushort beaconPeriod;
        public ulong timestamp;
        public ulong hostTimestamp;
        public ushort capabilityInformation;
        public uint chCenterFrequency;
        public WlanRateSet wlanRateSet;
        public uint ieOffset;
        public uint ieSize;
    }

    /// <summary>
    /// Unicode makes the 256-character description marshal as UTF-16, which the structure's size,
    /// and so the list stride, depends on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanInterfaceInfo
    {
        public Guid interfaceGuid;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string interfaceDescription;

        /// <summary>
        /// The state is kept as a plain int.
        /// </summary>
        public int isState;
    }
}
