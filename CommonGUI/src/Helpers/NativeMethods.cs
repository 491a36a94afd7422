using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace Melretro.SQLdoctor.CommonGUI.Helpers
{
    /// <summary>
    /// The user32 calls of the desktop client: finding and restoring its window, and counting GUI objects.
    /// </summary>
    public static class NativeMethods
    {
        public delegate bool EnumWindowsProc(int hwnd, int lParam);

        public enum GuiResourceType
        {
            GR_GDIOBJECTS = 0,
            GR_USEROBJECTS = 1,
        }

        [DllImport("user32.dll")]
        public static extern int EnumWindows(EnumWindowsProc callback, int lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(int hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetGuiResources")]
        private static extern int GetGuiResources(IntPtr hProcess, int uiFlags);

        /// <summary>The number of GDI or USER objects that a process holds.</summary>
        public static int GetGuiResources(int processId, GuiResourceType type)
        {
            using (Process process = Process.GetProcessById(processId))
            {
                return GetGuiResources(process.Handle, (int)type);
            }
        }
    }
}
