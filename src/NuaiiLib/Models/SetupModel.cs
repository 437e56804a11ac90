// System
using System.Windows;

// JalnovexAPI
using NuaiiLib.Hardware.Thesycon;

namespace NuaiiLib.Models
{
    public class SetupModel
    {
        private static bool _isStartMinimized;

        /// <summary>
        /// Copies the saved setting into the static field that all instances share.
        /// </summary>
        public SetupModel()
        {
            _isStartMinimized = Properties.Settings.Default.General_StartMinimized;
        }

        public static bool IsStartMinimized
        {
            // Each read reloads from settings. Writes save at once and reach the field on the next
            // read.
            get { return _isStartMinimized = Properties.Settings.Default.General_StartMinimized; }
            set
            {
                Properties.Settings.Default.General_StartMinimized = value;
                Properties.Settings.Default.Save();
            }
        }
    }
}
