namespace C1.Win.Input
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// The window functions the drop-down calls. Off Windows (Mono's X11 driver) user32 has no
    /// SetParent or ShowWindow and its SendMessage delivers nothing, so there the WinForms
    /// control behind the handle does their work.
    /// </summary>
    internal static class Win32
    {
        private const int SW_HIDE = 0;

        private static readonly bool s_native = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr NativeSetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Gives a window a new parent; a zero parent makes it a top-level window.
        /// </summary>
        internal static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            if (s_native)
                return NativeSetParent(hWndChild, hWndNewParent);
            Control child = Control.FromHandle(hWndChild);
            Control parent = Control.FromHandle(hWndNewParent);
            IntPtr old = child.Parent == null ? IntPtr.Zero : child.Parent.Handle;
            child.Parent = null;
            Invoke(child, "SetTopLevel", parent == null);
            child.Parent = parent;
            return old;
        }

        /// <summary>
        /// Shows (any command but hide) or hides a window; showing does not activate it.
        /// </summary>
        internal static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            if (s_native)
                return NativeShowWindow(hWnd, nCmdShow);
            Control control = Control.FromHandle(hWnd);
            bool wasVisible = control.Visible;
            control.Visible = nCmdShow != SW_HIDE;
            return wasVisible;
        }

        /// <summary>
        /// Hands a message to a window's procedure and returns its result.
        /// </summary>
        internal static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            if (s_native)
                return NativeSendMessage(hWnd, msg, wParam, lParam);
            Message m = Message.Create(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam);
            object[] args = { m };
            Invoke(Control.FromHandle(hWnd), "WndProc", args);
            return ((Message)args[0]).Result;
        }

        private static void Invoke(Control control, string method, params object[] args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
        }
    }
}
