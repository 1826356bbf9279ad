/*
 * Holds what the application keeps about one bus device: short address, type code, versions,
 * serial halves, location, random address bytes, and one sub-record per device family. The
 * constructor allocates every sub-record. DeepCopy clones a record with a binary serialization
 * round trip. FixCompatibility fills in sub-objects and arrays that are null after a record is
 * read back, choosing what to repair by DevType. The group and scene text methods also pick a
 * formatter by DevType, and for several control-device types they read the shared
 * DaliInfo.DevInfoBackUp table at this record's ShortAddr instead of this instance's own fields.
 * The static helpers turn instance event codes and addressing failure codes into display text.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using DALI_KNX_Gateway_DcaApp;
using XmlLangDictionary = LanguageSwitch.XmlLangDictionary;

namespace System.IO.DaliInfo
{
	/// <summary>
	/// Needed so that DeepCopy's BinaryFormatter round trip can write the whole object graph; every
	/// sub-record type reachable from these fields must be serializable too, or Serialize throws.
	/// </summary>
	[Serializable()]
	public class DEV_INFO
	{
		/// <summary>
		/// Column positions 0 through 7 for the parts of a device row, in the order number, short
		/// address, group, scene, location, type, version, device.
		/// </summary>
		public static readonly int NumIdx=0;
		public static readonly int ShortAddrIdx=1;
		public static readonly int GroupIdx=2;
		public static readonly int SceneIdx=3;
		public static readonly int LocationIdx=4;
		public static readonly int DevTypeIdx=5;
		public static readonly int VerIdx=6;
		public static readonly int DevIdx=7;

		/// <summary>
		/// Starts at 255. InfoGroupString and InfoSceneString use it as the index into
		/// DaliInfo.DevInfoBackUp for the control-device branches, so it must lie within that table
		/// whenever DevType selects one of those branches.
		/// </summary>
		public byte ShortAddr;
		/// <summary>
		/// Selects every branch in this class. In the group text, 0 to 10 uses CgLightInfo, 19 and
		/// 20 BranelixPbInfo, 21, 22 and 254 the motion record, and the control-device codes read
		/// the backup table. The constructor's 255 matches none of these, so a fresh record shows
		/// "*".
		/// </summary>
		public int DevType;
		/// <summary>
		/// Both version bytes start at 255, so a freshly built record never meets
		/// FixCompatibility's rebuild rule, which fires only when both are 0.
		/// </summary>
		public byte DevMajorVersion;
		public byte DevMinorVersion;
		/// <summary>
		/// Combined version that FixCompatibility splits into a tens digit and a units digit when
		/// the two separate bytes are missing.
		/// </summary>
		public byte DevVersion;
		public int ArticleNum;
		public uint DevSerialNum0;
		public uint DevSerialNum1;
		/// <summary>
		/// Starts as "?" rather than null, so display code can concatenate it directly.
		/// </summary>
		public string Location;
		public byte DevNum;

		/// <summary>
		/// Both flags start true for a new record.
		/// </summary>
		public bool NeedCheckSerialNum;
		public bool NeedAdditionRead;
		public byte CdAddrInfo;
		/// <summary>
		/// The three random address bytes all start at 0.
		/// </summary>
		public byte RandomAddrH;
		public byte RandomAddrM;
		public byte RandomAddrL;

		public bool DevFailStatus;  //是否無回應

		/// <summary>
		/// One sub-record per device family. The constructor allocates all of them even though a
		/// given DevType uses only some. A record rebuilt by deserialization can still hold null in
		/// any of these, which FixCompatibility repairs per type.
		/// </summary>
		public DEV_CG_LIGHT_INFO CgLightInfo;
		public DEV_CG_EMLIGHT_INFO CgEmLightInfo;
		public DEV_CG_BRANELIX_EMLIGHT_INFO CgBranelixEmLightInfo;
		public DEV_CG_CONVERTER_INFO CgConverterInfo;
		public DEV_CG_LED_MODULE_INFO CgLedModuleInfo;
		public DEV_CG_SWITCH_INFO CgSwitchInfo;
		public DEV_BRANELIX_PB_INFO BranelixPbInfo;
		public DEV_BRANELIX_MOTION_INFO BranelixMultiSensorInfo;
		public DEV_BRANELIX_TW_INFO BranelixMultiSensorTwInfo;
		public DEV_CG_CRLIGHT_INFO CgCrLightInfo;

		/// <summary>
		/// Control-device record for DevType 100 to 253. For those types, the group and scene text
		/// read the copy held in DaliInfo.DevInfoBackUp, not this field.
		/// </summary>
		public DEV_CD_INFO CdInfo;
		/// <summary>
		/// Gives every field a known value and allocates each sub-record, so code reading a freshly
		/// built record never meets null. BinaryFormatter does not run constructors when it
		/// deserializes, so loaded records rely on FixCompatibility instead.
		/// </summary>
		public DEV_INFO()
		{
			ShortAddr = 255;
			DevType = 255;
			DevMajorVersion = 255;
			DevMinorVersion = 255;
			DevVersion = 0;
			ArticleNum = 0;
			DevSerialNum0 = 0;
			DevSerialNum1 = 0;
			DevNum = 0;
			Location = "?";

			NeedCheckSerialNum = true;
			NeedAdditionRead = true;
			CdAddrInfo = 0;
			RandomAddrH = 0;
			RandomAddrM = 0;
			RandomAddrL = 0;

			DevFailStatus = false;
            CgLightInfo = new DEV_CG_LIGHT_INFO();
            CgEmLightInfo = new DEV_CG_EMLIGHT_INFO();
            CgBranelixEmLightInfo = new DEV_CG_BRANELIX_EMLIGHT_INFO();
			CgConverterInfo = new DEV_CG_CONVERTER_INFO();
			CgLedModuleInfo = new DEV_CG_LED_MODULE_INFO();
			CgSwitchInfo = new DEV_CG_SWITCH_INFO();
			BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
			BranelixMultiSensorInfo = new DEV_BRANELIX_MOTION_INFO();
			BranelixMultiSensorTwInfo = new DEV_BRANELIX_TW_INFO();
			CgCrLightInfo = new DEV_CG_CRLIGHT_INFO();
			CdInfo = new DEV_CD_INFO();
        }
		/// <summary>
		/// Copies the argument, not this instance: it serializes inputcls into a memory stream and
		/// reads it back, so the result shares no references with the source. Position must go back
		/// to 0 before Deserialize, or reading would start at the end of the written data.
		/// </summary>
		public DEV_INFO DeepCopy(DEV_INFO inputcls)
		{
			//使用序列化方法來deep copy這個class, 並回傳一個同樣type的class
			MemoryStream temp = new MemoryStream();

			BinaryFormatter binary = new BinaryFormatter();
			// The binder is asked to resolve each type named in the stream during Deserialize, so
			// only types it accepts can be rebuilt into the copy.
			binary.Binder = new DeepCopyBinder();
			binary.Serialize(temp, inputcls);
			temp.Position = 0;

			return (DEV_INFO)binary.Deserialize(temp);
		}

		/// <summary>
		/// Resolves each serialized type name. It accepts the type only when it lives in this
		/// class's assembly, in the assembly that holds object, or in the assembly that holds Uri.
		/// Any other type ends deserialization with a SerializationException.
		/// </summary>
		private sealed class DeepCopyBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// An unresolved name yields null here and reaches the throw below.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type != null && (type.Assembly == typeof(DEV_INFO).Assembly || type.Assembly == typeof(object).Assembly || type.Assembly == typeof(Uri).Assembly))
				{
					return type;
				}
				throw new SerializationException("Unexpected type: " + typeName);
			}
		}

		/// <summary>
		/// 取得帶有Group群組資訊的字串
		/// </summary>
		/// <returns>帶有群組資訊的字串</returns>
		public string InfoGroupString()
		{
			// Returned unchanged when DevType matches no branch, for example the constructor's 255
			// or a code such as 50.
			string GroupStr="*";                                     

			// Also catches any negative code, since the test has no lower bound.
			if(DevType <= 10)
			{
				GroupStr=CgLightInfo.GroupToString();
			}
			else if(DevType == 19 || DevType == 20)
			{
				// PBNum is static, so setting it here changes it for every DEV_BRANELIX_PB_INFO, not
				// just this record.
				DEV_BRANELIX_PB_INFO.PBNum = 4;
				GroupStr=BranelixPbInfo.GroupToString();
			}
			else if(DevType == 21 || DevType == 22 || DevType == 254)
				{
				// Code 254 shares this branch, but FixCompatibility does not repair the motion
				// record for 254, so that record must already be complete.
				GroupStr=BranelixMultiSensorInfo.GroupToString();
			}
            else if(DevType == 101 || (DevType > 102 && DevType < 115))
            {
                // Covers 101 and 103 to 114; 102 is handled by the next branch. The slave target
                // address comes from the backup entry at ShortAddr. A target of 16 shows as "BC"
                // and any other value as its number, so 3 gives "3".
                if (DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress == 16)
                    GroupStr = "BC";
                else
                    GroupStr = DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress.ToString();
                
            }
            else if(DevType == 102 || DevType == 115 || DevType == 116 || DevType == 117 || DevType == 118)
			{	
				// Collects one entry per push-button instance of the backup copy. The same rule as
				// in InfoSceneString applies: PB.InstantNum must not exceed the length of
				// BranelixPbInfo.PB.
				System.Collections.Generic.List<string> g = new System.Collections.Generic.List<string>();
		
				for(int i = 0; i < DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.PB.InstantNum; i++)
				{
					// Targets above 16 are skipped. For example, targets 2, 16 and 20 produce the
					// entries "2" and "BC".
					if(DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BranelixPbInfo.PB[i].TargetAddress <= 16)
					{
						if(DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BranelixPbInfo.PB[i].TargetAddress == 16)
						{
							g.Add("BC");						
						}
						else
						{
							g.Add(DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BranelixPbInfo.PB[i].TargetAddress.ToString());
						}						
					}
				}
				// Joining an empty list gives an empty string, so a button device with no target
				// up to 16 shows nothing instead of "*".
				GroupStr=String.Join(",",g.ToArray());
			}
				
			return GroupStr;
			
		}

		/// <summary>
		/// 取得帶有Scene場景資訊的字串
		/// </summary>
		/// <returns>帶有場景資訊的字串</returns>
		public string InfoSceneString()
		{
			// Scene text covers fewer codes than group text: 21, 22, 254, 101 and 103 to 114 all
			// fall through to "*".
			string SceneStr="*";
            if(DevType <= 10)
            {
                SceneStr=CgLightInfo.SceneToString();
            }
			else if(DevType == 19 || DevType == 20)
			{
				// Unlike InfoGroupString, this path does not set the static PBNum first, so it
				// uses whatever value that static currently holds.
				SceneStr=BranelixPbInfo.SceneToString();
			}
			else if(DevType == 102 || DevType == 115 || DevType == 116 || DevType == 117 || DevType == 118)
                    {
				System.Collections.Generic.List<string> g = new System.Collections.Generic.List<string>();
				// The loop bound is PB.InstantNum, but the values are read from BranelixPbInfo.PB, so
				// InstantNum must not exceed the length of that array.
				for(int i = 0; i < DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.PB.InstantNum; i++)
				{
					// Scene numbers up to 15 are listed and larger ones dropped, so scenes 4, 255
					// and 7 give "4,7".
					if(DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BranelixPbInfo.PB[i].SceneNumber <= 15)
					{
						g.Add(DaliInfo.DevInfoBackUp[ShortAddr].CdInfo.BranelixPbInfo.PB[i].SceneNumber.ToString());
					}
				}
				// As in InfoGroupString, no qualifying scene yields an empty string rather than
				// "*".
				SceneStr=String.Join(",",g.ToArray());
			}
			return SceneStr;
        }

		/// <summary>
		/// Calls the static GenerateString of twelve record types in a fixed order; it reads and
		/// writes no instance data of this class.
		/// </summary>
		public static void InfoGenerateString()
		{
			DEV_MOTION_INFO_SLAVE.GenerateString();
			DEV_MOTION_INFO_MASTER.GenerateString();
			DEV_MOTION_INFO_TW.GenerateString();
			DEV_PB_PARTIAL_INFO.GenerateString();
			DEV_CG_SWITCH_INFO.GenerateString();
			DEV_CG_EMLIGHT_INFO.GenerateString();
			DEV_CG_BRANELIX_EMLIGHT_INFO.GenerateString();
			DEV_CG_CRLIGHT_INFO.GenerateString();

			DEV_CONTROL_DEVICE_PB_INFO.GenerateString();
			DEV_CONTROL_DEVICE_SW_INFO.GenerateString();
			DEV_CONTROL_DEVICE_MS_INFO.GenerateString();
			DEV_CONTROL_DEVICE_LS_INFO.GenerateString();
		}

		/// <summary>
		/// 2012/07整併更新前的舊版的設備資訊時，舊版的設備資訊少做了兩個變數(DevMajorVersion、DevMinorVersion)，
		/// 導致整併更新前的WBXX佈署檔在使用DeepCopy讀取加值版少兩個變數的版本時會直接終止。
		/// 目前在IO操作更新DEV_INFO這個class設都會用FixCompatibility()來做個防範。
		/// </summary>
		public void FixCompatibility()
		{
			//舊版裡少兩個初始化的東西，會導致直接掛掉
			if (DevMajorVersion == 0 && DevMinorVersion == 0)
			{
				// Splits the combined version by decimal digits: DevVersion 23 gives major 2 and
				// minor 3, and DevVersion 0 leaves both at 0. A record that really has version 0.0
				// also passes through here, with the same result.
				DevMajorVersion = (byte)(DevVersion / 10);
				DevMinorVersion = (byte)(DevVersion % 10);
			}

			// Types 0 to 10 need the light record and its 16 scene values. A rebuilt scene array
			// holds all zeros.
			if((DevType >= 0) && (DevType <= 10))
			{
				if(CgLightInfo == null)
				{
					CgLightInfo = new DEV_CG_LIGHT_INFO();
				}
				if(CgLightInfo.DevSceneValues == null)
				{
					CgLightInfo.DevSceneValues = new byte[16];
					for(int i=0;i<16;i++)
					{
						CgLightInfo.DevSceneValues[i]=0;
					}
				}
			}
            else if ((DevType == 21)||(DevType == 22))
            {
				// Types 21 and 22 repair the record's own motion data. Each missing piece is
				// created separately, so any array that already exists keeps its contents and its
				// length.
				if (BranelixMultiSensorInfo == null)
				{
					BranelixMultiSensorInfo = new DEV_BRANELIX_MOTION_INFO();
				}

				if (BranelixMultiSensorInfo.MotionSlaveInfo == null)
				{
					BranelixMultiSensorInfo.MotionSlaveInfo = new DEV_MOTION_INFO_SLAVE();
				}

				if (BranelixMultiSensorInfo.MotionMasterInfo == null)
				{
					BranelixMultiSensorInfo.MotionMasterInfo = new DEV_MOTION_INFO_MASTER();
				}

				if (BranelixMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity == null)
				{
					// A rebuilt sensitivity array holds four bytes of 0, and the calibration array
					// below holds two bytes of 0xFF.
					BranelixMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity = new byte[4];
					for (int i = 0; i < 4; i++)
					{
						BranelixMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[i] = 0;
					}
				}

				if (BranelixMultiSensorInfo.MotionSlaveInfo.CalibrationFactor == null)
				{
					BranelixMultiSensorInfo.MotionSlaveInfo.CalibrationFactor = new byte[2];
					for (int i = 0; i < 2; i++)
					{
						BranelixMultiSensorInfo.MotionSlaveInfo.CalibrationFactor[i] = 0xFF;
					}
				}

				if (BranelixMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel == null)
				{
					// Five pairs are allocated but only DEV_MOTION_INFO_MASTER.SwitchOnNum of them
					// are filled, so that count must be at most 5. Each filled pair becomes 0xFFFF
					// and 0xFF; any remaining pairs stay 0.
					BranelixMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel = new int[][] { new int[2], new int[2], new int[2], new int[2], new int[2] };
					for (int i = 0; i < DEV_MOTION_INFO_MASTER.SwitchOnNum; i++)
					{
						BranelixMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel[i][0] = 0xFFFF;
						BranelixMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel[i][1] = 0xFF;
					}
				}

				if (BranelixMultiSensorInfo.MotionMasterInfo.ExternalTrigger == null)
				{
					// Sized by DEV_MOTION_INFO_MASTER.ExternalTriggerNum, with every entry 0.
					BranelixMultiSensorInfo.MotionMasterInfo.ExternalTrigger = new int[DEV_MOTION_INFO_MASTER.ExternalTriggerNum];
					for (int i = 0; i < DEV_MOTION_INFO_MASTER.ExternalTriggerNum; i++)
					{
						BranelixMultiSensorInfo.MotionMasterInfo.ExternalTrigger[i] = 0;
					}
				}
			}
            else if ((DevType >= 100) && (DevType < 254))
            {
                // Applies to every control-device code from 100 to 253. Each of MS, LS, PB, SW, CS
                // and TEMP gets its object, an Instance array and a Proprietary array sized by
                // that part's InstantNum with every slot filled, and an empty InstantIndex list.
                // Arrays that already exist are kept even if their length differs from InstantNum.
                if (CdInfo == null)
                {
                    CdInfo = new DEV_CD_INFO();
                }
                if(CdInfo.MS == null)
                {
                    CdInfo.MS = new DEV_CONTROL_DEVICE_MS_INFO();
                }
                if(CdInfo.MS.Instance == null)
                {
                    CdInfo.MS.Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[CdInfo.MS.InstantNum];
                    for (byte i = 0; i < CdInfo.MS.InstantNum; i++)
                        CdInfo.MS.Instance[i] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                }
                if(CdInfo.MS.Proprietary == null)
                {
                    CdInfo.MS.Proprietary = new DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO[CdInfo.MS.InstantNum];
                    for (byte i = 0; i < CdInfo.MS.InstantNum; i++)
                        CdInfo.MS.Proprietary[i] = new DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO();
                }
                if (CdInfo.MS.InstantIndex == null)
                {
                    CdInfo.MS.InstantIndex = new List<byte>();
                }
                if (CdInfo.LS == null)
                {
                    CdInfo.LS = new DEV_CONTROL_DEVICE_LS_INFO();
                }
                if (CdInfo.LS.Instance == null)
                {
                    CdInfo.LS.Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[CdInfo.LS.InstantNum];
                    for (byte i = 0; i < CdInfo.LS.InstantNum; i++)
                        CdInfo.LS.Instance[i] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                }
                if (CdInfo.LS.Proprietary == null)
                {
                    CdInfo.LS.Proprietary = new DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO[CdInfo.LS.InstantNum];
                    for(byte i = 0; i < CdInfo.LS.InstantNum; i++)
                        CdInfo.LS.Proprietary[i] = new DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO();
                }
                if(CdInfo.LS.InstantIndex == null)
                {
                    CdInfo.LS.InstantIndex = new List<byte>();
                }
                if(CdInfo.PB == null)
                {
                    CdInfo.PB = new DEV_CONTROL_DEVICE_PB_INFO();
                }
                if(CdInfo.PB.Instance == null)
                {
                    CdInfo.PB.Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[CdInfo.PB.InstantNum];
                    for (byte i = 0; i < CdInfo.PB.InstantNum; i++)
                    {
                        CdInfo.PB.Instance[i] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                    }
                }
                if(CdInfo.PB.Proprietary == null)
                {
                    CdInfo.PB.Proprietary = new DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO[CdInfo.PB.InstantNum];
                    for (byte i = 0; i < CdInfo.PB.InstantNum; i++)
                    {
                        CdInfo.PB.Proprietary[i] = new DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO();
                    }
                }
                if(CdInfo.PB.InstantIndex == null)
                {
                    CdInfo.PB.InstantIndex = new List<byte>();
                }
                if(CdInfo.SW == null)
                {
                    CdInfo.SW = new DEV_CONTROL_DEVICE_SW_INFO();
                }
                if(CdInfo.SW.Instance == null)
                {
                    CdInfo.SW.Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[CdInfo.SW.InstantNum];
                    for (byte i = 0; i < CdInfo.SW.InstantNum; i++)
                        CdInfo.SW.Instance[i] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                }
                if(CdInfo.SW.Proprietary == null)
                {
                    CdInfo.SW.Proprietary = new DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO[CdInfo.SW.InstantNum];
                    for (byte i = 0; i < CdInfo.SW.InstantNum; i++)
                        CdInfo.SW.Proprietary[i] = new DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO();
                }
                if(CdInfo.SW.InstantIndex == null)
                {
                    CdInfo.SW.InstantIndex = new List<byte>();
                }
                if (CdInfo.CS == null)
                {
                    CdInfo.CS = new DEV_CONTROL_DEVICE_CS_INFO();
                }
                if (CdInfo.CS.Instance == null)
                {
                    CdInfo.CS.Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[CdInfo.CS.InstantNum];
                    for (byte i = 0; i < CdInfo.CS.InstantNum; i++)
                        CdInfo.CS.Instance[i] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                }
                if (CdInfo.CS.Proprietary == null)
                {
                    CdInfo.CS.Proprietary = new DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO[CdInfo.CS.InstantNum];
                    for (byte i = 0; i < CdInfo.CS.InstantNum; i++)
                        CdInfo.CS.Proprietary[i] = new DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO();
                }
                if (CdInfo.CS.InstantIndex == null)
                {
                    CdInfo.CS.InstantIndex = new List<byte>();
                }
                if (CdInfo.TEMP == null)
                {
                    CdInfo.TEMP = new DEV_CONTROL_DEVICE_TEMP_INFO();
                }
                if (CdInfo.TEMP.Instance == null)
                {
                    CdInfo.TEMP.Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[CdInfo.TEMP.InstantNum];
                    for (byte i = 0; i < CdInfo.TEMP.InstantNum; i++)
                        CdInfo.TEMP.Instance[i] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                }
                if (CdInfo.TEMP.Proprietary == null)
                {
                    CdInfo.TEMP.Proprietary = new DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO[CdInfo.TEMP.InstantNum];
                    for (byte i = 0; i < CdInfo.TEMP.InstantNum; i++)
                        CdInfo.TEMP.Proprietary[i] = new DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO();
                }
                if (CdInfo.TEMP.InstantIndex == null)
                {
                    CdInfo.TEMP.InstantIndex = new List<byte>();
                }
				// Push-button slots are filled by type: 102 and 116 get four, 115 two, 117 six and
				// 118 eight. The PB array must already exist with at least that many entries,
				// since only null entries are replaced.
				if ((DevType == 102) || (DevType == 116))
                {
                    if (CdInfo.BranelixPbInfo == null)
                    {
                        CdInfo.BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
                    }

                    for (byte i = 0; i < 4; i++)
                    {
                        if (CdInfo.BranelixPbInfo.PB[i] == null)
                        {
                            CdInfo.BranelixPbInfo.PB[i] = new DEV_PB_PARTIAL_INFO();
                        }
                    }
                }
                if (DevType == 115)
                {
                    if (CdInfo.BranelixPbInfo == null)
                    {
                        CdInfo.BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
                    }

                    for (byte i = 0; i < 2; i++)
                    {
                        if (CdInfo.BranelixPbInfo.PB[i] == null)
                        {
                            CdInfo.BranelixPbInfo.PB[i] = new DEV_PB_PARTIAL_INFO();
                        }
                    }
                }
                if (DevType == 117)
                {
                    if (CdInfo.BranelixPbInfo == null)
                    {
                        CdInfo.BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
                    }

                    for (byte i = 0; i < 6; i++)
                    {
                        if (CdInfo.BranelixPbInfo.PB[i] == null)
                        {
                            CdInfo.BranelixPbInfo.PB[i] = new DEV_PB_PARTIAL_INFO();
                        }
                    }
                }
				if((DevType == 118))
				{
					if (CdInfo.BranelixPbInfo == null)
					{
						CdInfo.BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
					}
					
					for (byte i = 0; i < 8; i++)
					{
						if (CdInfo.BranelixPbInfo.PB[i] == null)
						{
							CdInfo.BranelixPbInfo.PB[i] = new DEV_PB_PARTIAL_INFO();
						}
					}
				}
                // Every control-device code, not only the motion ones, gets its CdInfo motion
                // record repaired the same way as types 21 and 22 above. It also gets a 16-entry
                // GoToScene array of zeros.
                if (CdInfo.BRANELIXMultiSensorInfo == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo = new DEV_BRANELIX_MOTION_INFO();
                }

                if (CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo = new DEV_MOTION_INFO_SLAVE();
                }

                if (CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo = new DEV_MOTION_INFO_MASTER();
                }

                if (CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity = new byte[4];
                    for (int i = 0; i < 4; i++)
                    {
                        CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[i] = 0;
                    }
                }

                if (CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.CalibrationFactor == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.CalibrationFactor = new byte[2];
                    for (int i = 0; i < 2; i++)
                    {
                        CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.CalibrationFactor[i] = 0xFF;
                    }
                }

                if (CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel = new int[][] { new int[2], new int[2], new int[2], new int[2], new int[2] };
                    for (int i = 0; i < DEV_MOTION_INFO_MASTER.SwitchOnNum; i++)
                    {
                        CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel[i][0] = 0xFFFF;
                        CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutdoorSwitchOnLevel[i][1] = 0xFF;
                    }
                }

                if (CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.ExternalTrigger == null)
                {
                    CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.ExternalTrigger = new int[DEV_MOTION_INFO_MASTER.ExternalTriggerNum];
                    for (int i = 0; i < DEV_MOTION_INFO_MASTER.ExternalTriggerNum; i++)
                    {
                        CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.ExternalTrigger[i] = 0;
                    }
                }

				if (CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.GoToScene == null)
				{
					CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.GoToScene = new int[16];
					for (int i = 0; i < 16; i++)
					{
						CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.GoToScene[i] = 0;
					}
				}
            }

			// This second chain runs after the first, so some codes are repaired twice over. Type
			// 1 gets its light scene values and then its emergency records. Type 22 gets its
			// motion record and then its TW record, and 104 gets the control-device parts and then
			// the CdInfo TW record.
			if(DevType == 1)
			{
				if(CgEmLightInfo == null)
				{
					CgEmLightInfo = new DEV_CG_EMLIGHT_INFO();
				}

				if(CgBranelixEmLightInfo == null)
				{
					CgBranelixEmLightInfo = new DEV_CG_BRANELIX_EMLIGHT_INFO();
				}
			}
			else if(DevType == 5)
            {
				if(CgConverterInfo == null)
				{
					CgConverterInfo = new DEV_CG_CONVERTER_INFO();
				}
			}
            else if(DevType == 6)
			{
				if(CgLedModuleInfo == null)
				{
					CgLedModuleInfo = new DEV_CG_LED_MODULE_INFO();
				}
			}
            else if(DevType == 7)
			{
				if(CgSwitchInfo == null)
				{
					CgSwitchInfo = new DEV_CG_SWITCH_INFO();
				}
			}
            else if(DevType == 8)
			{
				if(CgCrLightInfo == null)
				{
					CgCrLightInfo = new DEV_CG_CRLIGHT_INFO();
				}
				// If either colour temperature limit is 0, both are reset together, coolest to
				// 0x0001 and warmest to 0xFFFF, so a half-filled pair is never kept.
				if(CgCrLightInfo.TcCoolest == 0 || CgCrLightInfo.TcWarmest == 0)
				{
					CgCrLightInfo.TcCoolest = 0x0001;
					CgCrLightInfo.TcWarmest = 0xFFFF;
				}
				// One byte counter serves the three loops below; each bound is at most 126, so it
				// never wraps.
				byte i = 0;
				if (CgCrLightInfo.RGBChannelColor == null)
				{
					CgCrLightInfo.RGBChannelColor = new byte[6];
					for (i = 0; i < 6; i++) { CgCrLightInfo.RGBChannelColor[i] = 0; }
				}
				if (CgCrLightInfo.RGBActualLev == null)
				{
					CgCrLightInfo.RGBActualLev = new byte[6];
					for (i = 0; i < 6; i++) { CgCrLightInfo.RGBActualLev[i] = 0xFF; }
				}
				if (CgCrLightInfo.SceneColorValues == null)
				{
					// Scene colour values are 126 bytes set to 0xFF. Bytes 112 and
					// 119 then receive RGBWAF_TYPE.
					CgCrLightInfo.SceneColorValues = new byte[126];
					for (i = 0; i < 126; i++) { CgCrLightInfo.SceneColorValues[i] = 0xFF; }
					CgCrLightInfo.SceneColorValues[112] = DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE;
					CgCrLightInfo.SceneColorValues[119] = DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE;
				}
			}
            else if(DevType == 19 || DevType == 20)
			{
				// Codes 19 and 20 need four push-button slots. The PB array must already exist,
				// since only its null entries are replaced.
				if(BranelixPbInfo == null)
				{
					BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
				}
				for(byte i=0;i<4;i++)
				{
					if(BranelixPbInfo.PB[i] == null)
					{
						BranelixPbInfo.PB[i] = new DEV_PB_PARTIAL_INFO();
					}
				}
			}
            else if ((DevType == 22) || (DevType == 23))
			{
				// Only Change_Hour is tested, and MotionTWInfo itself must already exist. When
				// Change_Hour is null, all six schedule arrays are replaced together; a record
				// with Change_Hour present but another array missing is left as it is.
				if (BranelixMultiSensorTwInfo == null)
				{
					BranelixMultiSensorTwInfo = new DEV_BRANELIX_TW_INFO();
				}

				if (BranelixMultiSensorTwInfo.MotionTWInfo.Change_Hour == null)
				{
					BranelixMultiSensorTwInfo.MotionTWInfo.Change_Hour = new int[8];
					BranelixMultiSensorTwInfo.MotionTWInfo.Change_Minute = new int[8];
					BranelixMultiSensorTwInfo.MotionTWInfo.Change_Temperature = new int[8];
					BranelixMultiSensorTwInfo.MotionTWInfo.BC_Change_Hour = new int[8][] { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };
					BranelixMultiSensorTwInfo.MotionTWInfo.BC_Change_Minute = new int[8][] { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };
					BranelixMultiSensorTwInfo.MotionTWInfo.BC_Change_Temperature = new int[8][] { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };

					for (int i = 0; i < 8; i++)
					{
						BranelixMultiSensorTwInfo.MotionTWInfo.Change_Hour[i] = 255;
						BranelixMultiSensorTwInfo.MotionTWInfo.Change_Minute[i] = 255;
						BranelixMultiSensorTwInfo.MotionTWInfo.Change_Temperature[i] = 255;
					}

					// The eight plain entries hold 255. Each row of the 8 by 8 tables is copied
					// from DEV_MOTION_INFO_TW.Default_ColorTemperature, for as many rows as
					// ColorSceneString has entries, which must be at most 8.
					for (int i = 0; i < DEV_MOTION_INFO_TW.ColorSceneString.Length; i++)
					{
						for (int j = 0; j < 8; j++)
						{
							BranelixMultiSensorTwInfo.MotionTWInfo.BC_Change_Hour[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Hour;
							BranelixMultiSensorTwInfo.MotionTWInfo.BC_Change_Minute[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Minute;
							BranelixMultiSensorTwInfo.MotionTWInfo.BC_Change_Temperature[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Temperature;
						}
					}
				}

			}
			else if (DevType == 104)
			{
				// Same rebuild as above, applied to the control-device copy. CdInfo cannot be null
				// here, because 104 lies in 100 to 253 and the first chain already created it.
				if (CdInfo.BRANELIXMultiSensorTWInfo == null)
				{
					CdInfo.BRANELIXMultiSensorTWInfo = new DEV_BRANELIX_TW_INFO();
				}

				if (CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Hour == null)
				{
					CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Hour = new int[8];
					CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Minute = new int[8];
					CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Temperature = new int[8];
					CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.BC_Change_Hour = new int[8][] { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };
					CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.BC_Change_Minute = new int[8][] { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };
					CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.BC_Change_Temperature = new int[8][] { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };

					for (int i = 0; i < 8; i++)
					{
						CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Hour[i] = 255;
						CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Minute[i] = 255;
						CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.Change_Temperature[i] = 255;
					}

					for (int i = 0; i < DEV_MOTION_INFO_TW.ColorSceneString.Length; i++)
					{
						for (int j = 0; j < 8; j++)
						{
							CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.BC_Change_Hour[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Hour;
							CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.BC_Change_Minute[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Minute;
							CdInfo.BRANELIXMultiSensorTWInfo.MotionTWInfo.BC_Change_Temperature[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Temperature;
						}
					}
				}
			}
		}

		/// <summary>
		/// A value of 0 gives ": ECG   ?" and any other value gives its number, so 5 gives ": ECG
		/// 5".
		/// </summary>
		private static string CreateEcgNumDisplayString(byte ecg)
		{
			if (ecg == 0)
				return ": ECG   ?";
            else
                return ": ECG " + ecg.ToString();
        }

		/// <summary>
		/// Maps an instance type code to a label and passes event_info to the matching decoder for
		/// types 1, 3, 4 and 15. Types 0 and 2 get a label alone, and every other code gives "
		/// Unknown Type".
		/// </summary>
		public static string GetDaliInstanceEventString(int type, int event_info)
		{
			string str = "";
			switch (type)
			{
				case 0:     // Generic Input
					str = "  Generic Input:";
					break;
				case 1:     // Push Button
					str = "  Push Button:" + GetDaliPbEventString(event_info);
					break;
				case 2:     //Slider
					str = "  Slider:";
					break;
				case 3:     // Motion Sensor
					str = "  Motion Sensor:" + GetDaliMsEventString(event_info);
					break;
				case 4:     // Light Sensor
					// The raw value is shifted left by the LightResolution setting minus 10, so a
					// setting of 12 multiplies by 4 and 100 becomes 400. C# masks an int shift
					// count to its low five bits, so a setting below 10 does not shift right.
					str = "  Light Sensor:" + GetDaliLsEventString((event_info << (DALI_KNX_Gateway_DcaApp.Properties.Settings.Default.LightResolution - 10)));
					break;
				case 15:    // Temperature Sensor
					// Temperature is event_info times 0.2 minus 20, so 150 gives 10 and 0 gives
					// -20. The result stays a double when passed on.
					str = "  Temperature Sensor:" + GetDaliTempEventString(((event_info * 0.1 * 2) - 20));
					break;
				default:
					str = "  Unknown Type";
					break;
			}
			return str;
		}

		/// <summary>
		/// Only the listed event codes have a name. Any other code, such as 0x03, gives "
		/// Unknown Event".
		/// </summary>
		public static string GetDaliPbEventString(int event_info)
		{
			string str = "";
			switch (event_info)
			{
				case 0x00: //Released
					str = "    Released";
					break;
				case 0x01: // Pressed
					str = "    Pressed";
					break;
				case 0x02: // Short Press
					str = "    Short Press";
					break;
				case 0x05:
					str = "    Double Press";
					break;
				case 0x09:
					str = "    Long Press Start";
					break;
				case 0x0B:
					str = "    Long Press Repeat";
					break;
				case 0x0C:
					str = "    Long Press Stop";
					break;
				case 0x0E:
					str = "    Free";
					break;
				case 0x0F:
					str = "    Stuck";
					break;
				default:
					str = "    Unknown Event";
					break;
			}
			return str;
		}

		/// <summary>
		/// Only the low three bits decide the result, so 0x0C and 0x04 both give "  Still Vacant".
		/// Low bits of 1 or 5 have no name and give "  Unknown Event".
		/// </summary>
		public static string GetDaliMsEventString(int event_info)
		{
			string str = "";
			if ((event_info & 0x07) == 0x04) { // Still Vacant
				str = "  Still Vacant";
			}
			else if ((event_info & 0x07) == 0x06) // Still Occupied No Movement
            {
				str = "  Still Occupied No Movement";
			}
			else if ((event_info & 0x07) == 0x07) // Still Occupied Movement
            {
				str = "  Still Occupied Movement";
			}
			else if ((event_info & 0x07) == 0x00) // Vacant
            {
				str = "  Vacant";
			}
			else if ((event_info & 0x07) == 0x02) // Occupied No Movement
            {
				str = "  Occupied No Movement";
			}
			else if ((event_info & 0x07) == 0x03) // Occupied Movement
            {
				str = "  Occupied Movement";
			}
			else
				str = "  Unknown Event";
			return str;
		}

		public static string GetDaliLsEventString(int event_info)
		{
			// Appends the integer as given; any scaling is done by the caller.
			return "   Lux " + event_info;
		}

		public static string GetDaliTempEventString(double event_info)
		{
			// Concatenation formats the double with the current culture, so the decimal separator
			// depends on system settings.
			return event_info + " ℃";
		}

		/// <summary>
		/// Each known failure code looks up its text by key in the language dictionary, with an
		/// English text as second argument. Codes 0, 4 and 7, anything above 11, and negative codes
		/// all fall to the "Unknown" entry.
		/// </summary>
		public static string GetDaliAddressingFailedString(int type)
		{
			string str = "";
			switch (type)
			{
				case 1:// Dali Addr Conflict
					str = XmlLangDictionary.Get("DiscoveryError4", "Dali Address Conflict");
					break;
				case 2:// Addressing Address Program Failed
					str = XmlLangDictionary.Get("DiscoveryError1", "Addressing Program Address Failed");
					break;
				case 3:// Addressing Proceduce Error
					str = XmlLangDictionary.Get("DiscoveryError9", "Addressing Procedure Error");
					break;
				case 5:// Dali Bus Locked
					str = XmlLangDictionary.Get("BusLocked", "Dali Bus Locked");
					break;
				case 6:// Dali Bus Error
					str = XmlLangDictionary.Get("BusError", "Dali Bus Error");
					break;
				case 8:// Addressing Compare Error
					str = XmlLangDictionary.Get("DiscoveryError5", "Addressing Compare Error");
					break;
				case 9:// Addressing Compare Endless Loop
					str = XmlLangDictionary.Get("DiscoveryError7", "Addressing Compare Endless Loop");
					break;
				case 10:// Dali Device Number Exceed Than 64
					str = XmlLangDictionary.Get("DiscoveryError2", "Dali Device Number Exceed Than 64");
					break;
				case 11:// Addressing Randomize Failed
					str = XmlLangDictionary.Get("DiscoveryError8", "Addressing Randomize Failed");
					break;
				default:
					str = XmlLangDictionary.Get("Unknown", "Unknown");
					break;
			}

			return str;
		}
    }

}
