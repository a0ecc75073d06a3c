// Stand-in for the game's platform plug-ins (UserFobidden.PlatformAPI_Android / PlatformAPI_IOS): each call
// answers with this machine's own values (network card, memory, disk, OS); it has no SIM card, phone,
// vibrator, keyboard or shell. Pages open in the web view stand-in; callbacks go through NativeBridge.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

namespace UserFobidden
{
    public static class PlatformAPI_Android
    {
        static void Unsupported(string what) { Debug.Log("PlatformAPI_Android: no " + what + " on this machine"); }

        static Version AppVersion
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(PlatformAPI_Android).Assembly).GetName().Version; }
        }

        public static void _SetCallBack(string gameObjectName, string method) { NativeBridge.SetReceiver(gameObjectName, method); }

        public static string _GetMacAddress()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6);
            return nic == null ? string.Empty : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        public static string _GetIMSI() { return string.Empty; }
        public static string _GetPhoneNum() { return string.Empty; }
        public static string GetNetWorkOperator() { return string.Empty; }
        public static bool _CanSendSMS() { return false; }

        public static bool _OpenSendSMSView(string content, string target)
        {
            Unsupported("SMS");
            return false;
        }

        public static void _OpenWebView(string url, string title, string landscape) { HappyWebView.Open(url, title); }
        public static void _OpenBrowser(string url) { HappyWebView.Open(url, "browser"); }
        public static void _UpdateApkByUrl(string url) { HappyWebView.Open(url, "update"); }
        public static void _InstallApp(string path) { Unsupported("package installer for " + path); }
        public static void _HideKeyboard() { Unsupported("on-screen keyboard"); }
        public static void _StartVibrator(int milliseconds) { Unsupported("vibrator"); }
        public static void executeCommand_ping(string url, int count, string from) { Unsupported("shell for ping " + url); }
        public static void executeCommand(string[] commands, string from) { Unsupported("shell for " + string.Join(";", commands)); }
        public static void executeCommand_traceroute(string url) { Unsupported("shell for traceroute " + url); }

        public static string _GetOsVersion() { return Environment.OSVersion.Version.ToString(); }
        public static string _GetOsTypeName() { return Environment.OSVersion.Platform.ToString(); }
        public static string _GetCmdline() { return Environment.CommandLine; }
        public static string _GetSelfAppVersion() { return AppVersion.ToString(3); }
        public static int getVersionCode() { return AppVersion.Major * 10000 + AppVersion.Minor * 100 + AppVersion.Build; }

        /// <summary>The device's storage: the persistent data folder.</summary>
        public static string _GetSDCardRootPath() { return Application.persistentDataPath; }
        public static bool _IsSDCardExist() { return Directory.Exists(Application.persistentDataPath); }

        /// <summary>Copies a file of the package (under Assets/) to the storage path.</summary>
        public static bool _CopyModelToSdcard(string assetPath, string sdPath)
        {
            string from = Path.Combine(Application.dataPath, assetPath);
            if (!File.Exists(from))
                return false;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sdPath)));
            File.Copy(from, sdPath, true);
            return true;
        }

        /// <summary>Megabytes.</summary>
        public static int getTotalMemory() { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); }
        public static int getFreeMemory() { return getTotalMemory() - (int)(Environment.WorkingSet >> 20); }

        /// <summary>Free megabytes on the storage's drive.</summary>
        public static int GetDiskFreespace()
        {
            return (int)(new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace >> 20);
        }

        public static string getLocalIP()
        {
            IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return (ip ?? IPAddress.Loopback).ToString();
        }

        /// <summary>A JSON array read by PlatformAPI.infoIndex_*: manufacturer, model, system, system version,
        /// screen, operator, net type number, net type, IMEI, MAC, free and total memory, platform, version.</summary>
        public static string getPhoneInfo()
        {
            string[] info =
            {
                Environment.MachineName, SystemInfo.deviceModel, Environment.OSVersion.Platform.ToString(), _GetOsVersion(),
                Screen.width + "*" + Screen.height, GetNetWorkOperator(), "1", "WIFI", _GetIMSI(), _GetMacAddress(),
                getFreeMemory().ToString(), getTotalMemory().ToString(), "pc", _GetSelfAppVersion()
            };
            return "[" + string.Join(",", info.Select(s => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")) + "]";
        }
    }

    public static class PlatformAPI_IOS
    {
        /// <summary>Picks the graphics quality for the iOS device; this machine is not one.</summary>
        public static void SetGameQuality() { Debug.Log("PlatformAPI_IOS: not an iOS device, quality unchanged"); }
    }
}
