using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Microsoft.Win32;

namespace TormeLix.Models
{
    /// <summary>
    /// What the setup asks of the system: the installed folder, disk space, the OS and its
    /// updates, and commands. It holds no WPF type.
    /// </summary>
    public class SystemHelper
    {
        #region 字段

        /// <summary>
        /// The bundle's name (WixBundleName), set first in Run: the program's name, its process
        /// name and its folder name.
        /// </summary>
        public static string programName;

        /// <summary>
        /// The bundle's version (WixBundleVersion), set in Run.
        /// </summary>
        public static string currentVersion;

        public static bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;

        /// <summary>
        /// Free space the install needs on the install folder's drive: 500 MB.
        /// </summary>
        public static long requiredDiskSpace = 500L * 1024 * 1024;

        #endregion

        #region 安装目录

        /// <summary>
        /// HKLM in the OS's own view, where the packages write, also from this 32-bit process.
        /// </summary>
        private static RegistryKey OpenLocalMachine()
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
        }

        /// <summary>
        /// The installed program's folder: the value InstallFolder of HKLM\SOFTWARE\Elmevik\
        /// programName. Empty when the program isn't installed.
        /// </summary>
        public static string GetInstallFolderFromRegistry()
        {
            using (RegistryKey baseKey = OpenLocalMachine())
            using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\Elmevik\" + programName))
            {
                return key == null ? string.Empty : (key.GetValue("InstallFolder") as string ?? string.Empty);
            }
        }

        /// <summary>
        /// Whether the drive of the folder has requiredDiskSpace free. When it hasn't, msg says how
        /// much is free and how much is needed; callers append NotEnoughFreeSizeMsg3.
        /// </summary>
        public static bool CheckDiskSpace(string folder, out string msg)
        {
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(folder));
            long freeSpace = drive.AvailableFreeSpace;

            msg = string.Empty;
            if (freeSpace >= requiredDiskSpace)
                return true;

            msg = string.Format("{0} {1} MB < {2} MB. ", drive.Name, freeSpace / 1024 / 1024, requiredDiskSpace / 1024 / 1024);
            return false;
        }

        #endregion

        #region 系统

        /// <summary>
        /// False only on Windows 7 without update KB3033929 (SHA-2 code signing), whose package
        /// Component Based Servicing lists once installed.
        /// </summary>
        public static bool Win7WithKB()
        {
            Version version = Environment.OSVersion.Version;
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || version.Major != 6 || version.Minor != 1)
                return true;

            using (RegistryKey baseKey = OpenLocalMachine())
            using (RegistryKey packages = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\Packages"))
            {
                return packages != null && packages.GetSubKeyNames().Any(name => name.StartsWith("Package_for_KB3033929", StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Runs a command line, such as "shutdown -r -f -t 0", without a window and waits for it.
        /// </summary>
        public static void Exec(string commandLine)
        {
            string[] parts = commandLine.Split(new[] { ' ' }, 2);
            ProcessStartInfo startInfo = new ProcessStartInfo(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
            }
        }

        /// <summary>
        /// The system's text for an HRESULT, such as an apply status; empty where it has none. A
        /// Win32 HRESULT (0x8007xxxx) is read as its Win32 code.
        /// </summary>
        public static string MessageFromHResult(int hresult)
        {
            int code = (hresult & 0xFFFF0000) == 0x80070000 ? hresult & 0xFFFF : hresult;
            string text = new Win32Exception(code).Message;

            // Without a text of its own the runtime names the bare code, in hex or in decimal.
            if (text.EndsWith(code.ToString("x") + ")") || text.EndsWith(code + ")"))
                return string.Empty;
            return text;
        }

        #endregion
    }
}
