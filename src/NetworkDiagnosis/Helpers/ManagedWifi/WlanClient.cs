using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NetworkDiagnosis.Helpers.ManagedWifi.Interop.Wlan;

namespace NetworkDiagnosis.Helpers.ManagedWifi.WlanApi
{
    /// <summary>
    /// A session with the Windows WLAN service; throws when the service or wlanapi.dll is missing.
    /// </summary>
    public class WlanClient
    {
        private readonly IntPtr _clientHandle;

        public WlanClient()
        {
            NativeMethods.ThrowOnError(NativeMethods.WlanOpenHandle(NativeMethods.ClientVersion, IntPtr.Zero, out _, out _clientHandle));
        }

        ~WlanClient()
        {
            // A client whose handle could not be opened has nothing to close.
            if (_clientHandle != IntPtr.Zero)
            {
                NativeMethods.WlanCloseHandle(_clientHandle, IntPtr.Zero);
            }
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                NativeMethods.ThrowOnError(NativeMethods.WlanEnumInterfaces(_clientHandle, IntPtr.Zero, out IntPtr list));
                try
                {
                    // WLAN_INTERFACE_INFO_LIST: the item count, the current index, then the items.
                    int count = Marshal.ReadInt32(list);
                    int size = Marshal.SizeOf(typeof(WlanInterfaceInfo));
                    var interfaces = new WlanInterface[count];
                    for (int i = 0; i < count; i++)
                    {
                        var info = (WlanInterfaceInfo)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + 8 + i * size), typeof(WlanInterfaceInfo));
                        interfaces[i] = new WlanInterface(this, info.interfaceGuid);
                    }

                    return interfaces;
                }
                finally
                {
                    NativeMethods.WlanFreeMemory(list);
                }
            }
        }

        /// <summary>
        /// One wireless interface of the device.
        /// </summary>
        public class WlanInterface
        {
            private readonly WlanClient _client;
            private Guid _interfaceGuid;

            internal WlanInterface(WlanClient client, Guid interfaceGuid)
            {
                _client = client;
                _interfaceGuid = interfaceGuid;
            }

            /// <summary>
            /// The networks the interface sees, of any type.
            /// </summary>
            public WlanBssEntry[] GetNetworkBssList()
            {
                NativeMethods.ThrowOnError(NativeMethods.WlanGetNetworkBssList(_client._clientHandle, ref _interfaceGuid, IntPtr.Zero, Dot11BssType.Any, false, IntPtr.Zero, out IntPtr list));
                try
                {
                    // WLAN_BSS_LIST: the total size, the item count, then the items.
                    int count = Marshal.ReadInt32(list, 4);
                    int size = Marshal.SizeOf(typeof(WlanBssEntry));
                    var entries = new List<WlanBssEntry>(count);
                    for (int i = 0; i < count; i++)
                    {
                        entries.Add((WlanBssEntry)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + 8 + i * size), typeof(WlanBssEntry)));
                    }

                    return entries.ToArray();
                }
                finally
                {
                    NativeMethods.WlanFreeMemory(list);
                }
            }
        }
    }
}
