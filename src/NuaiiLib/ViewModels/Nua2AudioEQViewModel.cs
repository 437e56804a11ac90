/*
 * Backs a ten-band equalizer screen. Each band property turns its integer gain into a float for a
 * NahimicEQModel, records it in the selected band set and saves the whole profile tree to
 * Settings.Default at once. The tree holds a default group at index 0 with one band set, plus
 * custom groups 1 to 6, each with a named list of band sets and a remembered selection (indexApp).
 * Group picks the group and SelectIndex picks a band set inside it, replaying its values through
 * the band setters; the save and delete commands grow or shrink that list and reselect its last
 * entry. The constructor restores state through InitProFile, and the shared Default and Apply
 * commands act only while navigation has marked this view active.
 */
using SYVITRA.Core;
using NuaiiLib.Models;
using NuaiiLib.Properties;
using NuaiiLib.Views;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;


namespace NuaiiLib.ViewModels
{
    public class Nua2AudioEQViewModel : BindableBase, INavigationAware
    {
       
        /// <summary>
        /// The model receives every band change as a float and is read once in the constructor to
        /// seed the band fields.
        /// </summary>
        NahimicEQModel nahimic = new NahimicEQModel();
        /// <summary>
        /// Read from Settings.Default by the field initializer, before the constructor body runs;
        /// if it is null, InitProFile builds a new tree. The Group setter reloads it from Settings
        /// each time it runs.
        /// </summary>
        NahimicEQProfile EQ_modeProfile = Settings.Default.EQ_mode;
        /// <summary>
        /// The group currently shown; the band, selection and save methods write into it and then
        /// store it back at EQ_modeProfile.Items[Group].
        /// </summary>
        EQGroupSetting _eqGroupProfile = new EQGroupSetting();
        /// <summary>
        /// The band set that every band setter writes into and that ApplyEQSetting stores back into
        /// the tree.
        /// </summary>
        EQAppSetting _eqProFile;
        private float _conversion;
        /// <summary>
        /// Moves a nonzero gain 0.2 away from zero as a float: 3 becomes 3.2, -2 becomes -2.2 and 0
        /// stays 0. The constructor's (int) casts truncate toward zero, so reading 3.2 back gives 3
        /// and -2.2 gives -2.
        /// </summary>
        private float Conversion
        {
            get { return _conversion; }

            set
            {
               if (value == 0)
               {
                    _conversion = 0;
                    return;
               }
               else if (value > 0)
                    _conversion = (float)(value + 0.2);
                else if (value < 0)
                    _conversion = (float)(value - 0.2);
            }
        }

