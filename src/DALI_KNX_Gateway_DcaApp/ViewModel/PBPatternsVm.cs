/*
 * Binds the settings of one push-button entry of the selected device to the view, storing each
 * edit straight into the shared static device backup table. Each setter writes its value into
 * PB[pbNum] of the device at ContentVm.SelectedDeviceAddr and raises PropertyChanged only when the
 * value actually changes. The two command properties hold list positions, which lookup tables
 * translate to and from the stored parameter codes. Those commands also drive four group-box
 * enable flags. UpdateDeviceInfo loads a stored entry back through the same setters, so pbNum must
 * be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DaliInfo = System.IO.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	class PBPatternsVm : ViewModelBase, INotifyPropertyChanged
	{
		/**************************** View Data Bindings and GUI-related Commands ************************************/
		/**************************** View Switch variables ****************************/
		static int TotalPBNum = 0;
		/// <summary>
		/// Static, so every instance reads and writes the same push-button slot. Changing it
		/// redirects all later reads and writes to another PB entry.
		/// </summary>
		public static int pbNum = 0;
		bool _updating = false;
		int _curDevIdx = 0;
		private int _tabItemSelectedIndex;
		private ICommand _selectTabItemChangedCommand;

		public event PropertyChangedEventHandler PropertyChanged;

		private bool _powerLedActive;
		/** dali PB parameters block **/
		public bool PowerLedActive
		{
			get { return _powerLedActive; }

			set
			{
				if (_powerLedActive != value)
				{
					_powerLedActive = value;

					// Booleans are stored as byte 1 or 0 in the backup structure.
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PowerLedActive = (byte)(value ? 1 : 0);
					PropertyChanged(this, new PropertyChangedEventArgs("PowerLedActive"));
				}

			}
		}

		private byte _targetAddress;
		public byte TargetAddress
		{
			get { return _targetAddress; }

			set
			{
				if (_targetAddress != value )
				{
					_targetAddress = value;
					// Byte settings like this one are stored as given, with no range check. Bounds
					// are applied only when UpdateDeviceInfo loads stored values.
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].TargetAddress = value;
					PropertyChanged(this, new PropertyChangedEventArgs("TargetAddress"));
				}
			}
		}

		/// <summary>
		/// Maps a short-press list position to the stored parameter code, and
		/// shortPressParamToIndex is its exact inverse. For example, position 3 stores code 2, and
		/// code 2 maps back to position 3.
		/// </summary>
		byte[] shortPressIndexToParam = { 0, 13, 1, 2, 3, 4, 14, 5, 10, 11, 6, 7, 12, 8, 9 };

		int[] shortPressParamToIndex = { 0, 2, 3, 4, 5, 7, 10, 11, 13, 14, 8, 9, 12, 1, 6 };

		private byte _commnandByLong;
		private byte _commnandByShort;

		public byte CommandByShort
		{
			get { return _commnandByShort; }

			set
			{
				if (_commnandByShort != value)
				{
					// The value is a position, not a code, and must be below 15 because it indexes
					// this 15-entry table. For example, position 1 is stored as code 13.
					_commnandByShort = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].CommandByShort = shortPressIndexToParam[value];
					
					// The flags are tested against positions derived from codes, so CommandByShort
					// == shortPressParamToIndex[2] means stored code 2, which is position 3.
					// Assigning a flag raises its change event only when it flips.
					if (CommandByShort == shortPressParamToIndex[2])
					{
						GroupBox_PbFollowUpState = true;
					}
					else
						GroupBox_PbFollowUpState = false;

					// The scene and DapcValue flags depend on both commands, so they are
					// recomputed here with the current long command. The dim-speed flag uses only
					// the long command.
					if (CommandByShort == shortPressParamToIndex[3] 
						|| CommandByShort == shortPressParamToIndex[4] 
						|| CommandByShort == shortPressParamToIndex[14] 
						|| CommandByLong == longPressParamToIndex[3]
						|| CommandByLong == longPressParamToIndex[4]
						|| CommandByLong == longPressParamToIndex[13])
					{
						GroupBox_PbSceneNumberState = true;
					}
					else
						GroupBox_PbSceneNumberState = false;

					if (CommandByShort == shortPressParamToIndex[5]
						|| CommandByShort == shortPressParamToIndex[10]
						|| CommandByShort == shortPressParamToIndex[11]
						|| CommandByLong == longPressParamToIndex[5]
						|| CommandByLong == longPressParamToIndex[10]
						|| CommandByLong == longPressParamToIndex[11])
					{
						GroupBox_PbDapcValueState = true;
					}
					else
						GroupBox_PbDapcValueState = false;

					if (CommandByLong == longPressParamToIndex[0]
						|| CommandByLong == longPressParamToIndex[1]
						|| CommandByLong == longPressParamToIndex[2]
						|| CommandByLong == longPressParamToIndex[14]
						|| CommandByLong == longPressParamToIndex[15]
						|| CommandByLong == longPressParamToIndex[16])
					{
						GroupBox_PbDimSpeedState = true;
					}
					else
						GroupBox_PbDimSpeedState = false;



					PropertyChanged(this, new PropertyChangedEventArgs("CommandByShort"));
				}
			}
		}

		/// <summary>
		/// Long-press counterpart with 17 entries, inverted by longPressParamToIndex. For example,
		/// position 0 stores code 14, and code 14 maps back to position 0.
		/// </summary>
		byte[] longPressIndexToParam = { 14, 15, 16, 0, 1, 2, 3, 4, 13, 5, 10, 11, 6, 7, 12, 8, 9 };

		int[] longPressParamToIndex = { 3, 4, 5, 6, 7, 9, 12, 13, 15, 16, 10, 11, 14, 8, 0, 1, 2 };


		public byte CommandByLong
		{
			get { return _commnandByLong; }

			set
			{
				if (_commnandByLong != value)
				{
					_commnandByLong = value;
					// Positions 0 to 16 are valid here. The follow-up flag is not recomputed
					// because it depends only on the short command.
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].CommandByLong = longPressIndexToParam[value];

					if (CommandByShort == shortPressParamToIndex[3] 
						|| CommandByShort == shortPressParamToIndex[4] 
						|| CommandByShort == shortPressParamToIndex[14] 
						|| CommandByLong == longPressParamToIndex[3] 
						|| CommandByLong == longPressParamToIndex[4] 
						|| CommandByLong == longPressParamToIndex[13])
					{
						GroupBox_PbSceneNumberState = true;
					}
					else
						GroupBox_PbSceneNumberState = false;

					if (CommandByShort == shortPressParamToIndex[5]
						|| CommandByShort == shortPressParamToIndex[10]
						|| CommandByShort == shortPressParamToIndex[11]
						|| CommandByLong == longPressParamToIndex[5]
						|| CommandByLong == longPressParamToIndex[10]
						|| CommandByLong == longPressParamToIndex[11])
					{
						GroupBox_PbDapcValueState = true;
					}
					else
						GroupBox_PbDapcValueState = false;

					if (CommandByLong == longPressParamToIndex[0]
						|| CommandByLong == longPressParamToIndex[1]
						|| CommandByLong == longPressParamToIndex[2]
						|| CommandByLong == longPressParamToIndex[14]
						|| CommandByLong == longPressParamToIndex[15]
						|| CommandByLong == longPressParamToIndex[16])
					{
						GroupBox_PbDimSpeedState = true;
					}
					else
						GroupBox_PbDimSpeedState = false;

					PropertyChanged(this, new PropertyChangedEventArgs("CommandByLong"));
				}
			}
		}

		private byte _powerOn;
		public byte PowerOn
		{
			get { return _powerOn; }

			set
			{
				if (_powerOn != value)
				{
					_powerOn = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].PowerOn = value;
					PropertyChanged(this, new PropertyChangedEventArgs("PowerOn"));
				}
			}
		}

		private byte _dapcValue;
		public byte DapcValue
		{
			get { return _dapcValue; }

			set
			{
				if (_dapcValue != value)
				{
					_dapcValue = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].DapcValue = value;
					PropertyChanged(this, new PropertyChangedEventArgs("DapcValue"));
				}
			}
		}

		private byte _transientTime;
		public byte TransientTime
		{
			get { return _transientTime; }

			set
			{
				if (_transientTime != value)
				{
					_transientTime = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].TransientTime = value;
					PropertyChanged(this, new PropertyChangedEventArgs("TransientTime"));
				}
			}
		}

		private byte _ledBehavior;
		public byte LedBehavior
		{
			get { return _ledBehavior; }

			set
			{
				if (_ledBehavior != value)
				{
					_ledBehavior = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].LedBehavior= value;
					PropertyChanged(this, new PropertyChangedEventArgs("LedBehavior"));
				}
			}
		}

		private bool _followUpActive;
		public bool FollowUpActive
		{
			get { return _followUpActive; }

			set
			{
				if (_followUpActive != value)
				{
					_followUpActive = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpActive = (byte)(value ? 1 : 0);
					PropertyChanged(this, new PropertyChangedEventArgs("FollowUpActive"));
				}
			}
		}


		private byte _followUpTimeMinute;
		public byte FollowUpTimeMinute
		{
			get { return _followUpTimeMinute; }

			set
			{
				if (_followUpTimeMinute != value)
				{
					_followUpTimeMinute = value;

					// Minute 0 with second 0 is not kept, because the seconds are raised to 1
					// first. For example, setting minute 0 while second is 0 stores 0 min 1 s.
					if ((FollowUpTimeMinute == 0) && FollowUpTimeSecond < 1)
					{
						FollowUpTimeSecond = 1;
					}

					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeMinute = value;
					// Seconds are written as well, so the stored pair stays in step after the
					// forced adjustment above.
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeSecond = FollowUpTimeSecond;
					PropertyChanged(this, new PropertyChangedEventArgs("FollowUpTimeMinute"));
				}
			}
		}

		private byte _followUpTimeSecond;
		public byte FollowUpTimeSecond
		{
			get { return _followUpTimeSecond; }

			set
			{
				if (_followUpTimeSecond != value)
				{
					_followUpTimeSecond = value;

					// The nested assignment re-enters this setter with 1. It stores both fields
					// and raises the change event, and this outer call then stores the raised
					// seconds again.
					if ((FollowUpTimeMinute == 0) && FollowUpTimeSecond < 1)
					{
						FollowUpTimeSecond = 1;
					}

					// The minute is taken from the property, so the nested call and the outer call
					// both write the current pair.
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeMinute = FollowUpTimeMinute;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeSecond = FollowUpTimeSecond;

					PropertyChanged(this, new PropertyChangedEventArgs("FollowUpTimeSecond"));
				}
			}
		}

		private byte _sceneNumber;
		public byte SceneNumber
		{
			get { return _sceneNumber; }

			set
			{
				if (_sceneNumber != value)
				{
					_sceneNumber = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].SceneNumber = value;
					PropertyChanged(this, new PropertyChangedEventArgs("SceneNumber"));
				}
			}
		}

		private byte _dimSpeed;
		public byte DimSpeed
		{
			get { return _dimSpeed; }

			set
			{
				if (_dimSpeed != value)
				{
					_dimSpeed = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].DimSpeed = value;
					PropertyChanged(this, new PropertyChangedEventArgs("DimSpeed"));
				}
			}
		}

		private bool _lockable;
		public bool Lockable
		{
			get { return _lockable; }

			set
			{
				if (_lockable != value)
				{
					_lockable = value;
					DaliInfo.DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].CdInfo.BranelixPbInfo.PB[pbNum].Lockable = (byte)(value ? 1 : 0);
					PropertyChanged(this, new PropertyChangedEventArgs("Lockable"));
				}

			}
		}

		private bool _groupBox_PbFollowUpState = false;
		public bool GroupBox_PbFollowUpState
		{
			get { 
				// The getter recomputes from CommandByShort and overwrites the backing field, so a
				// read reflects the current command whatever was last assigned. The setter only
				// decides whether a change event is raised.
				if (CommandByShort == shortPressParamToIndex[2])
				{
					_groupBox_PbFollowUpState = true;
				}
				else
					_groupBox_PbFollowUpState = false;

				return _groupBox_PbFollowUpState; 
			}

			set
			{
				if (_groupBox_PbFollowUpState != value)
				{
					_groupBox_PbFollowUpState = value;
					PropertyChanged(this, new PropertyChangedEventArgs("GroupBox_PbFollowUpState"));
				}
			}
		}

		private bool _groupBox_PbSceneNumberState = false;
		public bool GroupBox_PbSceneNumberState
		{
			get
			{
				// True when the short command holds code 3, 4 or 14, or the long command holds
				// code 3, 4 or 13, each compared through its list position.
				if ((CommandByShort == shortPressParamToIndex[3])
					|| (CommandByShort == shortPressParamToIndex[4])
					|| (CommandByShort == shortPressParamToIndex[14])
					|| (CommandByLong == longPressParamToIndex[3])
					|| (CommandByLong == longPressParamToIndex[4])
					|| (CommandByLong == longPressParamToIndex[13]))
				{
					_groupBox_PbSceneNumberState = true;
				}
				else
					_groupBox_PbSceneNumberState = false;
				return _groupBox_PbSceneNumberState;
			}

			set
			{
				if (_groupBox_PbSceneNumberState != value)
				{
					_groupBox_PbSceneNumberState = value;
					PropertyChanged(this, new PropertyChangedEventArgs("GroupBox_PbSceneNumberState"));
				}
			}
		}

		private bool _groupBox_PbDapcValueState = false;
		public bool GroupBox_PbDapcValueState
		{
			get
			{
				// Same pattern for the DapcValue group: short codes 5, 10, 11 or long codes 5, 10,
				// 11.
				if (CommandByShort == shortPressParamToIndex[5]
					|| CommandByShort == shortPressParamToIndex[10]
					|| CommandByShort == shortPressParamToIndex[11]
					|| CommandByLong == longPressParamToIndex[5]
					|| CommandByLong == longPressParamToIndex[10]
					|| CommandByLong == longPressParamToIndex[11])
				{
					_groupBox_PbDapcValueState = true;
				}
				else
					_groupBox_PbDapcValueState = false;

				return _groupBox_PbDapcValueState;
			}

			set
			{
				if (_groupBox_PbDapcValueState != value)
				{
					_groupBox_PbDapcValueState = value;
					PropertyChanged(this, new PropertyChangedEventArgs("GroupBox_PbDapcValueState"));
				}
			}
		}

		private bool _groupBox_PbDimSpeedState = false;
		public bool GroupBox_PbDimSpeedState
		{
			get
			{
				// Depends only on the long command, with codes 0, 1, 2, 14, 15 and 16.
				if (CommandByLong == longPressParamToIndex[0]
					|| CommandByLong == longPressParamToIndex[1]
					|| CommandByLong == longPressParamToIndex[2]
					|| CommandByLong == longPressParamToIndex[14]
					|| CommandByLong == longPressParamToIndex[15]
					|| CommandByLong == longPressParamToIndex[16])
				{
					_groupBox_PbDimSpeedState = true;
				}
				else
					_groupBox_PbDimSpeedState = false;

				return _groupBox_PbDimSpeedState;
			}

			set
			{
				if (_groupBox_PbDimSpeedState != value)
				{
					_groupBox_PbDimSpeedState = value;
					PropertyChanged(this, new PropertyChangedEventArgs("GroupBox_PbDimSpeedState"));
				}
			}
		}

		/// <summary>
		/// Reloads PB[pbNum] of device _curDevIdx into the properties, each value guarded by its
		/// enum Max or its list length. Because it goes through the setters, each accepted value
		/// that differs is also written back to the entry at ContentVm.SelectedDeviceAddr, and the
		/// group-box flags are refreshed.
		/// </summary>
		void UpdateDeviceInfo()
		{
			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].CommandByShort < DaliInfo.DEV_PB_PARTIAL_INFO.ShortPressString.Length)
			{
				// Stored codes become positions. CommandByShort is set before CommandByLong so
				// that the shared flags end up reflecting both loaded commands. A code outside the
				// list leaves the previous command in place.
				CommandByShort = (byte)shortPressParamToIndex[DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].CommandByShort];
			}

			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].CommandByLong < DaliInfo.DEV_PB_PARTIAL_INFO.LongPressString.Length)
			{
				CommandByLong = (byte)longPressParamToIndex[DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].CommandByLong];
			}
			
			if(DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].TargetAddress <= (int)PbTargetAddr.Max)
			{
				TargetAddress = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].TargetAddress;
			}

			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].SceneNumber <= (int)PbSceneNumber.Max)
			{
				SceneNumber = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].SceneNumber;
			}

			// Dim speed, DapcValue and both follow-up times fall back to 0 when out of range. The
			// commands, target, scene, power-on, transient time, LED behaviour and lockable keep
			// their old value instead.
			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].DimSpeed <= (int)PbDimSpeed.Max)
			{
				DimSpeed = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].DimSpeed;
			}
			else
				DimSpeed = 0;
			
			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].DapcValue <= (int)PbDapcValue.Max)
			{
				DapcValue = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].DapcValue;
			}
			else
				DapcValue = 0;

			// Any stored value other than 1 loads as false.
			FollowUpActive = (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpActive == 1);
			
			// The minute is loaded before the seconds. With minute 0, a stored second of 0 still
			// ends as 1, because the seconds setter re-enters itself with 1.
			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeMinute <= (int)PbFollowUpTimeMinute.Max)
			{
				FollowUpTimeMinute = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeMinute;
			}
			else
				FollowUpTimeMinute = 0;
			
			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeSecond <= (int)PbFollowUpTimeSecond.Max)
			{
				FollowUpTimeSecond = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].FollowUpTimeSecond;
			}
			else
				FollowUpTimeSecond = 0;

			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].PowerOn <= (int)PbPowerOn.Max)
			{
				PowerOn = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].PowerOn;
			}

			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].TransientTime <= (int)PbTransientTime.Max)
			{
				TransientTime = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].TransientTime;
			}
			
			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].LedBehavior <= (int)PbLedBehavior.Max)
			{
				LedBehavior = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].LedBehavior;
			}

			if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].Lockable <= (int)PbLockable.Max)
			{
				// The range is checked before the bool conversion, and only a stored 1 loads as
				// true.
				Lockable = (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[pbNum].Lockable == 1);
			}
		}
	}
}
