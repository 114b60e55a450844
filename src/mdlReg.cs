/*
 * Lists the four protection modes a caller chooses from and declares the ANSI Win32 call that
 * reports a drive's volume serial number.
 */
using System.Runtime.InteropServices;

namespace CryptoRegLib
{
    public enum ProtectionType
    {
        Attempts,
        TryOut,
        TryOutTime,
        InitialDateTime
    }

    internal static class mdlReg
    {
        /// <summary>
        /// VBByRefStr passes each string as a writable buffer and copies the result back.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetVolumeInformationA")]
        public static extern int GetVolumeInformation([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpRootPathName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpVolumeNameBuffer, int nVolumeNameSize, ref int lpVolumeSerialNumber, ref int lpMaximumComponentLength, ref int lpFileSystemFlags, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileSystemNameBuffer, int nFileSystemNameSize);
    }
}