        private int _eq31Hz;
        /// <summary>
        /// Reading a band also refreshes its display string. Positive gains get a leading plus, so
        /// 5 shows as "+5", while 0 and negative values use ToString as is, giving "0" and "-3".
        /// The other nine bands repeat this pattern.
        /// </summary>
        public int Eq31Hz
        {

            get
            {

                if (_eq31Hz > 0)
                    Eq31string = "+" + _eq31Hz.ToString();
                else
                    Eq31string = _eq31Hz.ToString();


                return _eq31Hz;
            }
            // The order is: backing field and change notification, then the float sent to the
            // model, then the integer recorded in _eqProFile, and last ApplyEQSetting. So every
            // single band change saves the settings.
            set
            {
                SetProperty(ref _eq31Hz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ31Hz = Conversion;
                _eqProFile._31Hz = _eq31Hz;
                ApplyEQSetting();
            }
        }

        private int _eq62Hz;
        public int Eq62Hz
        {
            get
            {

                if (_eq62Hz > 0)
                    Eq62string = "+" + _eq62Hz.ToString();
                else
                    Eq62string = _eq62Hz.ToString();


                return _eq62Hz;
            }
            set
            {
                SetProperty(ref _eq62Hz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ62Hz = Conversion;
                _eqProFile._62Hz = _eq62Hz;
                ApplyEQSetting();
            }
        }

        private int _eq125Hz;
        public  int Eq125Hz
        {
            get
            {

                if (_eq125Hz > 0)
                    Eq125string = "+" + _eq125Hz.ToString();
                else
                    Eq125string = _eq125Hz.ToString();


                return _eq125Hz;
            }
            set
            {
                // Unlike the other bands, the property name is passed explicitly, and the profile
                // is filled through the Eq125Hz getter, which also refreshes Eq125string.
                SetProperty(ref _eq125Hz, value, "Eq125Hz");
                //Conversion
                Conversion = value;
                nahimic.EQ125Hz = Conversion;
                _eqProFile._125Hz = Eq125Hz;
                ApplyEQSetting();
            }
        }

        private int _eq250Hz;
        public int Eq250Hz
        {
            get
            {

                if (_eq250Hz > 0)
                    Eq250string = "+" + _eq250Hz.ToString();
                else
                    Eq250string = _eq250Hz.ToString();


                return _eq250Hz;
            }
            set
            {
                SetProperty(ref _eq250Hz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ250Hz = Conversion;
                _eqProFile._250Hz = _eq250Hz;
                ApplyEQSetting();
            }
        }

        private int _eq500Hz;
        public int Eq500Hz
        {
            get
            {

                if (_eq500Hz > 0)
                    Eq500string = "+" + _eq500Hz.ToString();
                else
                    Eq500string = _eq500Hz.ToString();


                return _eq500Hz;
            }
            set
            {
                SetProperty(ref _eq500Hz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ500Hz = Conversion;
                _eqProFile._500Hz = _eq500Hz;
                ApplyEQSetting();
            }
        }

        private int _eq1KHz;
        public int Eq1KHz
        {
            get
            {

                if (_eq1KHz > 0)
                    Eq1Kstring = "+" + _eq1KHz.ToString();
                else
                    Eq1Kstring = _eq1KHz.ToString();


                return _eq1KHz;
            }
            set
            {
                SetProperty(ref _eq1KHz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ1kHz = Conversion;
                _eqProFile._1KHz = _eq1KHz;
                ApplyEQSetting();
            }
        }

        private int _eq2KHz;
        public int Eq2KHz
        {
            get
            {

                if (_eq2KHz > 0)
                    Eq2Kstring = "+" + _eq2KHz.ToString();
                else
                    Eq2Kstring = _eq2KHz.ToString();


                return _eq2KHz;
            }
            set
            {
                SetProperty(ref _eq2KHz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ2kHz = Conversion;
                _eqProFile._2KHz = _eq2KHz;
                ApplyEQSetting();
            }
        }

        private int _eq4KHz;
        public int Eq4KHz
        {
            get
            {

                if (_eq4KHz > 0)
                    Eq4Kstring = "+" + _eq4KHz.ToString();
                else
                    Eq4Kstring = _eq4KHz.ToString();


                return _eq4KHz;
            }
            set
            {
                SetProperty(ref _eq4KHz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ4kHz = Conversion;
                _eqProFile._4KHz = _eq4KHz;
                ApplyEQSetting();
            }
        }

        private int _eq8KHz;
        public int Eq8KHz
        {
            get
            {

                if (_eq8KHz > 0)
                    Eq8Kstring = "+" + _eq8KHz.ToString();
                else
                    Eq8Kstring = _eq8KHz.ToString();


                return _eq8KHz;
            }
            set
            {
                SetProperty(ref _eq8KHz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ8kHz = Conversion;
                _eqProFile._8KHz = _eq8KHz;
                ApplyEQSetting();
            }
        }

        private int _eq16KHz;
        public int Eq16KHz
        {
            get
            {

                if (_eq16KHz > 0)
                    Eq16Kstring = "+" + _eq16KHz.ToString();
                else
                    Eq16Kstring = _eq16KHz.ToString();


                return _eq16KHz;
            }
            set
            {
                SetProperty(ref _eq16KHz, value);
                //Conversion
                Conversion = value;
                nahimic.EQ16kHz = Conversion;
                _eqProFile._16KHz = _eq16KHz;
                ApplyEQSetting();
            }
        }

        /// <summary>
        /// Display strings for the ten bands start as "0" and change only when the matching band
        /// getter runs.
        /// </summary>
        private string _eq31string = "0";
        public string Eq31string
        {
            get { return _eq31string; }
            set { SetProperty(ref _eq31string, value); }
        }
        private string _eq62string = "0";
        public string Eq62string
        {
            get { return _eq62string; }
            set { SetProperty(ref _eq62string, value); }
        }
        private string _eq125string = "0";
        public string Eq125string
        {
            get { return _eq125string; }
            set { SetProperty(ref _eq125string, value); }
        }
        private string _eq250string = "0";
        public string Eq250string
        {
            get { return _eq250string; }
            set { SetProperty(ref _eq250string, value); }
        }
        private string _eq500string = "0";
        public string Eq500string
        {
            get { return _eq500string; }
            set { SetProperty(ref _eq500string, value); }
        }
        private string _eq1Kstring = "0";
        public string Eq1Kstring
        {
            get { return _eq1Kstring; }
            set { SetProperty(ref _eq1Kstring, value); }
        }
        private string _eq2Kstring = "0";
        public string Eq2Kstring
        {
            get { return _eq2Kstring; }
            set { SetProperty(ref _eq2Kstring, value); }
        }
        private string _eq4Kstring = "0";
        public string Eq4Kstring
        {
            get { return _eq4Kstring; }
            set { SetProperty(ref _eq4Kstring, value); }
        }
        private string _eq8Kstring = "0";
        public string Eq8Kstring
        {
            get { return _eq8Kstring; }
            set { SetProperty(ref _eq8Kstring, value); }
        }
        private string _eq16Kstring = "0";
        public string Eq16Kstring
        {
            get { return _eq16Kstring; }
            set { SetProperty(ref _eq16Kstring, value); }
        }

        private int _group;
        /// <summary>
        /// The SetProperty result is not checked, so the rest of the setter runs even when the
        /// value is unchanged. It always reloads the profile from Settings and saves EQGroup and
        /// EQIndex.
        /// </summary>
        public int Group {
            get {
                return _group;
                }
            set {
                SetProperty(ref _group, value);

                // _group is already updated at this point, so the SelectIndex setter called below
                // writes into the new group's slot. _eqGroupProfile must be switched before that
                // call for the same reason. An index outside EQ_modeProfile.Items throws from the
                // List indexer.
                EQ_modeProfile = Settings.Default.EQ_mode;
                _eqGroupProfile = EQ_modeProfile.Items[_group];
                int indexApp = _eqGroupProfile.indexApp;
                Settings.Default.EQGroup = _group;
                Settings.Default.EQIndex = _eqGroupProfile.indexApp;
                Settings.Default.Save();


                // The default group gets an empty name list; a custom group lists the appname of
                // each of its band sets, in order.
                List<string> profilename = new List<string>();
                if (_group > 0)
                {
                    for (int i = 0; i < _eqGroupProfile.Items.Count; i++)
                    {
                        profilename.Add(_eqGroupProfile.Items[i].appname);
                    }
                }

                IndexName = profilename;

                // Icons for a custom group: five or more entries hide add and keep delete, no
                // entries show only add, and one to four show both. The default group hides both.
                if(_group > 0)
                {
                    // This replays the group's remembered band set through the band setters; with
                    // indexApp -1 the bands keep their current values.
                    SelectIndex = indexApp;
                    if(_eqGroupProfile.Items.Count > 4)
                    {
                        IsAddProFileIcon = false;
                        IsDelProFileIcon = true;
                    }
                    else if (_eqGroupProfile.Items.Count == 0)
                    {
                        IsAddProFileIcon = true;
                        IsDelProFileIcon = false;
                    }
                    else
                    {
                        IsAddProFileIcon = true;
                        IsDelProFileIcon = true;
                    }
                    
                }
                else
                {
                    IsAddProFileIcon = false;
                    IsDelProFileIcon = false;
                }

                // All six flags are cleared first, so at most one is true afterward. Group 0, or
                // any value outside 1 to 6, leaves all of them false.
                IsCustBtn1 = false;
                IsCustBtn2 = false;
                IsCustBtn3 = false;
                IsCustBtn4 = false;
                IsCustBtn5 = false;
                IsCustBtn6 = false;
                switch (_group)
                {
                    case 0:
                        break;

                    case 1:
                        IsCustBtn1 = true;
                        break;

                    case 2:
                        IsCustBtn2 = true;
                        break;

                    case 3:
                        IsCustBtn3 = true;
                        break;

                    case 4:
                        IsCustBtn4 = true;
                        break;

                    case 5:
                        IsCustBtn5 = true;
                        break;
                    case 6:
                        IsCustBtn6 = true;
                        break;
                }
                
            }
        }


        private int _selectIndex = -1;
        /// <summary>
        /// The setter writes the selection into indexApp, stores the group back at Items[Group] and
        /// saves EQIndex before any band changes. Valid values are -1, meaning nothing selected, or
        /// an index inside _eqGroupProfile.Items.
        /// </summary>
        public int SelectIndex
        {
            get
            {
                return _selectIndex;
            }
            set
            {
                SetProperty(ref _selectIndex, value);
                _eqGroupProfile.indexApp = _selectIndex;
                EQ_modeProfile.Items[Group] = _eqGroupProfile;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.EQIndex = _selectIndex;
                Settings.Default.Save();


                if (_selectIndex != -1)
                {
                    // Each band assignment below goes through its setter, so the model, _eqProFile
                    // and the saved settings are updated once per band, ten saves in all. For
                    // example, selecting index 2 copies entry 2's _31Hz into Eq31Hz, and
                    // ApplyEQSetting writes it back into that same entry.
                    _eqProFile = _eqGroupProfile.Items[_selectIndex];
                    Eq31Hz = _eqProFile._31Hz;
                    Eq62Hz = _eqProFile._62Hz;
                    Eq125Hz = _eqProFile._125Hz;
                    Eq250Hz = _eqProFile._250Hz;
                    Eq500Hz = _eqProFile._500Hz;
                    Eq1KHz = _eqProFile._1KHz;
                    Eq2KHz = _eqProFile._2KHz;
                    Eq4KHz = _eqProFile._4KHz;
                    Eq8KHz = _eqProFile._8KHz;
                    Eq16KHz = _eqProFile._16KHz;
                }
                
            }
        }

        private string _groupname1 = "Customer1";
        /// <summary>
        /// Renaming a custom group writes the name into EQ_modeProfile.Items[1] and saves at once.
        /// Groupname2 to Groupname6 do the same with their own index. The constructor fills the
        /// backing fields directly, so loading the names does not trigger these saves.
        /// </summary>
        public string Groupname1
        {
            get
            {
                return _groupname1;
            }
            set
            {
                SetProperty(ref _groupname1, value);
                EQ_modeProfile.Items[1].groupname = value;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
        }

        private string _groupname2 = "Customer2";
        public string Groupname2
        {
            get
            {
                return _groupname2;
            }
            set
            {
                SetProperty(ref _groupname2, value);
                EQ_modeProfile.Items[2].groupname = value;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
        }

        private string _groupname3 = "Customer3";
        public string Groupname3
        {
            get
            {
                return _groupname3;
            }
            set
            {
                SetProperty(ref _groupname3, value);
                EQ_modeProfile.Items[3].groupname = value;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
        }

        private string _groupname4 = "Customer4";
        public string Groupname4
        {
            get
            {
                return _groupname4;
            }
            set
            {
                SetProperty(ref _groupname4, value);
                EQ_modeProfile.Items[4].groupname = value;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
        }

        private string _groupname5 = "Customer5";
        public string Groupname5
        {
            get
            {
                return _groupname5;
            }
            set
            {
                SetProperty(ref _groupname5, value);
                EQ_modeProfile.Items[5].groupname = value;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
        }

        private string _groupname6 = "Customer5";
        public string Groupname6
        {
            get
            {
                return _groupname6;
            }
            set
            {
                SetProperty(ref _groupname6, value);
                EQ_modeProfile.Items[6].groupname = value;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
        }

        private List<string> _indexName;
        /// <summary>
        /// A new list is assigned each time rather than edited in place. SetProperty compares List
        /// references, so only a new instance raises the change notification.
        /// </summary>
        public List<string> IndexName
        {
            get
            {
                return _indexName;
            }
            set
            {
                SetProperty(ref _indexName, value);
            }
        }

        private bool isaddProFileIcon = false;
        public bool IsAddProFileIcon
        {
            get {
                return isaddProFileIcon;
                }
            set
            {
                SetProperty(ref isaddProFileIcon, value);
            }
        }

        public DelegateCommand CmdSaveProFile { get; private set; }
        /// <summary>
        /// Adds the band set now in _eqProFile to the selected group under EditEQAppName, makes it
        /// the remembered selection and saves. It then refreshes the icons and names, selects the
        /// new last entry (which replays its bands and saves again) and empties EditEQAppName.
        /// </summary>
        private void OnSaveProFile()
        {
            EQAppSetting newpro = _eqProFile;
            newpro.appname = EditEQAppName;
            _eqGroupProfile.Items.Add(newpro);
            _eqGroupProfile.indexApp = _eqGroupProfile.Items.Count - 1;
            EQ_modeProfile.Items[Group] = _eqGroupProfile;
            Settings.Default.EQ_mode = EQ_modeProfile;
            Settings.Default.Save();

            // The list has at least one entry after the add, so delete is enabled. Add is hidden
            // at five or more entries and otherwise left as it was.
            if(_eqGroupProfile.Items.Count > 0)
            {
                IsDelProFileIcon = true;
            }
            else
            {
                IsDelProFileIcon = false;
            }
            if (_eqGroupProfile.Items.Count > 4)
            {
                IsAddProFileIcon = false;
            }


            List<string> profilename = new List<string>();
            for (int i = 0; i < _eqGroupProfile.Items.Count; i++)
            {
                profilename.Add(_eqGroupProfile.Items[i].appname);
            }
            IndexName = profilename;
            // For example, with two existing entries the new one lands at index 2, indexApp
            // becomes 2 and SelectIndex is set to 2.
            SelectIndex = _eqGroupProfile.Items.Count - 1;
            EditEQAppName = "";
        }

        public DelegateCommand CmdDelProFile { get; private set; }
        /// <summary>
        /// Removes _eqProFile from the group's list with List.Remove, which drops the first
        /// matching entry, or nothing if none matches. It then saves, rebuilds the names and icons
        /// and selects the last remaining entry.
        /// </summary>
        private void OnDelProFile()
        {
            _eqGroupProfile.Items.Remove(_eqProFile);
            EQ_modeProfile.Items[Group] = _eqGroupProfile;
            Settings.Default.EQ_mode =  EQ_modeProfile;
            Settings.Default.Save();

            List<string> profilename = new List<string>();
            for (int i = 0; i < _eqGroupProfile.Items.Count; i++)
            {
                profilename.Add(_eqGroupProfile.Items[i].appname);
            }
            IndexName = profilename;

            if (_eqGroupProfile.Items.Count > 4)
            {
                IsAddProFileIcon = false;
            }
            else
            {
                IsAddProFileIcon = true;
            }

            if (_eqGroupProfile.Items.Count > 0)
            {
                IsDelProFileIcon = true;
            }
            else
            {
                IsDelProFileIcon = false;
            }
            // Deleting from three entries leaves two and selects index 1. Deleting the only entry
            // sets SelectIndex to -1, which saves the selection but leaves the band values as they
            // were.
            SelectIndex = _eqGroupProfile.Items.Count - 1;
        }

        private bool _isDelProFileIcon;
        public bool IsDelProFileIcon
        {
            get { return _isDelProFileIcon; }
            set { SetProperty(ref _isDelProFileIcon, value); }
        }

        /// <summary>
        /// Stores _eqProFile back into the tree and saves everything. The default group always
        /// keeps its band set at slot 0. A custom group writes at SelectIndex only when something
        /// is selected; with -1 the settings are saved unchanged.
        /// </summary>
        private void ApplyEQSetting()
        {
            if(Group == 0)
            {
                _eqGroupProfile.Items[0] = _eqProFile;
                EQ_modeProfile.Items[0] = _eqGroupProfile;
            }
            else if (SelectIndex >= 0)
            {
                _eqGroupProfile.Items[SelectIndex] = _eqProFile;
                EQ_modeProfile.Items[Group] = _eqGroupProfile;
            }
            Settings.Default.EQ_mode = EQ_modeProfile;
            Settings.Default.Save();
        }

        private string _editEQAppName = "New Name";
        /// <summary>
        /// The setter raises no change notification, so setting it from code is not announced to
        /// bindings. Apply checks its length to decide whether to save a new band set.
        /// </summary>
        public string EditEQAppName
        {
            get { return _editEQAppName; }
            set
            {
                _editEQAppName = value;
            }
        }

        /// <summary>
        /// Six flags that EditName sets for the group whose name is being edited; nothing in this
        /// class sets them back to false.
        /// </summary>
        private bool _isGroup1Name;
        public bool IsGroup1Name
        {
            get
            {
                return _isGroup1Name;
            }
            set
            {
                SetProperty(ref _isGroup1Name, value);
            }
        }

        private bool _isGroup2Name;
        public bool IsGroup2Name
        {
            get
            {
                return _isGroup2Name;
            }
            set
            {
                SetProperty(ref _isGroup2Name, value);
            }
        }

        private bool _isGroup3Name;
        public bool IsGroup3Name
        {
            get
            {
                return _isGroup3Name;
            }
            set
            {
                SetProperty(ref _isGroup3Name, value);
            }
        }

        private bool _isGroup4Name;
        public bool IsGroup4Name
        {
            get
            {
                return _isGroup4Name;
            }
            set
            {
                SetProperty(ref _isGroup4Name, value);
            }
        }

        private bool _isGroup5Name;
        public bool IsGroup5Name
        {
            get
            {
                return _isGroup5Name;
            }
            set
            {
                SetProperty(ref _isGroup5Name, value);
            }
        }

        private bool _isGroup6Name;
        public bool IsGroup6Name
        {
            get
            {
                return _isGroup6Name;
            }
            set
            {
                SetProperty(ref _isGroup6Name, value);
            }
        }
        public DelegateCommand<string> EditNameCommand { get; private set; }
        /// <summary>
        /// Expects the group number as text, "1" to "6". Any other string, including null, matches
        /// no case and changes nothing.
        /// </summary>
        private void EditName(string group)
        {
            switch (group)
            {
                case "1":
                    IsGroup1Name = true;
                    break;
                case "2":
                    IsGroup2Name = true;
                    break;
                case "3":
                    IsGroup3Name = true;
                    break;
                case "4":
                    IsGroup4Name = true;
                    break;
                case "5":
                    IsGroup5Name = true;
                    break;
                case "6":
                    IsGroup6Name = true;
                    break;

            }
            
        }

        /// <summary>
        /// Six flags set only by the Group setter, which marks the button of the chosen custom
        /// group.
        /// </summary>
        private bool isCustBtn1 = false;
        public bool IsCustBtn1
        {
            get
            {
                return isCustBtn1;
            }
            set
            {
                SetProperty(ref isCustBtn1, value);
            }
        }

        private bool isCustBtn2 = false;
        public bool IsCustBtn2
        {
            get
            {
                return isCustBtn2;
            }
            set
            {
                SetProperty(ref isCustBtn2, value);
            }
        }

        private bool isCustBtn3 = false;
        public bool IsCustBtn3
        {
            get
            {
                return isCustBtn3;
            }
            set
            {
                SetProperty(ref isCustBtn3, value);
            }
        }

        private bool isCustBtn4 = false;
        public bool IsCustBtn4
        {
            get
            {
                return isCustBtn4;
            }
            set
            {
                SetProperty(ref isCustBtn4, value);
            }
        }

        private bool isCustBtn5 = false;
        public bool IsCustBtn5
        {
            get
            {
                return isCustBtn5;
            }
            set
            {
                SetProperty(ref isCustBtn5, value);
            }
        }

        private bool isCustBtn6 = false;
        public bool IsCustBtn6
        {
            get
            {
                return isCustBtn6;
            }
            set
            {
                SetProperty(ref isCustBtn6, value);
            }
        }
        private readonly IRegionManager _regionManager;
        IApplicationCommands _applicationCommands;
        /// <summary>
        /// Default and Apply are registered on the shared application commands, so invoking those
        /// also reaches this instance. Both methods return early unless IsNua2AudioEQ is true.
        /// </summary>
        public Nua2AudioEQViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            _regionManager = regionManager;
            _applicationCommands = applicationCommands;
            EditNameCommand = new DelegateCommand<string>(EditName);
            DefaultCommand = new DelegateCommand(Default);
            ApplyCommand = new DelegateCommand(Apply);
            _applicationCommands.DefaultCommand.RegisterCommand(DefaultCommand);
            _applicationCommands.ApplyCommand.RegisterCommand(ApplyCommand);

            NavigateCommand = new DelegateCommand<string>(Navigate);
            CmdSaveProFile = new DelegateCommand(OnSaveProFile);
            CmdDelProFile = new DelegateCommand(OnDelProFile);
            //Read Value form NAHIMIC
            _eq31Hz = (int)nahimic.EQ31Hz;
            // These lines fill the backing fields directly rather than through the setters, which
            // would write into _eqProFile and save. The (int) casts truncate toward zero.
            _eq62Hz = (int)nahimic.EQ62Hz;
            _eq125Hz = (int)nahimic.EQ125Hz;
            _eq250Hz = (int)nahimic.EQ250Hz;
            _eq500Hz = (int)nahimic.EQ500Hz;
            _eq1KHz = (int)nahimic.EQ1kHz;
            _eq2KHz = (int)nahimic.EQ2kHz;
            _eq4KHz = (int)nahimic.EQ4kHz;
            _eq8KHz = (int)nahimic.EQ8kHz;
            _eq16KHz = (int)nahimic.EQ16kHz;

            // InitProFile must come after the bands are read, because a first run copies them into
            // the new default band set. It must also come before the group names are read, because
            // it may create the groups.
            InitProFile();

            EditEQAppName = "";
            // The names go into backing fields and notifications are raised by hand, so restoring
            // them does not save the settings again.
            _groupname1 = EQ_modeProfile.Items[1].groupname;
            _groupname2 = EQ_modeProfile.Items[2].groupname;
            _groupname3 = EQ_modeProfile.Items[3].groupname;
            _groupname4 = EQ_modeProfile.Items[4].groupname;
            _groupname5 = EQ_modeProfile.Items[5].groupname;
            _groupname6 = EQ_modeProfile.Items[6].groupname;
            this.RaisePropertyChanged("Groupname1");
            this.RaisePropertyChanged("Groupname2");
            this.RaisePropertyChanged("Groupname3");
            this.RaisePropertyChanged("Groupname4");
            this.RaisePropertyChanged("Groupname5");
            this.RaisePropertyChanged("Groupname6");
        }

        /// <summary>
        /// With no saved tree, it builds seven groups. Slot 0 is the default group, holding one
        /// band set with the values just read; slots 1 to 6 are empty custom groups named Customer1
        /// to Customer6 with indexApp -1. It then saves group 0 with index 0.
        /// </summary>
        private void InitProFile()
        {
            if (EQ_modeProfile == null)
            {
                EQ_modeProfile = new NahimicEQProfile();
                EQ_modeProfile.Items = new List<EQGroupSetting>();
                EQ_modeProfile.Items.Add(_eqGroupProfile);
                _eqGroupProfile.Items = new List<EQAppSetting>();
                _eqProFile._31Hz = _eq31Hz;
                _eqProFile._62Hz = _eq62Hz;
                _eqProFile._125Hz = _eq125Hz;
                _eqProFile._250Hz = _eq250Hz;
                _eqProFile._500Hz = _eq500Hz;
                _eqProFile._1KHz = _eq1KHz;
                _eqProFile._2KHz = _eq2KHz;
                _eqProFile._4KHz = _eq4KHz;
                _eqProFile._8KHz = _eq8KHz;
                _eqProFile._16KHz = _eq16KHz;
                _eqGroupProfile.Items.Add(_eqProFile);
                EQGroupSetting Fgroup = null;
                for (int i = 1; i < 7; i++)
                {
                    Fgroup = new EQGroupSetting();
                    Fgroup.Group = (uint)i;
                    Fgroup.groupname = "Customer" + i.ToString();
                    Fgroup.indexApp = -1;
                    Fgroup.Items = new List<EQAppSetting>();
                    EQ_modeProfile.Items.Add(Fgroup);
                }

                Settings.Default.EQGroup = 0;
                Settings.Default.EQIndex = 0;
                Settings.Default.EQ_mode = EQ_modeProfile;
                Settings.Default.Save();
            }
            else
            {
                // With a saved default group, it restores that group and its first band set
                // directly and hides the delete icon.
                if (Settings.Default.EQGroup == 0)
                {
                    _eqGroupProfile = EQ_modeProfile.Items[0];
                    _eqProFile = _eqGroupProfile.Items[0];
                    IsDelProFileIcon = false;
                }
                else
                {
                    // Otherwise the Group setter restores the group and, through SelectIndex, its
                    // saved band set. Both setters rewrite EQIndex from the group's indexApp, so
                    // the value read next is that indexApp. A custom group with no selection (-1)
                    // falls back to group 0.
                    Group = Settings.Default.EQGroup;
                    isInitSelectIndex = Settings.Default.EQIndex;

                    if (isInitSelectIndex >= 0)
                    {
                        IsDelProFileIcon = true;
                    }

                    if (isInitSelectIndex == -1)
                    {  
                        this.Group = 0;
                    }
                }
            }

        }

        public DelegateCommand<string> NavigateCommand { get; private set; }
        /// <summary>
        /// The "AudioQuickEQ" path switches MainRegion to the Nua2QuickEQ view and saves EQQuick.
        /// Any other non-null text is parsed as a group number, and Convert.ToInt32 throws
        /// FormatException for non-numeric text. Null is ignored.
        /// </summary>
        void Navigate(string navigatePath)
        {

            if (navigatePath != null)
            {
                if (navigatePath == "AudioQuickEQ")
                {
                    _regionManager.RequestNavigate("MainRegion", "Nua2QuickEQ");
                    Settings.Default.EQQuick = true;
                    Settings.Default.Save();
                }
                else
                    Group = Convert.ToInt32(navigatePath);

            }
               
        }

        /// <summary>
        /// True only between OnNavigatedTo and OnNavigatedFrom. Default and Apply check it because
        /// they are registered on shared commands.
        /// </summary>
        private bool isNua2AudioEQ;
        public bool IsNua2AudioEQ
        {
            get { return isNua2AudioEQ; }
            set
            {
                SetProperty(ref isNua2AudioEQ, value);
            }
        }

        public DelegateCommand DefaultCommand { get; private set; }
        /// <summary>
        /// Resets to the default group with every band at 0, which Conversion passes through as
        /// exactly 0. The Group setter rewrites EQIndex from group 0's indexApp, and each band
        /// setter then saves the zeros into slot 0 of group 0 through ApplyEQSetting.
        /// </summary>
        void Default()
        {
            if (IsNua2AudioEQ)
            {
                IsDelProFileIcon = false;
                IsAddProFileIcon = false;
                Settings.Default.EQGroup = 0;
                Settings.Default.EQIndex = -1;
                Settings.Default.Save();
                Group = 0;
                Eq31Hz = 0;
                Eq62Hz = 0;
                Eq125Hz = 0;
                Eq250Hz = 0;
                Eq500Hz = 0;
                Eq1KHz = 0;
                Eq2KHz = 0;
                Eq4KHz = 0;
                Eq8KHz = 0;
                Eq16KHz = 0;
            }
        }

        public DelegateCommand ApplyCommand { get; private set; }
        /// <summary>
        /// Saves the current bands as a new entry only for a custom group, and only when a name has
        /// been typed into EditEQAppName.
        /// </summary>
        void Apply()
        {
            if (IsNua2AudioEQ)
            {
                if (Group != 0 && EditEQAppName.Length > 0)
                    OnSaveProFile();    
            }
            
        }

        /// <summary>
        /// Returning true makes Prism reuse this same instance for every navigation to the view, so
        /// its state carries over between visits.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Clearing the flag makes the shared Default and Apply commands ignore this view model
        /// while another view is shown.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            IsNua2AudioEQ = false;
        }

        /// <summary>
        /// IsNua2AudioEQ is set first because Default does nothing while it is false. A "Default"
        /// parameter must hold a bool, since the cast throws InvalidCastException for any other
        /// type; a null value skips the reset.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsNua2AudioEQ = true;
            var Check = navigationContext.Parameters["Default"];
            if (Check != null)
            {
                if ((Boolean)Check)
                {
                    this.Default();
                }
            }

            if(_isInitEQselect == false)
            {
                _isInitEQselect = true;
            }
        }

        bool _isInitEQselect = false;

        /// <summary>
        /// Static, so every instance of this view model shares the value. InitProFile stores the
        /// restored EQIndex here.
        /// </summary>
        private static int isInitSelectIndex = -1;
    }
}
