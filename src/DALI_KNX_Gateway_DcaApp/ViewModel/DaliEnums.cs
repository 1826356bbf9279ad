/*
 * Each enum is a table of constants for one configuration value, with no logic. Most give its
 * default plus a lower and upper bound, and some also name the individual choices. All use the int
 * underlying type, so (int)MsBrightness.Max reads 2500. A cast back from any int compiles whether
 * or not a member has that number. Default, Min and Max are aliases that often share a number with
 * each other or with a named choice, so Enum.GetValues lists that number more than once and
 * ToString on it may return any of the sharing names. Enums that hold only Default give no range.
 */
namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
  internal enum CommGroup
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum CommSceneValue
  {
    Default = 0,
    Min = 0,
    Max = 100
  }

  internal enum MsGoToScene
  {
    Default = 2,
    Min = 0,
    Max = 2
  }

  /// <summary>
  /// Group0 to Group15 take 0 to 15 implicitly, so Broadcast becomes 16, the same number as Default
  /// and Max; a member inserted before Broadcast would move it away from those two.
  /// </summary>
  internal enum MsTargetAddress
  {
    Group0 = 0,
    Group1,
    Group2,
    Group3,
    Group4,
    Group5,
    Group6,
    Group7,
    Group8,
    Group9,
    Group10,
    Group11,
    Group12,
    Group13,
    Group14,
    Group15,
    Broadcast,
    Default = 16,
    Min = 0,
    Max = 16
  }

  internal enum MsBRANELIXMotion
  {
    Default = 1,
    Min = 0,
    Max = 1
  }

  /// <summary>
  /// Inactive (255) lies outside Min to Max, so a check against 0 to 3 alone does not accept it.
  /// </summary>
  internal enum MsMotionSensitivity
  {
    Default = 0,
    Min = 0,
    Max = 3,
    Inactive = 255
  }

  internal enum MsMotionCycle
  {
    Default = 10,
    Min = 0,
    Max = 255
  }


  internal enum MsMotionCycleMinute
  {
    Default = 0,
    Min = 0,
    Max = 4
  }



  internal enum MsMotionCycleSecond
  {
    Default = 10,
    Min = 0,
    Max = 59
  }

  /// <summary>
  /// Default, Min and Max are written as member names, so they follow the modes if their numbers
  /// change; Default and Min both resolve to FullyAutomaticMode (0).
  /// </summary>
  internal enum MsOperationMode
  {
    FullyAutomaticMode = 0,
    SemiAutomaticMode = 1,
    CdsMode = 2,
    MasterModeOff = 3,
    Default = FullyAutomaticMode,
    Min = FullyAutomaticMode,
    Max = MasterModeOff,
  }
  internal enum MsExternalTrigger
  {
    Default = 2,
    Min = 0,
    Max = 2,
  }

  /// <summary>
  /// Default and Min are plain numbers equal to Off, and Max equals Timed; unlike MsOperationMode
  /// they do not follow the named members if those are renumbered.
  /// </summary>
  internal enum MsOrienControl
  {
    Off = 0,
    Permanent = 1,
    Timed = 2,

    Default = 0,
    Min = 0,
    Max = 2,
  }

  internal enum PbControlType
  {
    Default = 0,
    Min = 0,
    Max = 1
  }
  /// <summary>
  /// Default is Switching (1), which is also Max.
  /// </summary>
  internal enum MsOutputType
  {
    Regulating = 0,
    Switching = 1,
    Default = Switching,
    Min = Regulating,
    Max = Switching
  }

  internal enum MsBoardActive
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum MsBoardLightMode
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum MsBoardLightOutputType
  {
    Default = 1,
    Min = 0,
    Max = 1
  }

  /// <summary>
  /// Default equals Max, 2500, while Min is 5.
  /// </summary>
  internal enum MsBrightness
  {
    Default = 2500,
    Min = 5,
    Max = 2500
  }

  /// <summary>
  /// Members are declared Min, Max, Default here; declaration order does not change the values, and
  /// Default equals Max, 100.
  /// </summary>
  internal enum MsBurnInTime
  {
    Min = 1,
    Max = 100,
    Default = 100
  }

  internal enum MsTooBrightActive
  {
    Default = 1,
    Min = 0,
    Max = 1
  }

  internal enum MsInternalWeight
  {
    Min = 0,
    Max = 10,
    Default = 0
  }

  internal enum MsLedIndication
  {
    Min = 0,
    Max = 1,
    Default = 1
  }

  internal enum MsTransientTime
  {
    Default = 1,
    Min = 0,
    Max = 15
  }
  internal enum MsRegulateSpeed
  {
    Default = 0,
    Min = 0,
    Max = 2
  }
  /// <summary>
  /// Each On member's value is the number in its name, 5 to 100, and None takes 101, one above
  /// On100, which is what Max covers. A 0 to 101 range check admits all thirteen named values and
  /// also unnamed ones such as 55.
  /// </summary>
  internal enum MsLockBehavior
  {
    On100 = 100,
    On90 = 90,
    On80 = 80,
    On70 = 70,
    On60 = 60,
    On50 = 50,
    On40 = 40,
    On30 = 30,
    On20 = 20,
    On10 = 10,
    On5 = 5,
    Off = 0,
    None = 101,
    Default = None,
    Min = 0,
    Max = 101
  }


  internal enum MsOutdoorOperationMode
  {
    Default = 0,
    Min = 0,
    Max = 2
  }

  internal enum MsCentralOffBehavior
  {
    Default = 0,
    Min = 0,
    Max = 1
  }
  internal enum MsPbMainLight
  {
    Default = 0,
    Min = 0,
    Max = 1
  }
  internal enum MsMinLevel
  {
    Min = 5,
    Max = 100,
    Default = 5
  }
  internal enum MsMaxLevel
  {
    Min = 5,
    Max = 100,
    Default = 100
  }
  internal enum MsSwitchOnLevel
  {
    Default = 0
  }

  /// <summary>
  /// Members and range match MsLockBehavior; only Default differs, Off (0) here against None (101)
  /// there.
  /// </summary>
  internal enum MsUnlockBehavior
  {
    On100 = 100,
    On90 = 90,
    On80 = 80,
    On70 = 70,
    On60 = 60,
    On50 = 50,
    On40 = 40,
    On30 = 30,
    On20 = 20,
    On10 = 10,
    On5 = 5,
    Off = 0,
    None = 101,
    Default = Off,
    Min = 0,
    Max = 101
  }


  /// <summary>
  /// Min is 0 here while the delay off, follow up and orientation times start at 1; all four share
  /// Max 7259.
  /// </summary>
  internal enum MsDelayOnTime
  {
    Min = 0,
    Max = 7259,
    Default = 20
  }

  internal enum MsDelayOffTime
  {
    Min = 1,
    Max = 7259,
    Default = 600
  }

  internal enum MsFollowUpTime
  {
    Min = 1,
    Max = 7259,
    Default = 30
  }


  internal enum MsOrienTime
  {
    Min = 1,
    Max = 7259,
    Default = 300
  }

  internal enum MsOrienLevel
  {
    Min = 5,
    Max = 100,
    Default = 10
  }

  /// <summary>
  /// Range 60 to 7200 is narrower than MsOrienTime's 1 to 7259.
  /// </summary>
  internal enum MsOutdoorOrienTime
  {
    Min = 60,
    Max = 7200,
    Default = 300
  }

  internal enum MsOffsetActive
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum MsOffsetActiveCh3
  {
    Default = 0,
    Min = 0,
    Max = 1
  }
  internal enum MsOffsetValue
  {
    Default = 15,
    Min = 0,
    Max = 30
  }

  internal enum MsOffsetValueCh3
  {
    Default = 15,
    Min = 0,
    Max = 30
  }
  internal enum MsReflectionFactor
  {
    Min = 0,
    Max = 4,
    Default = 0
  }
  /// <summary>
  /// Default 0 is below Min 101, so a value clamped to Min to Max can never equal Default.
  /// </summary>
  internal enum MsReflectionFactorExtension
  {
    Min = 101,
    Max = 200,
    Default = 0
  }
  internal enum MsRegulateLag
  {
    Min = 0,
    Max = 20,
    Default = 10
  }
  /// <summary>
  /// Default 255 is above Max 200, so a value clamped to Min to Max can never equal Default.
  /// </summary>
  internal enum MsCalibrationFactor
  {
    Min = 1,
    Max = 200,
    Default = 255
  }
  internal enum MsSwitchOffHys
  {
    Min = 5,
    Max = 1000,
    Default = 50
  }

  /// <summary>
  /// Default names On (1), while NoAction (0) is Min.
  /// </summary>
  internal enum MsPowerOnBehavior
  {
    NoAction = 0,
    On = 1,
    Off = 2,
    Default = On,
    Min = 0,
    Max = 2
  }

  /// <summary>
  /// Only Default is defined here and in the other value-only Em enums, so a lookup of Min or Max
  /// by name, for example with Enum.TryParse, finds nothing.
  /// </summary>
  internal enum EmMode
  {
    Default = 0
  }

  internal enum EmStatus
  {
    Default = 0
  }

  internal enum EmFailureStatus
  {
    Default = 0
  }

  /// <summary>
  /// Default equals Max, 100.
  /// </summary>
  internal enum EmLevel
  {
    Min = 0,
    Max = 100,
    Default = 100
  }

  internal enum EmChargeLevel
  {
    Default = 0
  }

  /// <summary>
  /// Default 52 lies inside 0 to 97.
  /// </summary>
  internal enum EmDtInterval
  {
    Min = 0,
    Max = 97,
    Default = 52
  }

  internal enum EmDtDelayTime
  {
    Min = 0,
    Max = 255,
    Default = 0
  }

  internal enum EmDtResult
  {
    Default = 0
  }

  internal enum EmFtInterval
  {
    Min = 0,
    Max = 255,
    Default = 7
  }

  internal enum EmFtDelayTime
  {
    Min = 0,
    Max = 255,
    Default = 0
  }

  internal enum EmTestTimeOut
  {
    Min = 0,
    Max = 255,
    Default = 0
  }

  internal enum EmProlongTime
  {
    Min = 0,
    Max = 255,
    Default = 0
  }

  internal enum EmEmergencyTime
  {
    Default = 0
  }

  internal enum EmTotalOpTime
  {
    Default = 0
  }

  internal enum EmLedStripes
  {
    Min = 0,
    Max = 2,
    Default = 0,
  }

  internal enum LightFadeTime
  {
    Min = 0,
    Max = 15,
    Default = 0
  }

  internal enum LightFadeRate
  {
    Min = 1,
    Max = 15,
    Default = 7
  }

  internal enum LightMinLevel
  {
    Min = 1,
    Max = 100,
    Default = 1
  }

  internal enum LightMaxLevel
  {
    Min = 1,
    Max = 100,
    Default = 100
  }

  /// <summary>
  /// This range and LightSysFailLevel's reach 101, one past LightMaxLevel.Max, and start at 0,
  /// while LightMinLevel and LightMaxLevel run 1 to 100.
  /// </summary>
  internal enum LightPowerOnLevel
  {
    Min = 0,
    Max = 101,
    Default = 100
  }

  internal enum LightSysFailLevel
  {
    Min = 0,
    Max = 101,
    Default = 100
  }

  internal enum LedFastFadeTime
  {
    Min = 0,
    Max = 27,
    Default = 0
  }

  internal enum LedDimCurve
  {
    Min = 0,
    Max = 1,
    Default = 0
  }

  internal enum LedCurrentProtector
  {
    Min = 0,
    Max = 1,
    Default = 0
  }

  internal enum CgFeature
  {
    Default = 255
  }

  internal enum CgRefRunning
  {
    Default = 0
  }

  /// <summary>
  /// Default 255 is above Max 31, so a value clamped to Min to Max can never equal Default.
  /// </summary>
  internal enum CdInstanceGroup
  {
    Default = 255,
    Min = 0,
    Max = 31
  }

  internal enum CdInstanceScheme
  {
    Default = 1,
    Min = 0,
    Max = 4
  }

  internal enum CdInstanceActive
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum CdLsHystersis
  {
    Default = 5,
    Min = 0,
    Max = 25
  }

  /// <summary>
  /// A separate enum from CdLsHystersis, with Default 40 and a 0 to 255 range far wider than that
  /// enum's 0 to 25.
  /// </summary>
  internal enum CdLsHystersisMin
  {
    Default = 40,
    Min = 0,
    Max = 255
  }

  internal enum CdTempChangeThreshold
  {
    Default = 5,
    Min = 0,
    Max = 25,
  }

  internal enum CdMsReportTimer
  {
    Default = 20,
    Min = 0,
    Max = 255
  }

  internal enum CdLsReportTimer
  {
    Default = 30,
    Min = 0,
    Max = 255
  }

  /// <summary>
  /// Only Default is defined for the switch and temperature timers, while the Ms and Ls report and
  /// deadtime timers also carry a range.
  /// </summary>
  internal enum CdSwReportTimer
  {
    Default = 30,
  }

  internal enum CdTempReportTimer
  {
    Default = 120,
  }


  internal enum CdMsDeadtimeTimer
  {
    Default = 2,
    Min = 0,
    Max = 255,
  }

  internal enum CdLsDeadtimeTimer
  {
    Default = 30,
    Min = 0,
    Max = 255,
  }

  internal enum CdSwDeadtimeTimer
  {
    Default = 30,
  }

  internal enum CdTempDeadtimeTimer
  {
    Default = 200,
  }

  /// <summary>
  /// Max is 254, one below the 255 used by the report and deadtime timers.
  /// </summary>
  internal enum CdMsHoldTimer
  {
    Default = 90,
    Min = 0,
    Max = 254,
  }

  internal enum CdEventFilter
  {
    Default = 0
  }

  /// <summary>
  /// Min is 2, and Default equals Max, 5.
  /// </summary>
  internal enum CdEventPriority
  {
    Default = 5,
    Min = 2,
    Max = 5,
  }

  internal enum CdPbDoubleMultiplier
  {
    Default = 40,
    Min = 10,
    Max = 255,
  }

  /// <summary>
  /// Default equals Min, 10, and Max 100 is below CdPbDoubleMultiplier.Max 255.
  /// </summary>
  internal enum CdPbDoubleMultiplierMin
  {
    Default = 10,
    Min = 10,
    Max = 100,
  }

  internal enum CdPbRepeatMultiplier
  {
    Default = 8,
    Min = 5,
    Max = 100,
  }

  internal enum CdPbShortMultiplier
  {
    Default = 25,
    Min = 10,
    Max = 255,
  }

  internal enum CdPbShortMultiplierMin
  {
    Default = 10,
    Min = 10,
    Max = 255,
  }

  internal enum CdPbStuckMultiplier
  {
    Default = 20,
    Min = 5,
    Max = 255,
  }



  internal enum PbActive
  {
    Default = 1,
    Min = 0,
    Max = 1
  }

  internal enum PbLockable
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum PbSceneNumber
  {
    Default = 0,
    Min = 0,
    Max = 15
  }

  internal enum PbLongPressDuration
  {
    Default = 0,
    Min = 0,
    Max = 7
  }

  internal enum PbCommandByShort
  {
    Default = 0,
    Min = 0,
    Max = 10
  }

  internal enum PbCommandByLong
  {
    Default = 0,
    Min = 0,
    Max = 10
  }

  internal enum PbCdCommandByShort
  {
    Default = 0,
    Min = 0,
    Max = 14
  }

  internal enum PbCdCommandByLong
  {
    Default = 14,
    Min = 0,
    Max = 16
  }

  internal enum PbPowerLed
  {
    Default = 1,
    Min = 0,
    Max = 1
  }

  /// <summary>
  /// Same Default, Min and Max numbers as MsTargetAddress, with 16 as Default, but no named groups.
  /// </summary>
  internal enum PbTargetAddr
  {
    Default = 16,
    Min = 0,
    Max = 16
  }

  internal enum PbFollowUpActive
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  /// <summary>
  /// Max 7259 equals PbFollowUpTimeMinute.Max × 60 + PbFollowUpTimeSecond.Max (120 × 60 + 59), and
  /// Default 30 matches their defaults 0 and 30 combined the same way.
  /// </summary>
  internal enum PbFollowUpTime
  {
    Default = 30,
    Min = 1,
    Max = 7259
  }

  internal enum PbFollowUpTimeMinute
  {
    Default = 0,
    Min = 0,
    Max = 120
  }

  internal enum PbFollowUpTimeSecond
  {
    Default = 30,
    Min = 0,
    Max = 59
  }

  internal enum PbTransientTime
  {
    Default = 1,
    Min = 0,
    Max = 15
  }

  internal enum PbPowerOn
  {
    Default = 0,
    Min = 0,
    Max = 2
  }

  internal enum PbDapcValue
  {
    Default = 100,
    Min = 0,
    Max = 100
  }

  internal enum PbLedBehavior
  {
    Default = 0,
    Min = 0,
    Max = 2
  }
  internal enum PbDimSpeed
  {
    Default = 0,
    Min = 0,
    Max = 2
  }

  internal enum SwDelayOn
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  internal enum SwDelayOff
  {
    Default = 30,
    Min = 0,
    Max = 7259
  }

  internal enum SwPowerDown
  {
    Default = 2,
    Min = 0,
    Max = 2
  }

  internal enum SwRepeat
  {
    Default = 0,
    Min = 0,
    Max = 1
  }

  /// <summary>
  /// SwUpOff, SwUpOn, SwDownOff and SwDownOn share the range 0 to 101; their defaults are 101, 1, 0
  /// and 101.
  /// </summary>
  internal enum SwUpOff
  {
    Default = 101,
    Min = 0,
    Max = 101
  }

  internal enum SwUpOn
  {
    Default = 1,
    Min = 0,
    Max = 101
  }

  internal enum SwDownOff
  {
    Default = 0,
    Min = 0,
    Max = 101
  }

  internal enum SwDownOn
  {
    Default = 101,
    Min = 0,
    Max = 101
  }

  internal enum SwErrorHold
  {
    Default = 0,
    Min = 0,
    Max = 255
  }

  internal enum SwCurrent
  {
    Default = 0,
    Min = 0,
    Max = 2
  }

  /// <summary>
  /// Default 8000 sits inside 100 to 12000.
  /// </summary>
  internal enum SwCurrentAvg
  {
    Default = 8000,
    Min = 100,
    Max = 12000
  }

  internal enum SwCurrentHys
  {
    Default = 20,
    Min = 10,
    Max = 100
  }
  internal enum SwOperationMode
  {
    Default = 0,
    Min = 0,
    Max = 5
  }
  /// <summary>
  /// SysFailTc, PowerOnTc and SceneValueTc share the range 2702 to 6535, each with Default equal to
  /// Max.
  /// </summary>
  internal enum SysFailTc
  {
    Default = 6535,
    Min = 2702,
    Max = 6535
  }
  internal enum PowerOnTc
  {
    Default = 6535,
    Min = 2702,
    Max = 6535
  }
  internal enum SceneValueTc
  {
    Default = 6535,
    Min = 2702,
    Max = 6535
  }
  internal enum PhysTcCoolest
  {
    Default = 153,
  }
  internal enum PhysTcWarmest
  {
    Default = 370,
  }

  internal enum ConvertStatus
  {
    Default = 0
  }
}
