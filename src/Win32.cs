/*
 * Declares the kernel32 GetDiskFreeSpaceEx import. SetLastError lets callers read the Win32 error
 * code after a false return.
 */
namespace PELDEBEX.Library.CommonLibrary
{
    using System.Runtime.InteropServices;

    internal static class Win32 {
        [DllImport("kernel32.dll", CharSet=CharSet.Auto, SetLastError=true)]
        internal static extern bool GetDiskFreeSpaceEx(string drive, out long freeBytesForUser, out long totalBytes, out long freeBytes);
    }
}
