/*
 * Declares the value types used around an update check: which kind of message box to show, whether
 * an update targets resources or the install package, which updates to run, the text language, and
 * what is known about a new version.
 */
using System;
using UnityEngine;

namespace GCloud.Dolphin
{
    public enum MessageBoxType
    {
        MessageBoxType_Normal = 1,
        /// <summary>
        /// Retry follows Normal = 1 and so is 2; UpdateType_Program and the other members without a
        /// value also count up by one from the member before them.
        /// </summary>
        MessageBoxType_Retry,
    }
    // 更新类型
    public enum UpdateType
    {
        UpdateType_Source = 1,		//资源文件
        UpdateType_Program,			//安装包
    };
    /// <summary>
    /// 更新类型
    /// </summary>
    public enum UpdateInitType
    {
        UpdateInitType_OnlyProgram = 1, //只更新安装包
        UpdateInitType_OnlySource,		//只更新资源文件
        UpdateInitType_Normal,			//正常更新
    };
    // 语言类型
    public enum StringInitType
    {
        Chinese = 1,
        English
    };
    public struct NewVersionInfo
    {
        public String versionStr;
        public uint needDownloadSize;
        public bool isForce;
        public UpdateType updateType;
        public String userDefineStr;
        public bool isCurrentNewest;
    }
}
