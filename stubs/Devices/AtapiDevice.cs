// Stand-in for HardDisk.AtapiDevice (disk serial read through ATAPI IOCTLs). There is no ATAPI
// device here: GetHddInfo throws as on error, and Program.GetSn falls back to its WMI path.
using System.IO;

namespace HardDisk
{
    public struct HardDiskInfo
    {
        public string SerialNumber;
    }

    public static class AtapiDevice
    {
        public static HardDiskInfo GetHddInfo(byte driveIndex)
        {
            throw new IOException("No ATAPI device " + driveIndex);
        }
    }
}
