/*
 * Defines the numeric codes exchanged with devices. BRANELIXCmd holds command and query codes, and
 * BRANELIXValueType holds the codes of returned values. AddressingState and AddressingFinishState
 * give the progress and outcome of an addressing run, and CDAddr gives the one-byte bus addresses.
 * Nothing here has behavior: the numbers carry the meaning, so each value must stay fixed when
 * members are added or reordered. The two BRANELIX enums are linked only by arithmetic offsets.
 * Casting a number with no member to any of these enums still succeeds, and ToString then prints
 * the number.
 */
namespace System.IO.DaliClient
{
  /// <summary>
  /// Codes run without gaps from 0x00 to 0x66; scene, query and unique id members are consecutive,
  /// so an index can be added to the first member of each run. Query parameters 48 to 71 open new
  /// blocks of 8 after the last of these codes, from 0x67.
  /// </summary>
  public enum BRANELIXCmd
  {
    /// <summary>
    /// BRANELIX_Motion is 0, so default(BRANELIXCmd), as in an unassigned field, reads as Motion
    /// rather than as no command.
    /// </summary>
    BRANELIX_Motion = 0,
    BRANELIX_Start_Test = 0x01,
    BRANELIX_Conf_Start = 0x02,
    BRANELIX_Conf_Stop = 0x03,
    BRANELIX_Off = 0x04,
    BRANELIX_Up = 0x05,
    BRANELIX_Down = 0x06,
    BRANELIX_Step_Up = 0x07,
    BRANELIX_Step_Down = 0x08,
    BRANELIX_Recall_Max = 0x09,
    BRANELIX_Recall_Min = 0x0A,
    BRANELIX_Step_Down_And_Off = 0x0B,
    BRANELIX_On_And_Step_Up = 0x0C,
    /// <summary>
    /// Go_To_Scene_n is 0x0D + n: scene 9 gives 0x0D + 9 = 0x16, and scene 15 gives 0x1C, just
    /// below the first query code.
    /// </summary>
    BRANELIX_Go_To_Scene_0 = 0x0D,
    BRANELIX_Go_To_Scene_1 = 0x0E,
    BRANELIX_Go_To_Scene_2 = 0x0F,
    BRANELIX_Go_To_Scene_3 = 0x10,
    BRANELIX_Go_To_Scene_4 = 0x11,
    BRANELIX_Go_To_Scene_5 = 0x12,
    BRANELIX_Go_To_Scene_6 = 0x13,
    BRANELIX_Go_To_Scene_7 = 0x14,
    BRANELIX_Go_To_Scene_8 = 0x15,
    BRANELIX_Go_To_Scene_9 = 0x16,
    BRANELIX_Go_To_Scene_10 = 0x17,
    BRANELIX_Go_To_Scene_11 = 0x18,
    BRANELIX_Go_To_Scene_12 = 0x19,
    BRANELIX_Go_To_Scene_13 = 0x1A,
    BRANELIX_Go_To_Scene_14 = 0x1B,
    BRANELIX_Go_To_Scene_15 = 0x1C,
    /// <summary>
    /// Query codes 0x1D to 0x48 map one to one onto BRANELIXValueType 0x00 to 0x2B; subtract 0x1D to
    /// convert, for example 0x20 minus 0x1D gives 0x03, BRANELIX_Parameter_0.
    /// </summary>
    BRANELIX_Query_Lux_Sensor = 0x1D,
    BRANELIX_Query_Temperature_Sensor = 0x1E,
    BRANELIX_Query_RGB = 0x1F,
    /// <summary>
    /// Parameter n is 0x20 + n, so parameter 40 is 0x48, the last query code before BRANELIX_Lock.
    /// </summary>
    BRANELIX_Query_Parameter_0 = 0x20,
    BRANELIX_Query_Parameter_1 = 0x21,
    BRANELIX_Query_Parameter_2 = 0x22,
    BRANELIX_Query_Parameter_3 = 0x23,
    BRANELIX_Query_Parameter_4 = 0x24,
    BRANELIX_Query_Parameter_5 = 0x25,
    BRANELIX_Query_Parameter_6 = 0x26,
    BRANELIX_Query_Parameter_7 = 0x27,
    BRANELIX_Query_Parameter_8 = 0x28,
    BRANELIX_Query_Parameter_9 = 0x29,
    BRANELIX_Query_Parameter_10 = 0x2A,
    BRANELIX_Query_Parameter_11 = 0x2B,
    BRANELIX_Query_Parameter_12 = 0x2C,
    BRANELIX_Query_Parameter_13 = 0x2D,
    BRANELIX_Query_Parameter_14 = 0x2E,
    BRANELIX_Query_Parameter_15 = 0x2F,
    BRANELIX_Query_Parameter_16 = 0x30,
    BRANELIX_Query_Parameter_17 = 0x31,
    BRANELIX_Query_Parameter_18 = 0x32,
    BRANELIX_Query_Parameter_19 = 0x33,
    BRANELIX_Query_Parameter_20 = 0x34,
    BRANELIX_Query_Parameter_21 = 0x35,
    BRANELIX_Query_Parameter_22 = 0x36,
    BRANELIX_Query_Parameter_23 = 0x37,
    BRANELIX_Query_Parameter_24 = 0x38,
    BRANELIX_Query_Parameter_25 = 0x39,
    BRANELIX_Query_Parameter_26 = 0x3A,
    BRANELIX_Query_Parameter_27 = 0x3B,
    BRANELIX_Query_Parameter_28 = 0x3C,
    BRANELIX_Query_Parameter_29 = 0x3D,
    BRANELIX_Query_Parameter_30 = 0x3E,
    BRANELIX_Query_Parameter_31 = 0x3F,
    BRANELIX_Query_Parameter_32 = 0x40,
    BRANELIX_Query_Parameter_33 = 0x41,
    BRANELIX_Query_Parameter_34 = 0x42,
    BRANELIX_Query_Parameter_35 = 0x43,
    BRANELIX_Query_Parameter_36 = 0x44,
    BRANELIX_Query_Parameter_37 = 0x45,
    BRANELIX_Query_Parameter_38 = 0x46,
    BRANELIX_Query_Parameter_39 = 0x47,
    BRANELIX_Query_Parameter_40 = 0x48,
    /// <summary>
    /// Lock at 0x49 directly follows Parameter_40, so query parameters 41 to 47 have no code; 0x20
    /// + 41 would produce Lock itself.
    /// </summary>
    BRANELIX_Lock = 0x49,
    BRANELIX_Unlock = 0x4A,
    BRANELIX_Central_Off = 0x4B,
    /// <summary>
    /// BRANELIX_Scene_n is 0x4C + n, distinct from BRANELIX_Go_To_Scene_n at 0x0D + n, so each scene number
    /// has two separate commands.
    /// </summary>
    BRANELIX_Scene_0 = 0x4C,
    BRANELIX_Scene_1 = 0x4D,
    BRANELIX_Scene_2 = 0x4E,
    BRANELIX_Scene_3 = 0x4F,
    BRANELIX_Scene_4 = 0x50,
    BRANELIX_Scene_5 = 0x51,
    BRANELIX_Scene_6 = 0x52,
    BRANELIX_Scene_7 = 0x53,
    BRANELIX_Scene_8 = 0x54,
    BRANELIX_Scene_9 = 0x55,
    BRANELIX_Scene_10 = 0x56,
    BRANELIX_Scene_11 = 0x57,
    BRANELIX_Scene_12 = 0x58,
    BRANELIX_Scene_13 = 0x59,
    BRANELIX_Scene_14 = 0x5A,
    BRANELIX_Scene_15 = 0x5B,
    BRANELIX_Start_Burn_In = 0x5C,
    BRANELIX_Stop_Burn_In = 0x5D,
    BRANELIX_Reset = 0x5E,
    BRANELIX_Query_Device_Type = 0x5F,
    /// <summary>
    /// Unique_Id_k is 0x60 + k for k 0 to 4, so each of the five parts is reached by adding its
    /// index: part 3 is 0x63.
    /// </summary>
    BRANELIX_Query_Unique_Id_0 = 0x60,
    BRANELIX_Query_Unique_Id_1 = 0x61,
    BRANELIX_Query_Unique_Id_2 = 0x62,
    BRANELIX_Query_Unique_Id_3 = 0x63,
    BRANELIX_Query_Unique_Id_4 = 0x64,
    BRANELIX_Query_Hardware_Version = 0x65,
    BRANELIX_Start_Update = 0x66,
    /// <summary>
    /// 0x20 + n would land on the scene and unique id codes, so parameter 48 + i is 0x67 + i,
    /// 56 + i is 0x6F + i and 64 + i is 0x77 + i (i 0 to 7).
    /// </summary>
    BRANELIX_Query_Parameter_48 = 0x67,
    BRANELIX_Query_Parameter_56 = 0x6F,
    /// <summary>
    /// Only the first parameter of each block of 8 is named, so parameter 50 is 0x67 + 2 = 0x69, a
    /// value with no member whose ToString prints the number. The highest, parameter 71, is 0x77 +
    /// 7 = 0x7E.
    /// </summary>
    BRANELIX_Query_Parameter_64 = 0x77
  }

