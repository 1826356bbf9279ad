/*
 * Backs a push-button settings panel. It fills the combo boxes with option lists and ties every
 * control to a named property through TwoWay bindings, which resolve against a PBPatternsVm
 * DataContext. It also enables or disables four group boxes according to which short-press and
 * long-press commands are selected. The byte properties mirror controls directly: a setter stores
 * the value, pushes it into its control and raises PropertyChanged, while several getters ignore
 * the stored field and re-read the control. The command properties hold combo-box positions, and
 * the ParamToIndex tables turn a parameter code into the position of that code in its list.
 * InitializeComponent must run before any property touches a control.
 */
using DALI_KNX_Gateway_DcaApp.ViewModel;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using DaliInfo = System.IO.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// PBPatterns.xaml 的互動邏輯
    /// </summary>
    public partial class PBPatterns : UserControl
    {
        /// <summary>
        /// Static, so a single value is shared by every PBPatterns instance.
        /// </summary>
        public static int pbNum;
        // Short Press Event, Long Press Event, Target Address, Power On, Scene Number
        private byte commnandByShort;
        /// <summary>
        /// Like the short-press field, this holds a combo-box position, not a parameter code;
        /// compare it with a code only through longPressParamToIndex.
        /// </summary>
        private byte commnandByLong;
        private byte targetAddress;
        private byte powerOn;
        private byte sceneNumber;
        private byte dimSpeed;
        private byte followUpActive;
        /// <summary>
        /// Minutes and seconds are kept as separate bytes, each read back from its own up-down
        /// control by the getters below.
        /// </summary>
        private byte followUpTimeMinute;
        private byte followUpTimeSecond;
        private byte dapcValue; // 0~254(brightness)、255(MASK)

        private byte transientTime;
        private byte ledBehavior;

        private byte lockable;


        /// <summary>
        /// Backing fields for the group-box enabled states. Every getter recomputes and overwrites
        /// its field, so a value written by a setter lasts only until the next read.
        /// </summary>
        private bool groupBox_PbFollowUpTimeState;
        private bool groupBox_PbFollowUpState;
        private bool groupBox_PbSceneNumberState;
        private bool groupBox_PbDapcValueState;
        private bool groupBox_PbDimSpeedState;
        #region GroupBoxState(Is Enabled?) Getters & Setters
        /// <summary>
        /// The follow-up time box is enabled exactly when the follow-up checkbox is ticked,
        /// whatever the stored field held.
        /// </summary>
        public bool GroupBox_PbFollowUpTimeState
        {
            get
            {
                // IsChecked is a nullable bool, so .Value throws when the checkbox is in its
                // indeterminate (null) state. FollowUpActive's "== true" test instead treats null
                // as unchecked.
                groupBox_PbFollowUpTimeState = checkBox_PbFollowUpActive.IsChecked.Value; // if check is yes - make this true
                return groupBox_PbFollowUpTimeState;
            }
            set
            {
                // Raises the notification, but the next get replaces this value with the checkbox
                // state.
                groupBox_PbFollowUpTimeState = value;
                FirePropertyChanged("GroupBox_PbFollowUpTimeState");
            }
        }

        public bool GroupBox_PbFollowUpState
        {
            get
            {
                // shortPressParamToIndex[2] is 3, so follow-up is enabled only when the
                // short-press combo is at position 3, the item whose code is 2.
                if (CommandByShort == shortPressParamToIndex[2])
                {
                    groupBox_PbFollowUpState = true;
                    return groupBox_PbFollowUpState;
                }
                else
                {
                    groupBox_PbFollowUpState = false;
                    return groupBox_PbFollowUpState;
                }
            }
            set
            {
                groupBox_PbFollowUpState = value;
                FirePropertyChanged("GroupBox_PbFollowUpState");
            }
        }

        public bool GroupBox_PbSceneNumberState
        {
            get
            {
                // Short codes 3, 4 and 14 sit at positions 4, 5 and 6; long codes 3, 4 and 13 sit
                // at positions 6, 7 and 8. A match on either combo enables the box, e.g. long
                // position 8 with short position 0.
                if (CommandByShort == shortPressParamToIndex[3] || CommandByShort == shortPressParamToIndex[4] || CommandByShort == shortPressParamToIndex[14]
                    || CommandByLong == longPressParamToIndex[3] || CommandByLong == longPressParamToIndex[4] || CommandByLong == longPressParamToIndex[13])
                {
                    groupBox_PbSceneNumberState = true;
                    return groupBox_PbSceneNumberState;
                }
                else
                {
                    groupBox_PbSceneNumberState = false;
                    return groupBox_PbSceneNumberState;
                }
            }
            set
            {
                groupBox_PbSceneNumberState = value;
                FirePropertyChanged("GroupBox_PbSceneNumberState");
            }
        }

        public bool GroupBox_PbDapcValueState
        {
            get
            {
                // Short codes 5, 10 and 11 map to positions 7, 8 and 9; long codes 5, 10 and 11
                // map to positions 9, 10 and 11.
                if (CommandByShort == shortPressParamToIndex[5] || CommandByShort == shortPressParamToIndex[10] || CommandByShort == shortPressParamToIndex[11]
                    || CommandByLong == longPressParamToIndex[5] || CommandByLong == longPressParamToIndex[10] || CommandByLong == longPressParamToIndex[11])
                {
                    groupBox_PbDapcValueState = true;
                    return groupBox_PbDapcValueState;
                }
                else
                {
                    groupBox_PbDapcValueState = false;
                    return groupBox_PbDapcValueState;
                }
            }
            set
            {
                groupBox_PbDapcValueState = value;
                FirePropertyChanged("GroupBox_PbDapcValueState");
            }
        }

        public bool GroupBox_PbDimSpeedState
        {
            get
            {
                // Depends on the long-press combo alone. Codes 0, 1, 2, 14, 15 and 16 map to
                // positions 3, 4, 5, 0, 1 and 2, so the box is enabled for long positions 0
                // through 5.
                if (CommandByLong == longPressParamToIndex[0] || CommandByLong == longPressParamToIndex[1] || CommandByLong == longPressParamToIndex[2]
                    || CommandByLong == longPressParamToIndex[14] || CommandByLong == longPressParamToIndex[15] || CommandByLong == longPressParamToIndex[16])
                {
                    groupBox_PbDimSpeedState = true;
                    return groupBox_PbDimSpeedState;
                }
                 else
                {
                    groupBox_PbDimSpeedState = false;
                    return groupBox_PbDimSpeedState;
                }
            }
            set
            {
                groupBox_PbDimSpeedState = value;
                FirePropertyChanged("GroupBox_PbDimSpeedState");
            }
        }
        #endregion

        #region Getters & Setters
        /// <summary>
        /// The setter stores the position, moves the combo to it, then refreshes all group states.
        /// Only the follow-up state goes through its property and raises a notification; the other
        /// three are written straight to their fields.
        /// </summary>
        public byte CommandByShort
        {
            get { return commnandByShort; }
            set
            {
                commnandByShort = value;
                // The byte widens to int, so positions 0 to 255 can be written; the value is not
                // checked against the item count.
                comboBox_PbShortPress.SelectedIndex = commnandByShort;
                GroupBox_PbFollowUpState = CommandByShort == shortPressParamToIndex[2];
                // These rule blocks repeat the getters' conditions and must be kept in step with
                // them; otherwise the fields and the getters disagree.
                if (CommandByShort == shortPressParamToIndex[3] || CommandByShort == shortPressParamToIndex[4] || CommandByShort == shortPressParamToIndex[14]
                     || CommandByLong == longPressParamToIndex[3] || CommandByLong == longPressParamToIndex[4] || CommandByLong == longPressParamToIndex[13])
                {
                    groupBox_PbSceneNumberState = true;
                }
                else
                    groupBox_PbSceneNumberState = false;

                if (CommandByShort == shortPressParamToIndex[5] || CommandByShort == shortPressParamToIndex[10] || CommandByShort == shortPressParamToIndex[11]
                    || CommandByLong == longPressParamToIndex[5] || CommandByLong == longPressParamToIndex[10] || CommandByLong == longPressParamToIndex[11])
                {
                    groupBox_PbDapcValueState = true;
                }
                else
                    groupBox_PbDapcValueState = false;

                if (CommandByLong == longPressParamToIndex[0] || CommandByLong == longPressParamToIndex[1] || CommandByLong == longPressParamToIndex[2]
                    || CommandByLong == longPressParamToIndex[14] || CommandByLong == longPressParamToIndex[15] || CommandByLong == longPressParamToIndex[16])
                {
                    groupBox_PbDimSpeedState = true;
                }
                else
                    groupBox_PbDimSpeedState = false;

                FirePropertyChanged("CommandByShort");
            }
        }
        /// <summary>
        /// Unlike the short-press setter, this leaves the follow-up state alone, because that rule
        /// reads only the short-press command.
        /// </summary>
        public byte CommandByLong
        {
            get { return commnandByLong; }
            set
            {
                commnandByLong = value;
                comboBox_PbLongPress.SelectedIndex = commnandByLong;

                // The scene, DAPC and dim-speed rules are re-evaluated here because each one also
                // reads the long-press command.
                if (CommandByShort == shortPressParamToIndex[3] || CommandByShort == shortPressParamToIndex[4] || CommandByShort == shortPressParamToIndex[14]
                     || CommandByLong == longPressParamToIndex[3] || CommandByLong == longPressParamToIndex[4] || CommandByLong == longPressParamToIndex[13])
                {
                    groupBox_PbSceneNumberState = true;
                }
                else
                    groupBox_PbSceneNumberState = false;

                if (CommandByShort == shortPressParamToIndex[5] || CommandByShort == shortPressParamToIndex[10] || CommandByShort == shortPressParamToIndex[11]
                    || CommandByLong == longPressParamToIndex[5] || CommandByLong == longPressParamToIndex[10] || CommandByLong == longPressParamToIndex[11])
                {
                    groupBox_PbDapcValueState = true;
                }
                else
                    groupBox_PbDapcValueState = false;

                if (CommandByLong == longPressParamToIndex[0] || CommandByLong == longPressParamToIndex[1] || CommandByLong == longPressParamToIndex[2]
                    || CommandByLong == longPressParamToIndex[14] || CommandByLong == longPressParamToIndex[15] || CommandByLong == longPressParamToIndex[16])
                {
                    groupBox_PbDimSpeedState = true;
                }
                else
                    groupBox_PbDimSpeedState = false;

                FirePropertyChanged("CommandByLong");
            }
        }
        /// <summary>
        /// The setters from here on share one pattern: store the byte, set the control's selection
        /// or value, then raise the change for this property name.
        /// </summary>
        public byte TargetAddress
        {
            get { return targetAddress; }
            set
            {
                targetAddress = value;
                comboBox_PbTargetAddress.SelectedIndex = targetAddress;
                FirePropertyChanged("TargetAddress");
            }
        }
        public byte PowerOn
        {
            get { return powerOn; }
            set
            {
                powerOn = value;
                comboBox_PbPowerOnBehavior.SelectedIndex = powerOn;
                FirePropertyChanged("PowerOn");
            }
        }

        public byte SceneNumber
        {
            get { return sceneNumber; }
            set
            {
                sceneNumber = value;
                comboBox_PbSceneNumber.SelectedIndex = sceneNumber;
                FirePropertyChanged("SceneNumber");
            }
        }
        public byte DimSpeed
        {
            get { return dimSpeed; }
            set
            {
                dimSpeed = value;
                comboBox_PbDimSpeed.SelectedIndex = dimSpeed;
                FirePropertyChanged("DimSpeed");
            }
        }
        /// <summary>
        /// A value of 1 ticks the checkbox, and any other value (0 or 2 alike) clears it. After
        /// that the getter reports 0 for the cleared box.
        /// </summary>
        public byte FollowUpActive
        {
            get
            {

                // Testing "== true" makes both false and null (indeterminate) read as 0.
                if (checkBox_PbFollowUpActive.IsChecked == true)
                {
                    followUpActive = 1;
                }
                else
                {
                    followUpActive = 0;
                }
                return followUpActive;
            }
            set
            {
                followUpActive = value;
                if (followUpActive == 1)
                    checkBox_PbFollowUpActive.IsChecked = true;
                else
                    checkBox_PbFollowUpActive.IsChecked = false;

                FirePropertyChanged("FollowUpActive");
            }
        }

        public byte FollowUpTimeMinute
        {
            get
            {
                // Casting the up-down's nullable int throws when it is empty. In an unchecked
                // context, values above 255 wrap, e.g. 300 becomes 44.
                followUpTimeMinute = (byte)numericUpDown_PbFollowUpMinute.Value;
                return followUpTimeMinute;
            }
            set
            {
                followUpTimeMinute = value;
                numericUpDown_PbFollowUpMinute.Value = followUpTimeMinute;
                FirePropertyChanged("FollowUpTimeMinute");
            }
        }

        public byte FollowUpTimeSecond
        {
            get
            {
                // Same cast rules as the minute getter: empty throws, and out-of-range values
                // wrap.
                followUpTimeSecond = (byte)numericUpDown_PbFollowUpSecond.Value;
                return followUpTimeSecond;
            }
            set
            {
                followUpTimeSecond = value;
                numericUpDown_PbFollowUpSecond.Value = followUpTimeSecond;
                FirePropertyChanged("FollowUpTimeSecond");
            }
        }

        public byte DapcValue
        {
            get
            {
                // Values above 255 cannot be held as a byte, so the up-down's range decides
                // whether wrapping can happen.
                dapcValue = (byte) numericUpDown_PbDapcValue.Value;
                return dapcValue;
            }
            set
            {
                dapcValue = value;
                numericUpDown_PbDapcValue.Value = dapcValue;
                FirePropertyChanged("DapcValue");
            }
        }

        public byte TransientTime 
        { 
            get 
            {
                // SelectedIndex is -1 when nothing is selected, which an unchecked cast turns into
                // 255.
                transientTime = (byte)comboBox_PbTransientTime.SelectedIndex;
                return transientTime;
            }
            set 
            {
                transientTime = value;
                comboBox_PbTransientTime.SelectedIndex = transientTime;
                FirePropertyChanged("TransientTime");
            } 
        }
        public byte LedBehavior
        { 
            get
            {
                // Same -1 to 255 conversion as TransientTime when the combo has no selection.
                ledBehavior = (byte)comboBox_PbLedBehavior.SelectedIndex;
                return ledBehavior;
            }
            set
            {
                ledBehavior = value;
                comboBox_PbLedBehavior.SelectedIndex = ledBehavior;
                FirePropertyChanged("LedBehavior");
            } 
        }


        /// <summary>
        /// Uses the FollowUpActive scheme: 1 ticks the box, any other value clears it, and reading
        /// yields 1 or 0.
        /// </summary>
        public byte Lockable
        {
            get
            {

                if (checkBox_Lockable.IsChecked == true)
                {
                    lockable = 1;
                }
                else
                {
                    lockable = 0;
                }
                return lockable;
            }
            set
            {
                lockable = value;
                if (lockable == 1)
                    checkBox_Lockable.IsChecked = true;
                else
                    checkBox_Lockable.IsChecked = false;

                FirePropertyChanged("Lockable");
            }
        }
        #endregion
        #region Interface Implementations

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached; the name passed must match the property name
        /// exactly for bindings to react.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region packet creations
        /// <summary>
        /// shortPressIndexToParam[i] is the code at list position i, and shortPressParamToIndex is
        /// its inverse over all 15 codes. For example, code 13 sits at position 1, and
        /// shortPressIndexToParam[shortPressParamToIndex[p]] == p for every p.
        /// </summary>
        private byte[] shortPressIndexToParam = { 0, 13, 1, 2, 3, 4, 14, 5, 10, 11, 6, 7, 12, 8, 9 };
        private int[] shortPressParamToIndex = { 0, 2, 3, 4, 5, 7, 10, 11, 13, 14, 8, 9, 12, 1, 6 };

        /// <summary>
        /// Long-press pair of 17 entries, also mutual inverses, e.g. code 14 at position 0 and code
        /// 0 at position 3. Instance field initializers run before the constructor body, so these
        /// tables are filled before any setter reads them.
        /// </summary>
        private byte[] longPressIndexToParam = { 14, 15, 16, 0, 1, 2, 3, 4, 13, 5, 10, 11, 6, 7, 12, 8, 9 };
        private int[] longPressParamToIndex = { 3, 4, 5, 6, 7, 9, 12, 13, 15, 16, 10, 11, 14, 8, 0, 1, 2 };

        #endregion

        /// <summary>
        /// Order matters: the controls are created first, then the data context and item lists are
        /// set, then initial selections are made, and last the bindings are attached.
        /// </summary>
        public PBPatterns()
        {
            // Creates the named controls; every property accessor above dereferences them, so none
            // may run before this call.
            InitializeComponent();

            // Bindings created below without an explicit Source resolve their paths against this
            // DataContext, not against the control's own properties.
            this.DataContext = new ViewModel.PBPatternsVm();

            // set item sources
            comboBox_PbPowerOnBehavior.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.PowerOnBehaviorString;

            // The stored command and option values are positions in these lists, so each list's
            // order fixes what a stored byte means.
            comboBox_PbSceneNumber.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.SceneNumberString;

            comboBox_PbTargetAddress.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.TargetAddressString;

            comboBox_PbLongPress.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.LongPressString;

            // The short-press list order must match the 15 positions in the short-press tables,
            // and the long-press list order must match the 17 positions in the long-press tables.
            comboBox_PbShortPress.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.ShortPressString;

            comboBox_PbDimSpeed.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.DimSpeedString;

            comboBox_PbTransientTime.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.TransientTimeString;

            comboBox_PbLedBehavior.ItemsSource = DaliInfo.DEV_PB_PARTIAL_INFO.PbLedBehavior;

            // set to initial value
            comboBox_PbPowerOnBehavior.SelectedIndex = 0;
            // These index-0 selections are made before the bindings exist. Once a TwoWay binding
            // is attached, it sets the control from its source wherever the path resolves.
            comboBox_PbSceneNumber.SelectedIndex = 0;
            comboBox_PbTargetAddress.SelectedIndex = 0;
            comboBox_PbLongPress.SelectedIndex = 0;
            comboBox_PbShortPress.SelectedIndex = 0;
            comboBox_PbDimSpeed.SelectedIndex = 0;
            comboBox_PbTransientTime.SelectedIndex = 0;
            // With the selections made, the bindings below tie each control's SelectedIndex,
            // IsChecked or Value to its property, and tie each group box's IsEnabled to its state
            // property.
            comboBox_PbLedBehavior.SelectedIndex = 0;

            // set to binding
            comboBox_PbShortPress.SetBinding(Selector.SelectedIndexProperty,
                new Binding("CommandByShort") { Mode = BindingMode.TwoWay });
            // long press
            comboBox_PbLongPress.SetBinding(Selector.SelectedIndexProperty,
                new Binding("CommandByLong") { Mode = BindingMode.TwoWay });
            // target address
            comboBox_PbTargetAddress.SetBinding(Selector.SelectedIndexProperty,
                new Binding("TargetAddress") { Mode = BindingMode.TwoWay });
            // power on behavior
            comboBox_PbPowerOnBehavior.SetBinding(Selector.SelectedIndexProperty,
                new Binding("PowerOn") { Mode = BindingMode.TwoWay });
            // scene number
            comboBox_PbSceneNumber.SetBinding(Selector.SelectedIndexProperty,
                new Binding("SceneNumber") { Mode = BindingMode.TwoWay });
            // dim speed
            comboBox_PbDimSpeed.SetBinding(Selector.SelectedIndexProperty,
                new Binding("DimSpeed") { Mode = BindingMode.TwoWay });
            // follow-up active
            checkBox_PbFollowUpActive.SetBinding(CheckBox.IsCheckedProperty,
                new Binding("FollowUpActive") { Mode = BindingMode.TwoWay });
            // follow-up time
            numericUpDown_PbFollowUpMinute.SetBinding(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty,
                new Binding("FollowUpTimeMinute") { Mode = BindingMode.TwoWay });
            // follow-up time
            numericUpDown_PbFollowUpSecond.SetBinding(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty,
                new Binding("FollowUpTimeSecond") { Mode = BindingMode.TwoWay });
            // dimming value
            numericUpDown_PbDapcValue.SetBinding(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty,
               new Binding("DapcValue") { Mode = BindingMode.TwoWay });
            // transient time
            comboBox_PbTransientTime.SetBinding(Selector.SelectedIndexProperty,
               new Binding("TransientTime") { Mode = BindingMode.TwoWay });
            // led behavior
            comboBox_PbLedBehavior.SetBinding(Selector.SelectedIndexProperty,
               new Binding("LedBehavior") { Mode = BindingMode.TwoWay });
            // lockable
            checkBox_Lockable.SetBinding(CheckBox.IsCheckedProperty,
                new Binding("Lockable") { Mode = BindingMode.TwoWay });


            //======== group box ======//
            // follow up
            groupBox_PbFollowUp.SetBinding(GroupBox.IsEnabledProperty,
               new Binding("GroupBox_PbFollowUpState") { Mode = BindingMode.TwoWay });
            // scene number
            groupBox_PbSceneNumber.SetBinding(GroupBox.IsEnabledProperty,
               new Binding("GroupBox_PbSceneNumberState") { Mode = BindingMode.TwoWay });
            // dapc value
            groupBox_PbDapcValue.SetBinding(GroupBox.IsEnabledProperty,
               new Binding("GroupBox_PbDapcValueState") { Mode = BindingMode.TwoWay });
            // dim speed
            groupBox_PbDimSpeed.SetBinding(GroupBox.IsEnabledProperty,
               new Binding("GroupBox_PbDimSpeedState") { Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Swaps the option list and selects the first item. With the TwoWay binding in place, that
        /// index 0 is carried back to the bound source property.
        /// </summary>
        public void PowerOnBehaviorAddItems(string[] str)
        {
            comboBox_PbPowerOnBehavior.ItemsSource =  str;
            comboBox_PbPowerOnBehavior.SelectedIndex = 0;
        }
        public void SceneNumberAddItems(string[] str)
        {
            comboBox_PbSceneNumber.ItemsSource = str;
            comboBox_PbSceneNumber.SelectedIndex = 0;
        }
        /// <summary>
        /// A new target-address list resets the selection to position 0, whatever position was
        /// stored before.
        /// </summary>
        public void TargetAddressAddItems(string[] str)
        {
            comboBox_PbTargetAddress.ItemsSource = str;
            comboBox_PbTargetAddress.SelectedIndex = 0;
        }
        /// <summary>
        /// A replacement long-press list must keep the order the long-press tables assume;
        /// otherwise the enabled rules test the wrong items.
        /// </summary>
        public void LongPressAddItems(string[] str)
        {
            comboBox_PbLongPress.ItemsSource = str;
            comboBox_PbLongPress.SelectedIndex = 0;
        }
        /// <summary>
        /// The same ordering requirement applies to the short-press list and its 15-entry tables.
        /// </summary>
        public void ShortPressAddItems(string[] str)
        {
            comboBox_PbShortPress.ItemsSource = str;
            comboBox_PbShortPress.SelectedIndex = 0;
        }
        /*=== event handler ====*/
        private void comboBox_PbShortPress_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// These handlers have empty bodies, so raising them changes nothing. The panel reacts to
        /// its controls through the constructor's bindings.
        /// </summary>
        private void comboBox_long_press_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboBox_target_address_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboBox_scene_number_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void numericUpDown_PBDapcValue_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The follow-up checkbox's effect on the time box comes from GroupBox_PbFollowUpTimeState
        /// reading the checkbox, not from this handler.
        /// </summary>
        private void checkBox_follow_up_active_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void numericUpDown_follow_up_time_ValueChanged(object sender, EventArgs e)
        {
        }
        private void comboBox_power_on_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void checkBox_PBActive_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void checkBox_PBLED_CheckChanged(object sender, EventArgs e)
        {
        }
        private void checkBox_PowerLED_CheckChanged(object sender, EventArgs e)
        {
        }
        private void comboBox_PbDimSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lockable changes reach the bound source through the checkbox binding; this handler adds
        /// nothing to that.
        /// </summary>
        private void checkBox_Lockable_CheckedChanged(object sender, EventArgs e)
        {
        }


    }
}
