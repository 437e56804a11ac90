using System.Collections.Generic;
using System.Configuration;

namespace NuaiiLib.Models
{
    /// <summary>
    /// EQ profile of one application: its name and the gain of each of the ten bands.
    /// </summary>
    public struct EQAppSetting
    {
        /// <summary>
        /// This is a struct, so an item read from a List is a copy; edits must be written back by
        /// index.
        /// </summary>
        public string appname;
        public int _31Hz;
        public int _62Hz;
        public int _125Hz;
        public int _250Hz;
        public int _500Hz;
        public int _1KHz;
        public int _2KHz;
        public int _4KHz;
        public int _8KHz;
        public int _16KHz;
    }

    /// <summary>
    /// EQ group: group 0 holds the one default profile, groups 1 to 6 the user's named profiles.
    /// </summary>
    public class EQGroupSetting
    {
        public uint Group;
        public string groupname;
        public int indexApp;

        public List<EQAppSetting> Items { get; set; }
    }

    /// <summary>
    /// EQ Array
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class NahimicEQProfile
    {
        /// <summary>
        /// Serialized as XML in the settings, so these types need public members and a
        /// parameterless constructor.
        /// </summary>
        public List<EQGroupSetting> Items { get; set; }
    }
}