  public enum BRANELIXValueType
  {
    /// <summary>
    /// Lux_Sensor is 0, which is also default(BRANELIXValueType).
    /// </summary>
    BRANELIX_Lux_Sensor = 0x00,
    BRANELIX_Temperature_Sensor = 0x01,
    BRANELIX_RGB = 0x02,
    BRANELIX_Parameter_0 = 0x03,
    BRANELIX_Parameter_1 = 0x04,
    BRANELIX_Parameter_2 = 0x05,
    BRANELIX_Parameter_3 = 0x06,
    BRANELIX_Parameter_4 = 0x07,
    BRANELIX_Parameter_5 = 0x08,
    BRANELIX_Parameter_6 = 0x09,
    BRANELIX_Parameter_7 = 0x0A,
    BRANELIX_Parameter_8 = 0x0B,
    BRANELIX_Parameter_9 = 0x0C,
    BRANELIX_Parameter_10 = 0x0D,
    BRANELIX_Parameter_11 = 0x0E,
    BRANELIX_Parameter_12 = 0x0F,
    BRANELIX_Parameter_13 = 0x10,
    BRANELIX_Parameter_14 = 0x11,
    BRANELIX_Parameter_15 = 0x12,
    BRANELIX_Parameter_16 = 0x13,
    BRANELIX_Parameter_17 = 0x14,
    BRANELIX_Parameter_18 = 0x15,
    BRANELIX_Parameter_19 = 0x16,
    BRANELIX_Parameter_20 = 0x17,
    BRANELIX_Parameter_21 = 0x18,
    BRANELIX_Parameter_22 = 0x19,
    BRANELIX_Parameter_23 = 0x1A,
    BRANELIX_Parameter_24 = 0x1B,
    BRANELIX_Parameter_25 = 0x1C,
    BRANELIX_Parameter_26 = 0x1D,
    BRANELIX_Parameter_27 = 0x1E,
    BRANELIX_Parameter_28 = 0x1F,
    BRANELIX_Parameter_29 = 0x20,
    BRANELIX_Parameter_30 = 0x21,
    BRANELIX_Parameter_31 = 0x22,
    BRANELIX_Parameter_32 = 0x23,
    BRANELIX_Parameter_33 = 0x24,
    BRANELIX_Parameter_34 = 0x25,
    BRANELIX_Parameter_35 = 0x26,
    BRANELIX_Parameter_36 = 0x27,
    BRANELIX_Parameter_37 = 0x28,
    BRANELIX_Parameter_38 = 0x29,
    BRANELIX_Parameter_39 = 0x2A,
    BRANELIX_Parameter_40 = 0x2B,
    /// <summary>
    /// Time at 0x2C ends the part that maps back to query codes: 0x2C + 0x1D = 0x49 is
    /// BRANELIX_Lock, not a query, so Time, Date, Start_Test and Trigger have no query command
    /// through that offset.
    /// </summary>
    BRANELIX_Time = 0x2C,
    BRANELIX_Date = 0x2D,
    /// <summary>
    /// Shares its name with BRANELIXCmd.BRANELIX_Start_Test (0x01) but not its value, so converting
    /// between the two enums by name and by number gives different members.
    /// </summary>
    BRANELIX_Start_Test = 0x2E,
    BRANELIX_Trigger = 0x2F,
    /// <summary>
    /// Parameters 48 to 71 open new blocks of 8 after the last codes in use (Trigger, and
    /// parameter 40 + i up to 0x32) and keep parameter n at 0x03 + n.
    /// </summary>
    BRANELIX_Parameter_48 = 0x33,
    BRANELIX_Parameter_56 = 0x3B,
    BRANELIX_Parameter_64 = 0x43
  }

