/*
 * Wraps Win32 window calls for the Unity player window and replaces its window procedure to handle
 * non-client mouse input itself. GetCurrentWindowHandle finds the process's top-level window
 * through EnumWindows and caches it by process id. SetWindowTitle, HookWndProc and UnHookWndProc
 * get the window through it. HookWndProc saves the old procedure in oldWndProc and installs
 * WindowProc2. WindowProc2 drags the window on caption presses, turns minimize and close clicks
 * into posted system commands on release, and forwards the rest. Drag state lives in shared static
 * fields, and HookWndProc must run before oldWndProc is used.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Runtime.InteropServices;

namespace PokerUtil
{
    public sealed class UnityWindowMsg
    {
		#region --dll info
		/// <summary>
		/// Indices for GetSystemMetrics: screen width and height in pixels.
		/// </summary>
		public const int SM_CXSCREEN = 0;
		public const int SM_CYSCREEN = 1;
		
		/// <summary>
		/// Index for GetWindowLong and SetWindowLong that reads or replaces the window procedure.
		/// </summary>
		public const int GWL_WNDPROC = -4;
		
		public const uint WM_LBUTTONUP = 0x202;
		public const uint WM_MOUSEMOVE = 0x200;
		public const uint WM_NCMOUSEMOVE = 0xA0;
		public const uint WM_NCLBUTTONDOWN = 0xA1;
		public const uint WM_NCLBUTTONUP = 0xA2;
		public const uint WM_NCLBUTTONDBLCLK = 0xA3;
		
		public const uint WM_NCRBUTTONDOWN = 0xA4;
		public const uint WM_NCRBUTTONUP = 0xA5;
		public const uint WM_NCRBUTTONDBLCLK = 0xA6;
		
		public const uint WM_NCMBUTTONDOWN = 0xA7;
		public const uint WM_NCMBUTTONUP = 0xA8;
		
		public const uint WM_INITMENU = 0x116;
		public const uint WM_SYSCOMMAND = 0x112;
		
		/// <summary>
		/// Hit-test codes that arrive in wParam of the non-client mouse messages.
		/// </summary>
		public const uint HTCAPTION = 2;
		public const uint HTMINBUTTON = 8;
		public const uint HTCLOSE = 20;
		
		public const int SC_MINIMIZE = 0xF020;
		public const int SC_MAXIMIZE = 0xF030;
		public const int SC_NEXTWINDOW = 0xF040;
		public const int SC_PREVWINDOW = 0xF050;
		public const int SC_CLOSE = 0xF060;

        //常量定义
        public const Int32 HWND_TOP = 0;
        /// <summary>
        /// WindowProc2 passes flag 5, which is SWP_NOSIZE|SWP_NOZORDER (1|4), so only the position
        /// changes.
        /// </summary>
        public const Int32 SWP_NOSIZE = 0x0001;
        public const Int32 SWP_NOMOVE = 0x0002;
        public const Int32 SWP_NOZORDER = 0x0004;

        //variabble
        private static IntPtr oldWndProc = IntPtr.Zero;
		#endregion
		
        //结构定义
        [Serializable][StructLayout(LayoutKind.Sequential, Pack = 1)]  
        public partial struct RECT
        {
            /// <summary>
            /// Four packed 32-bit ints read back from native memory. WindowProc2 reads only left
            /// and top.
            /// </summary>
            public Int32   left;
            public Int32   top;
            public Int32   width;
            public Int32   height;
        }
        [Serializable][StructLayout(LayoutKind.Sequential, Pack = 1)]  
        public partial struct POINT
        {
            public Int32 x;
            public Int32 y;
        }

		#region --dllimport
        //windows api import
        public delegate Boolean WNDENUMPROC(IntPtr hwnd, UInt32 lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern Boolean EnumWindows(WNDENUMPROC lpEnumFunc, UInt32 lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern UInt32 GetWindowThreadProcessId(IntPtr hWnd, ref UInt32 lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern Boolean IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern Boolean FlashWindow(IntPtr hWnd, Int64 bInvert);

		[DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr SetCapture(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern Int64 ReleaseCapture();
        
        [DllImport("user32.dll")]
        public static extern Int64 SetWindowPos(IntPtr hWnd, int pos,
            int x, int y, int width, int height, int flag);

        [DllImport("user32.dll")]
        public static extern Int64 GetCursorPos(IntPtr point);

        [DllImport("user32.dll")]
        public static extern Int64 GetWindowRect(IntPtr hWnd, IntPtr point);

        [DllImport("user32.dll")]
        public static extern Int32 GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        public static extern Int64 SetWindowLong(IntPtr hWnd, int index, IntPtr dwNewLong);

        [DllImport("user32.dll")]
        public static extern IntPtr CallWindowProc(IntPtr oldWndProc, IntPtr hwnd, UInt32 msg, UIntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr DefWindowProc(IntPtr hwnd, UInt32 msg, UIntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern Boolean PostMessage(IntPtr hWnd, UInt32 iMsgType, Int32 wParam, Int32 lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern Boolean SetWindowTextW(IntPtr hWnd, String title);

        [DllImport("kernel32.dll")]
        public static extern void SetLastError(UInt32 dwErrCode);

        [DllImportAttribute("user32.dll", EntryPoint = "SendMessageA", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32")]
        public static extern int GetSystemMetrics(
            int nIndex
        );
		#endregion
		
		
		#region --INSTANCE
        //**
        //* modify window procedure 
        //**
        public delegate IntPtr WindowProc(IntPtr hwnd, UInt32 msg, UIntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Maps process id to the top-level window handle stored by EnumWindowsProc.
        /// </summary>
        private static Hashtable processWnd = new Hashtable();
        /// <summary>
        /// Guards HookWndProc so the procedure is replaced only once until UnHookWndProc clears it.
        /// </summary>
        private static Boolean IsWndHooked = false;
        private static WindowProc g_pWinProc = null;
        /// <summary>
        /// Holds the delegate whose function pointer is installed as the window procedure. Keeping
        /// it in a static field keeps it reachable for the garbage collector while the window still
        /// calls it.
        /// </summary>
        private static WindowProc g_pHookProc = null;

        private enum MOUSE_STATUS
        {
            NULL,
            CAPTION,
            MIN,
            CLOSE,
        }

        /// <summary>
        /// The cursor position (x,y) and window origin (ori_x,ori_y) are taken when a caption drag
        /// starts. mouse_down records which non-client press is in progress.
        /// </summary>
        private static Int32 x = 0;
        private static Int32 y = 0;
        private static Int32 ori_x = 0;
        private static Int32 ori_y = 0;
        private static MOUSE_STATUS mouse_down = MOUSE_STATUS.NULL;






        //**
        //* 设置窗口名
        //*调用SetWindowText来设置指定窗口的标题
        //*
        //**
        public static void SetWindowTitle(String title)
        {
            // If no window is found, the handle passed is IntPtr.Zero.
            SetWindowTextW(GetCurrentWindowHandle(), title);
        }




        //**
        //*hook方法
        //*通过EnumWindows获得当前进程相关的窗口handle
        //*
        //**
        //获得当前窗口handle
        public static IntPtr GetCurrentWindowHandle()
        {
            IntPtr hWnd = System.IntPtr.Zero;
            UInt32 pId = (UInt32)System.Diagnostics.Process.GetCurrentProcess().Id;
            // A cached handle is reused only while IsWindow still accepts it; otherwise the
            // windows are enumerated again.
            object obj = processWnd[pId];
            if (obj != null)
            {
                hWnd = (IntPtr)obj;
                if (hWnd != System.IntPtr.Zero && IsWindow(hWnd))
                {
                    return hWnd;
                }
                hWnd = System.IntPtr.Zero;
            }
            Boolean bRet = EnumWindows(new WNDENUMPROC(EnumWindowsProc), pId);
            // EnumWindows returns false both on failure and when the callback stops it. The
            // callback clears the last error before stopping, so false with error 0 means a handle
            // was stored. If nothing matched, enumeration completes and IntPtr.Zero is returned.
            if (bRet == false && Marshal.GetLastWin32Error() == 0)
            {
                obj = processWnd[pId];
                if (obj != null)
                {
                    hWnd = (IntPtr)obj;
                }
            }
            return hWnd;
        }

        //获得和进程ID相关的窗体句柄
        private static Boolean EnumWindowsProc(IntPtr hwnd, UInt32 lParam)
        {
            UInt32 pId = 0;

            // Windows that have a parent are skipped; returning true continues the enumeration.
            if (GetParent(hwnd) != System.IntPtr.Zero)
            {
                return true;
            }
            GetWindowThreadProcessId(hwnd, ref pId);
            if (pId == lParam)
            {
                // The first top-level window of this process in enumeration order is kept, and
                // returning false stops the enumeration.
                processWnd[pId] = hwnd;
                SetLastError(0);
                return false;
            }
            return true;
        }


        //**
        //窗口句柄的方式进行hook窗口消息，获得鼠标消息，拖动窗口
		// X按键 最小化，关闭
		// 使用当前窗口，使用原来的回调函数回调
        //**
        public static void HookWndProc(WindowProc proc)
        {
            // Runs only on the Windows player and only once. A second call while hooked is
            // ignored, so its proc is not installed.
            if (Application.platform == RuntimePlatform.WindowsPlayer && !IsWndHooked)
            {
                // The old procedure is saved before being replaced, so forwarded messages and
                // UnHookWndProc can use it.
                oldWndProc = (IntPtr)GetWindowLong(GetCurrentWindowHandle(), GWL_WNDPROC);

                g_pHookProc = new WindowProc(WindowProc2);
                SetWindowLong(GetCurrentWindowHandle(), GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(g_pHookProc));

                g_pWinProc = proc;
                IsWndHooked = true;
            }
        }

        /// <summary>
        /// Puts back the procedure saved by HookWndProc, after which HookWndProc can install the
        /// hook again.
        /// </summary>
        public static void UnHookWndProc()
        {
            if (IsWndHooked)
            {
                IsWndHooked = false;
                SetWindowLong(GetCurrentWindowHandle(), GWL_WNDPROC, oldWndProc);
            }
        }

        public static IntPtr WindowProc2(IntPtr hWnd, UInt32 msg, UIntPtr wParam, IntPtr lParam)
        {
            switch (msg)
            {
                // Message 0x500 goes to the caller's delegate first and then to the old procedure.
                // Both results are discarded and zero is returned.
                case 0x500:
                    g_pWinProc(hWnd, msg, wParam, lParam);
                    CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
                    break;
                case WM_NCLBUTTONDOWN:
                    // Presses on minimize or close only record state and are not forwarded, so
                    // default button handling does not run. The action happens on release.
                    if ((UInt32)wParam == HTMINBUTTON)
                    {
                        mouse_down = MOUSE_STATUS.MIN;
                    }
                    else if ((UInt32)wParam == HTCLOSE)
                    {
                        mouse_down = MOUSE_STATUS.CLOSE;
                    }
                    else if ((UInt32)wParam == HTCAPTION)
                    {
                        // The buffer is sized for RECT because it is reused for GetWindowRect
                        // after GetCursorPos, and RECT is the larger structure.
                        IntPtr ptPoint = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RECT)));
                        GetCursorPos(ptPoint);
                        POINT point = (POINT)Marshal.PtrToStructure(ptPoint, typeof(POINT));

                        x = point.x;
                        y = point.y;

                        GetWindowRect(hWnd, ptPoint);
                        RECT rect = (RECT)Marshal.PtrToStructure(ptPoint, typeof(RECT));
                        ori_x = rect.left;
                        ori_y = rect.top;
                        mouse_down = MOUSE_STATUS.CAPTION;

                        // Capturing the mouse makes later moves and the release arrive as client
                        // messages, which is why WM_MOUSEMOVE and WM_LBUTTONUP are handled too.
                        SetCapture(hWnd);
                        Marshal.FreeHGlobal(ptPoint);
                    }
                    else
                    {
                        return CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
                    }
                    break;
                case WM_NCMOUSEMOVE:
                    if (mouse_down == MOUSE_STATUS.CAPTION)
                    {
                        IntPtr ptPoint = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));
                        GetCursorPos(ptPoint);
                        POINT point = (POINT)Marshal.PtrToStructure(ptPoint, typeof(POINT));
                        Int32 n = point.x;
                        Int32 m = point.y;
                        // New origin = current cursor - grab cursor + original origin. Example:
                        // grab at (500,300) with the window at (400,280); a cursor at (520,310)
                        // moves it to (420,290). The 10x10 size is ignored because of SWP_NOSIZE.
                        SetWindowPos(hWnd, 0, n - x + ori_x, m - y + ori_y, 10, 10, 5);
                        Marshal.FreeHGlobal(ptPoint);
                    }
                    else
                    {
                        CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
                    }
                    break;
                case WM_MOUSEMOVE:
                    if (mouse_down == MOUSE_STATUS.CAPTION)
                    {
                        IntPtr ptPoint = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));
                        GetCursorPos(ptPoint);
                        POINT point = (POINT)Marshal.PtrToStructure(ptPoint, typeof(POINT));
                        Int32 n = point.x;
                        Int32 m = point.y;
                        // Same drag step for the client-area move that arrives while the mouse is
                        // captured.
                        SetWindowPos(hWnd, 0, n - x + ori_x, m - y + ori_y, 10, 10, 5);
                        Marshal.FreeHGlobal(ptPoint);
                    }
                    else
                    {
                        CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
                    }
                    break;

                // This message is never forwarded to the old procedure, even with no press
                // recorded.
                case WM_NCLBUTTONUP:
                    if (mouse_down != MOUSE_STATUS.NULL)
                    {
                        ReleaseCapture();
                        // Close or minimize fires only when the release is over the same button as
                        // the press. The command is posted, so it runs after this procedure
                        // returns.
                        if (mouse_down == MOUSE_STATUS.CLOSE && (UInt32)wParam == HTCLOSE)
                        {
                            PostMessage(hWnd, WM_SYSCOMMAND, SC_CLOSE, 0);
                        }
                        else if (mouse_down == MOUSE_STATUS.MIN && (UInt32)wParam == HTMINBUTTON)
                        {
                            PostMessage(hWnd, WM_SYSCOMMAND, SC_MINIMIZE, 0);
                        }
                        mouse_down = MOUSE_STATUS.NULL;
                    }
                    break;
                case WM_LBUTTONUP:
                    // Ends a caption drag, whose release comes through capture as a client
                    // message; other client releases are forwarded.
                    if (mouse_down != MOUSE_STATUS.NULL)
                    {
                        ReleaseCapture();
                        mouse_down = MOUSE_STATUS.NULL;
                    }
                    else
                    {
                        CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
                    }
                    break;
                // Non-client right-button presses and message 0x313 are swallowed: zero is
                // returned without forwarding.
                case WM_NCRBUTTONDOWN:
                    break;
                case 0x313:
                    break;
                default:
                    // Every other message goes to the saved procedure, and its result is returned.
                    return CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
            }
            return IntPtr.Zero;
        }

        //**
        //***使用CallWindowProc来调用当前的窗口处理过程
        //*
        //*
        //**
        public static IntPtr CallNextWndProc(IntPtr hwnd, UInt32 msg, UIntPtr wParam, IntPtr lParam)
        {
            // Relies on oldWndProc being stored by HookWndProc; before any hook it is IntPtr.Zero.
            return CallWindowProc(oldWndProc, hwnd, msg, wParam, lParam);
        }
		#endregion
    }
}
