/*
 * Splits this process's command line into argv-style strings with the Windows shell parser.
 * CmdLineToArgvW stores the count and strings in static fields, so every instance sees the last
 * result. An instance is still needed to call it.
 */
using System;
using System.Runtime.InteropServices;

namespace PokerUtil
{
	public class CommandLine
	{
		/// CommandLineToArgvW [DllImport("shell32.dll")]
		[DllImport("shell32.dll")]
		static extern IntPtr CommandLineToArgvW(IntPtr lpCmdLine, out int pNumArgs);
		
		/// GlobalFree [DllImport("kernel32.dll")]
		[DllImport("kernel32.dll")]
		static extern IntPtr GlobalFree(IntPtr hMem);

		/// GetCommandLineW [DllImport("kernel32.dll")]
		[DllImport("kernel32.dll")]
		static extern IntPtr GetCommandLineW();

		public static string[] m_strArrArgv;
		public static int m_iArgc;
		public void CmdLineToArgvW()
		{
			IntPtr hg = CommandLineToArgvW(GetCommandLineW(), out m_iArgc);
			try
			{
				m_strArrArgv = new string[m_iArgc];
				for (int i = 0; i < m_iArgc; i++)
				{
					// The returned block is an array of string pointers, and entry i is read at
					// byte offset i*IntPtr.Size. For example, i=2 on 64-bit reads at offset 16.
					m_strArrArgv[i] = Marshal.PtrToStringAuto(Marshal.ReadIntPtr(hg, i * IntPtr.Size));
				}
			}
			finally
			{
				// Runs even if copying throws. The strings are copied out before the block is
				// freed.
				GlobalFree(hg);
			}
		}
	}
}