  /// <summary>
  /// Idle is 0, so a new or defaulted AddressingState reads as idle.
  /// </summary>
  public enum AddressingState
  {
    AddressingIdle = 0,
    AddressingStart = 1
  }

  /// <summary>
  /// Only the first member has an explicit value; the rest count up implicitly to Ble_Dropped at
  /// 11. Inserting a member mid-list renumbers every later one and changes what a stored or
  /// received number means.
  /// </summary>
  public enum AddressingFinishState
  {
    Addressing_Finished_Normal = 0,
    Addressing_Finished_Addr_Program_Error,
    Addressing_Finished_Procedure_Error,
    Addressing_Finished_Manually_Stop,
    Addressing_Finished_Bus_Locked,
    Addressing_Finished_Bus_Error,
    Addressing_Finished_Unknown,
    Addressing_Finished_Compare_Error,
    Addressing_Finished_Compare_Endless_Loop,
    Addressing_Finished_More_Than_64Device,
    Addressing_Finished_Randomize_Error,
    Addressing_Finished_Ble_Dropped
  }

  /// <summary>
  /// Backed by byte, so a member casts straight to the address byte, for example
  /// (byte)CDAddr.Group5 is 0x85. default(CDAddr) is 0, ShortA0, not Broadcast, even though
  /// Broadcast is declared first.
  /// </summary>
  public enum CDAddr : byte
  {
    Broadcast = 0xFE,
    BroadcastUnaddressed = 0xFC,
    /// <summary>
    /// ShortA0 to ShortA63 equal their index, 0x00 to 0x3F, giving 64 addresses; bytes 0x40 to 0x7F
    /// have no member.
    /// </summary>
    ShortA0 = 0x00,
    ShortA1 = 0x01,
    ShortA2 = 0x02,
    ShortA3 = 0x03,
    ShortA4 = 0x04,
    ShortA5 = 0x05,
    ShortA6 = 0x06,
    ShortA7 = 0x07,
    ShortA8 = 0x08,
    ShortA9 = 0x09,
    ShortA10 = 0x0A,
    ShortA11 = 0x0B,
    ShortA12 = 0x0C,
    ShortA13 = 0x0D,
    ShortA14 = 0x0E,
    ShortA15 = 0x0F,
    ShortA16 = 0x10,
    ShortA17 = 0x11,
    ShortA18 = 0x12,
    ShortA19 = 0x13,
    ShortA20 = 0x14,
    ShortA21 = 0x15,
    ShortA22 = 0x16,
    ShortA23 = 0x17,
    ShortA24 = 0x18,
    ShortA25 = 0x19,
    ShortA26 = 0x1A,
    ShortA27 = 0x1B,
    ShortA28 = 0x1C,
    ShortA29 = 0x1D,
    ShortA30 = 0x1E,
    ShortA31 = 0x1F,
    ShortA32 = 0x20,
    ShortA33 = 0x21,
    ShortA34 = 0x22,
    ShortA35 = 0x23,
    ShortA36 = 0x24,
    ShortA37 = 0x25,
    ShortA38 = 0x26,
    ShortA39 = 0x27,
    ShortA40 = 0x28,
    ShortA41 = 0x29,
    ShortA42 = 0x2A,
    ShortA43 = 0x2B,
    ShortA44 = 0x2C,
    ShortA45 = 0x2D,
    ShortA46 = 0x2E,
    ShortA47 = 0x2F,
    ShortA48 = 0x30,
    ShortA49 = 0x31,
    ShortA50 = 0x32,
    ShortA51 = 0x33,
    ShortA52 = 0x34,
    ShortA53 = 0x35,
    ShortA54 = 0x36,
    ShortA55 = 0x37,
    ShortA56 = 0x38,
    ShortA57 = 0x39,
    ShortA58 = 0x3A,
    ShortA59 = 0x3B,
    ShortA60 = 0x3C,
    ShortA61 = 0x3D,
    ShortA62 = 0x3E,
    ShortA63 = 0x3F,
    /// <summary>
    /// GroupN is 0x80 + N for N from 0 to 31, so group 17 is 0x80 + 0x11 = 0x91. Bit 7 set
    /// separates these from short addresses, and 0xA0 to 0xFB, 0xFD and 0xFF have no member.
    /// </summary>
    Group0 = 0x80,
    Group1 = 0x81,
    Group2 = 0x82,
    Group3 = 0x83,
    Group4 = 0x84,
    Group5 = 0x85,
    Group6 = 0x86,
    Group7 = 0x87,
    Group8 = 0x88,
    Group9 = 0x89,
    Group10 = 0x8A,
    Group11 = 0x8B,
    Group12 = 0x8C,
    Group13 = 0x8D,
    Group14 = 0x8E,
    Group15 = 0x8F,
    Group16 = 0x90,
    Group17 = 0x91,
    Group18 = 0x92,
    Group19 = 0x93,
    Group20 = 0x94,
    Group21 = 0x95,
    Group22 = 0x96,
    Group23 = 0x97,
    Group24 = 0x98,
    Group25 = 0x99,
    Group26 = 0x9A,
    Group27 = 0x9B,
    Group28 = 0x9C,
    Group29 = 0x9D,
    Group30 = 0x9E,
    Group31 = 0x9F
  }
}
