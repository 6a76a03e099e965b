using System;
using System.Runtime.InteropServices;

namespace PocketPodcasts
{
	class WinApi
	{
		// Signature for FindWindow.
		// Note CoreDLL's FindWindow only accepts LPCWSTR parameters,
		// so we have to declare them as char[].
		[DllImport("CoreDll", EntryPoint = "FindWindow")]
		public static extern IntPtr FindWindow(char[] className, char[] windowName);

		// Signature for PostMessage.
		[DllImport("CoreDll", EntryPoint = "PostMessage")]
		public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Both messages are posted, so this returns before the player handles them. FindWindow
		/// gives a zero handle when no window has exactly this title.
		/// </summary>
		public static void CloseMediaPlayer() {
			// Handle of the MediaPlayer window.
			IntPtr mediaPlayerWnd = FindWindow(null, ("Windows Media").ToCharArray());

			// Post the messages that close this window.
			const int WM_COMMAND = 0x0111;
			int command = 0x800C;
			PostMessage(mediaPlayerWnd, WM_COMMAND, command, 0);
			int WM_CLOSE = 0x0010;
			PostMessage(mediaPlayerWnd, WM_CLOSE, 0, 0);
		}
	}
}
