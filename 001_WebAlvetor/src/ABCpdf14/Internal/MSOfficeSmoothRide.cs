using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Helpers
	{
		/// <summary>
		/// Watches an Office application's process for popup dialogs while it is driven over automation, and
		/// closes them so the automation call is not blocked (unless the popups are only to be left alone, as in
		/// diagnostic mode). With IgnoreOwnedPopup, dialogs owned by the main window are not touched.
		/// </summary>
		internal sealed class SmoothRide : IDisposable
		{
			private const int Period = 250;
			private const int DisposeDelay = 2000;
			private const uint WM_CLOSE = 0x0010;
			private const uint GW_OWNER = 4;
			private readonly MSOfficeAppType _app;
			private readonly IntPtr _mainWindow;
			private readonly int _pid;
			private readonly bool _dismissPopups;
			private Timer _timer;

			public bool IgnoreOwnedPopup;

			/// <summary>
			/// The captions of the popups closed so far.
			/// </summary>
			public readonly System.Collections.Concurrent.ConcurrentBag<string> PopupsSeen = new System.Collections.Concurrent.ConcurrentBag<string>();

			public SmoothRide(MSOfficeAppType app, IntPtr mainWindow, int pid, bool dismissPopups)
			{
				_app = app;
				_mainWindow = mainWindow;
				_pid = pid;
				_dismissPopups = dismissPopups;
			}

			public void Init()
			{
				if (_dismissPopups && OperatingSystem.IsWindows() && _timer == null)
					_timer = new Timer(_ => ClosePopups(), null, Period, Period);
			}

			public void Dispose()
			{
				Interlocked.Exchange(ref _timer, null)?.Dispose();
			}

			/// <summary>
			/// Keeps watching a little longer, for a call that may still be finishing, then stops.
			/// </summary>
			public void DisposeWithDelay()
			{
				Timer timer = _timer;
				if (timer != null)
					new Timer(self => { Dispose(); ((Timer)self).Dispose(); }).Change(DisposeDelay, Timeout.Infinite);
			}

			private void ClosePopups()
			{
				EnumWindows((hWnd, lParam) =>
				{
					GetWindowThreadProcessId(hWnd, out uint pid);
					if (pid == (uint)_pid && hWnd != _mainWindow && IsWindowVisible(hWnd) && IsDialog(hWnd)
						&& !(IgnoreOwnedPopup && GetWindow(hWnd, GW_OWNER) == _mainWindow))
					{
						StringBuilder caption = new StringBuilder(256);
						GetWindowText(hWnd, caption, caption.Capacity);
						PopupsSeen.Add(caption.ToString());
						PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
					}
					return true;
				}, IntPtr.Zero);
			}

			private static bool IsDialog(IntPtr hWnd)
			{
				StringBuilder className = new StringBuilder(64);
				GetClassName(hWnd, className, className.Capacity);
				return className.ToString() == "#32770";
			}

			private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

			[DllImport("user32.dll")]
			private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

			[DllImport("user32.dll")]
			private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

			[DllImport("user32.dll")]
			private static extern bool IsWindowVisible(IntPtr hWnd);

			[DllImport("user32.dll", CharSet = CharSet.Unicode)]
			private static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

			[DllImport("user32.dll", CharSet = CharSet.Unicode)]
			private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

			[DllImport("user32.dll")]
			private static extern IntPtr GetWindow(IntPtr hWnd, uint command);

			[DllImport("user32.dll")]
			private static extern bool PostMessage(IntPtr hWnd, uint message, IntPtr wParam, IntPtr lParam);
		}
	}
}
