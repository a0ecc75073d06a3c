/*
 * Shows the CPU, memory, graphics device, screen size, refresh rate and phone details in the
 * top-left corner; Update rebuilds the text every frame and OnGUI draws it.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

public class ShowSystemInfo : MonoBehaviour {
	private string systemInfoLabel;	

	void OnGUI () {
		GUI.Label (new Rect (10, 10,300,300), systemInfoLabel);
	}
	void Update () {
        systemInfoLabel = " CPU型号：" + SystemInfo.processorType + "\n (" + SystemInfo.processorCount + " cores核心数, " + SystemInfo.systemMemorySize + "MB RAM内存)"
            + "\n " + "\n 显卡型号：" + SystemInfo.graphicsDeviceName + "\n " + BY_GlobalData.w_Screen + "x" + BY_GlobalData.h_Screen + " @" + Screen.currentResolution.refreshRate + " (" + SystemInfo.graphicsMemorySize + "MB VRAM显存)"
            + "\ndeviceName=" + SystemInfo.deviceName + "\ndeviceModel=" + SystemInfo.deviceModel + "\ndeviceType=" + SystemInfo.deviceType + "\n" + PlatformAPI.GetPhoneInfo();
	}
}
