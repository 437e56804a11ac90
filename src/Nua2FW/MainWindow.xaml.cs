/*
 * Automatically updates the sound card firmware when the window's grid loads, then starts
 * NUAPro.exe and exits. clickFlash switches into the Firmware folder, runs the update tool on a
 * background task while a timer animates the progress bar, then restores the folder, reports any
 * error and hands off. IniReadValue reads INI values through the Win32 profile API.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace Nua2FW
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private string flashFile = "";
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll")]
        public static extern int WinExec(string programPath, int operType);

        [DllImport("shell32.dll")]
        public static extern int ShellExecute(IntPtr hwnd, StringBuilder lpszOp, StringBuilder lpszFile, StringBuilder lpszParams, StringBuilder lpszDir, int FsShowCmd);

        /// <summary>
        /// Drives the progress bar animation while the update runs; it is started in clickFlash and
        /// never stopped before shutdown.
        /// </summary>
        DispatcherTimer _timer = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();
            _timer.Interval = TimeSpan.FromMilliseconds(100);
            _timer.Tick += _timer_Tick;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            PBar.Value += 1;  // 更新数值

            // The bar climbs one step per 100 ms tick and wraps back to 0 at 99, so from 0 it
            // loops roughly every 9.9 seconds.
            if (PBar.Value == 99)
            {
                PBar.Value = 0;
            }
        }
        private async void clickFlash(object obj)
        {
            string _currPath = Directory.GetCurrentDirectory();
            string _subPath = _currPath + "\\Firmware";
            // Stays null on success; it is set either by the folder switch failing or by the
            // update tool failing to start.
            string _flashError = null;
            try
            {
                Directory.SetCurrentDirectory(_subPath);
            }
            catch (DirectoryNotFoundException error)
            {
                Console.WriteLine("The specified directory does not exist. {0}", error);
                _flashError = error.Message;
            }

            _timer.Start();

            await Task.Run(() =>
            {
                // If the Firmware folder was missing, the tool is skipped, but the folder restore,
                // error message and hand-off still run.
                if (_flashError != null)
                {
                    return;
                }

                ProcessStartInfo proc = new ProcessStartInfo();
                proc.CreateNoWindow = true;
                proc.UseShellExecute = false;
                proc.FileName = "JALNOVEX_NU_AUDIODfu.exe";
                proc.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Arguments = "";
                try
                {
                    // The tool is started by bare name after the current directory was switched to
                    // Firmware.
                    using (Process p = Process.Start(proc))
                    {
                        p.WaitForExit();//等待程序执行完退出进程  
                        Thread.Sleep(1500);
                    }
                }
                catch (Exception error)
                {
                    _flashError = error.Message;
                }
            });

            Thread.Sleep(1000);
            try
            {
                // The original directory is restored before NUAPro.exe is started by bare name.
                Directory.SetCurrentDirectory(_currPath);
            }
            catch (DirectoryNotFoundException error)
            {
                Console.WriteLine("The specified directory does not exist. {0}", error);
            }

            // A failure is only reported; NUAPro.exe is launched and the app shuts down either
            // way.
            if (_flashError != null)
            {
                MessageBox.Show("The NU audio card firmware was not updated. " + _flashError, "NU Audio 7.1");
            }

            // Show command 1 opens the program's window normally.
            ShellExecute(IntPtr.Zero, new StringBuilder("Open"), new StringBuilder("NUAPro.exe")
            , new StringBuilder(""), new StringBuilder(""), 1);

            Application.Current.Shutdown();
        }


        /// <summary>
        /// A path containing a backslash is used as given; otherwise, for example, "cfg.ini"
        /// becomes the current directory plus "\cfg.ini". Values are read into a 255-character
        /// buffer, and an empty result falls back to def_val.
        /// </summary>
        public static string IniReadValue(string Section, string Key, string def_val, string inipath)
        {
            StringBuilder sb = new StringBuilder(255);
            if (inipath.Contains("\\"))
            {
                GetPrivateProfileString(Section, Key, def_val, sb, 255, inipath);
            }
            else
                GetPrivateProfileString(Section, Key, def_val, sb, 255, System.Environment.CurrentDirectory + "\\" + inipath);

            if (sb.Length > 0)
                return sb.ToString();
            else
                return def_val;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // The update starts as soon as the grid loads, with no user action, and the async void
            // call is not awaited.
            clickFlash(sender);
        }
    }
}
