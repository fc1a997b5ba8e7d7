/*
 * Prepares the process before the first window opens. It sets the WinForms rendering defaults and,
 * on Linux only, loads Magick.NET's native library early through dlopen so that the later load
 * reuses it. Initialize must run before any form or MagickImage is created, as the tests do in
 * their constructors.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ImageMagick;

namespace PhotoSurveyor
{
    internal static class AppStartup
    {
        /// <summary>
        /// dlopen flag values from glibc's dlfcn.h, OR-ed together to 10 in the call below.
        /// </summary>
        private const int RTLD_NOW = 2;
        private const int RTLD_DEEPBIND = 8;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        // =========================================================
        // 啟動準備：視覺樣式與文字繪製預設值，須在任何視窗建立前完成
        // =========================================================
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LoadMagickNative();
        }

        // =========================================================
        // Linux: Magick.NET 的 native library 自帶並匯出 GLib 與 Fontconfig
        // - 與 Mono Windows Forms 所用的 libgdiplus 同處一個行程時，兩份符號互相取代，行程中止
        // - 先以 RTLD_DEEPBIND 載入，讓它優先綁定自己的符號；Mono 之後載入同一檔案時沿用此份
        // =========================================================
        private static void LoadMagickNative()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return;
            }
            string folder = Path.GetDirectoryName(typeof(MagickImage).Assembly.Location);
            // For example X64 becomes x64, which gives libMagick.Native-Q8-x64.dll.so in the
            // folder of the Magick.NET assembly.
            string architecture = RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();
            // The returned handle is not stored, because the library stays loaded for the rest of
            // the process unless dlclose is called.
            dlopen(Path.Combine(folder, "libMagick.Native-Q8-" + architecture + ".dll.so"), RTLD_NOW | RTLD_DEEPBIND);
        }
    }
}
