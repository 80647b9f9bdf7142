/*
 * Tests SystemHelper's disk check, registry folder lookup, HRESULT text and command runner against
 * the real machine. requiredDiskSpace is saved when each instance is made and restored in Dispose,
 * as xUnit creates and disposes one instance per test.
 */
using System;
using System.IO;

using Microsoft.Win32;
using TormeLix.Models;
using Xunit;

namespace TormeLix.Tests
{
    public class SystemHelperTests : IDisposable
    {
        private readonly long requiredDiskSpace = SystemHelper.requiredDiskSpace;

        public void Dispose()
        {
            SystemHelper.requiredDiskSpace = requiredDiskSpace;
        }

        [Fact]
        public void DiskCheckPassesWithRoomAndSaysWhatIsShortWithout()
        {
            // The folder need not exist, because CheckDiskSpace uses only its path root.
            string folder = Path.Combine(Path.GetTempPath(), "NotYetThere", "TormeLix");
            string msg;

            // Requiring one byte passes on any drive with space left, and msg stays empty.
            SystemHelper.requiredDiskSpace = 1;
            Assert.True(SystemHelper.CheckDiskSpace(folder, out msg));
            Assert.Equal(string.Empty, msg);

            // No drive has long.MaxValue bytes free, so the check fails; msg starts with the drive
            // name and ends with the need in MB, long.MaxValue / 1024 / 1024.
            SystemHelper.requiredDiskSpace = long.MaxValue;
            Assert.False(SystemHelper.CheckDiskSpace(folder, out msg));
            Assert.StartsWith(new DriveInfo(Path.GetPathRoot(folder)).Name, msg);
            Assert.Contains("< " + long.MaxValue / 1024 / 1024 + " MB", msg);
        }

        [Fact]
        public void InstallFolderComesFromTheRegistryAndIsEmptyWhenNotInstalled()
        {
            // A random name means no key exists yet, so the first lookup returns empty.
            SystemHelper.programName = "TormeLixTest" + Guid.NewGuid().ToString("N");
            Assert.Equal(string.Empty, SystemHelper.GetInstallFolderFromRegistry());

            string keyName = @"SOFTWARE\Elmevik\" + SystemHelper.programName;
            // Opened in the same registry view as the helper, so the value is written where the
            // helper reads it; writing under HKLM needs an elevated test run.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, SystemHelper.is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32))
            {
                using (RegistryKey key = baseKey.CreateSubKey(keyName))
                {
                    key.SetValue("InstallFolder", @"E:\Elmevik\TormeLix\app");
                }
                try
                {
                    Assert.Equal(@"E:\Elmevik\TormeLix\app", SystemHelper.GetInstallFolderFromRegistry());
                }
                finally
                {
                    // Deleted in finally, so a failed assert leaves no test key behind.
                    baseKey.DeleteSubKeyTree(keyName);
                }
            }
        }

        [Fact]
        public void HResultTextIsTheSystemsOrEmpty()
        {
            // 0x80070005 is Win32's access denied; 0x8007FFFF names no Win32 error.
            Assert.NotEqual(string.Empty, SystemHelper.MessageFromHResult(unchecked((int)0x80070005)));
            // 0x8007FFFF & 0xFFFF gives Win32 code 0xffff, whose message only names the code, so
            // the helper returns empty.
            Assert.Equal(string.Empty, SystemHelper.MessageFromHResult(unchecked((int)0x8007FFFF)));
        }

        [Fact]
        public void ExecRunsTheCommandLineToItsEnd()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // Split at the first space: touch is the program and the path its argument, so the
            // test needs a touch command on the PATH.
            SystemHelper.Exec("touch " + file);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }
    }
}
