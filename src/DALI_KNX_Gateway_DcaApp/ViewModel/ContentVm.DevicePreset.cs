/*
 * Fills in per-address device records in DaliInfo.DevInfo after a device is found on the DALI bus:
 * color capability and default scene colors for control gear, an article number read from the
 * device's memory, and per-article instance layouts for control devices. DeviceParameterPreSetting
 * drives the process. It queries color features, then calls DaliInfoReadArticleNum, then uses the
 * resulting ArticleNum and DevType to fill the instance lists. For push-button layouts it also
 * calls DaliInstanceInfoWrite to disable the listed instances on the device. All bus traffic goes
 * through Comm.ConnectedComm, so with no connection every reply counts as missing, and each query
 * overwrites the shared Answer field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Windows.Data;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
    public partial class ContentVm : INotifyPropertyChanged
    {
        /// <summary>
        /// Reads a three-byte article number from the device's memory into
        /// DevInfo[addrIdx].ArticleNum. isControlGearOp picks whether the commands go out as
        /// control-gear standard commands or as control-device commands at the same address.
        /// </summary>
        public void DaliInfoReadArticleNum(byte addrIdx, bool isControlGearOp)
        {
            // Holds the three bytes most significant first, in the order the device returns them;
            // a byte whose read gets no normal answer stays 0.
            byte[] RDData = new byte[3];

            // DevType is compared against both daliDev and DEV_TYPE values; any other type,
            // including plain control gear, skips the read and keeps its current ArticleNum.
            if (DaliInfo.DevInfo[addrIdx].DevType == (byte)daliDev.DALI_Control_Device_Dynamic || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.SwitchingModule_RC8
                || DaliInfo.DevInfo[addrIdx].DevType == (byte)daliDev.DALI_Control_Device_Led_Panel || DaliInfo.DevInfo[addrIdx].DevType == (byte)daliDev.DALI_Control_Device_Push_Button
                || DaliInfo.DevInfo[addrIdx].DevType == (byte)daliDev.DALI_Control_Device_Led_Panel_NW || DaliInfo.DevInfo[addrIdx].DevType == (byte)daliDev.DALI_Control_Device_Multi_Sensor_Master_BRANELIX
                || DaliInfo.DevInfo[addrIdx].DevType == (byte)daliDev.DALI_Control_Device_Dynamic_BRANELIX_PICO || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_4PB_LinearAndColor
                || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_8PB_SepcialFunction_BRANELIX || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_multi_BRANELIX
                || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_8PB)
            {
                // ArticleNum 0 means not yet read, so a nonzero value from an earlier successful
                // read skips all bus traffic here.
                if(DaliInfo.DevInfo[addrIdx].ArticleNum == 0)
                {
                    // In DALI, DTR1 selects the memory bank (0x00) and DTR0 the starting location
                    // (0x06); both must be set before the reads below.
                    if (isControlGearOp)
                    {
                        Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addrIdx, CGStdCmd.SetDtr1, 0x00);
                        Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addrIdx, CGStdCmd.SetDtr0, 0x06);
                    }        
                    else
                    {
                        Comm.ConnectedComm?.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.SetDtr1, 0x00);
                        Comm.ConnectedComm?.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.SetDtr0, 0x06);
                    }    

                    // The same ReadMemoryLocation is sent three times without resetting DTR0,
                    // relying on the device advancing its location after each read as DALI memory
                    // reads do, so the bytes come from locations 6, 7 and 8.
                    for (int rdDataIndex = 0; rdDataIndex < 3; rdDataIndex++)
                    {
                        if (isControlGearOp)
                        {
                            Answer = Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addrIdx, CGStdCmd.ReadMemoryLocation, 0x00);
                            MainWindowVm.Log.WritingLog("Addr" + addrIdx + ",DaliInfoReadArticleNum_CG_ReadMemoryLocation" + rdDataIndex, "AnswerType: " + Answer?.AnswerType);
                            if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                            {
                                MainWindowVm.Log.WritingLog("Addr" + addrIdx + ",DaliInfoReadArticleNum_CG_ReadMemoryLocation" + rdDataIndex, "AnswerData: " + Answer.AnswerData[0]);
                                RDData[rdDataIndex] = Answer.AnswerData[0];
                            }
                        }     
                        else
                        {
                            Answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.ReadMemoryLocation, 0x00);
                            MainWindowVm.Log.WritingLog("Addr" + addrIdx + ",DaliInfoReadArticleNum_CD_ReadMemoryLocation" + rdDataIndex, "AnswerType: " + Answer?.AnswerType);
                            if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                            {
                                MainWindowVm.Log.WritingLog("Addr" + addrIdx + ",DaliInfoReadArticleNum_CD_ReadMemoryLocation" + rdDataIndex, "AnswerData: " + Answer.AnswerData[0]);
                                RDData[rdDataIndex] = Answer.AnswerData[0];
                            }
                        }
                    }
                    // Assembles the bytes big-endian: 0x01, 0x02, 0x03 give 0x010203 = 66051. If
                    // every read failed the result is 0, so the next call reads again.
                    DaliInfo.DevInfo[addrIdx].ArticleNum = RDData[2] | (RDData[1] << 8) | (RDData[0] << 16);
                    
                    // Values above five digits are brought back into range by subtracting ArticleNumBase
                    // and dividing by 10. This runs before DeviceParameterPreSetting compares
                    // ArticleNum against its known article numbers.
                    if (DaliInfo.DevInfo[addrIdx].ArticleNum > 99999)
                    {
                        DaliInfo.DevInfo[addrIdx].ArticleNum = (DaliInfo.DevInfo[addrIdx].ArticleNum - ArticleNumBase) / 10;
                    }
                    MainWindowVm.Log.WritingLog("AddressBaseInfoReceiveAndDisplay", "addr" + addrIdx + ", read article number finish");
                }
            }
        }

        /// <summary>
        /// Prepares a newly found device's record: for control gear whose TypeFeature is 0 or 223
        /// it queries color features and seeds default scene color values, then reads the article
        /// number and rebuilds the control-device instance lists from ArticleNum or DevType.
        /// DevType must already be set, since every branch keys on it.
        /// </summary>
        private void DeviceParameterPreSetting(byte addrIdx)
        {
            int i;

            if (DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.ControlGear)
            {
                // Only these two values trigger the query; 128 is stored whenever the reply is
                // missing, throws or reports neither capability, so such a device is not queried
                // again on later calls.
                if (DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature == 223
                    || DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature == 0)
                {
                    try
                    {
                        Answer = Comm.ConnectedComm?.WriteToCGColorLight((CGAddr)addrIdx, cg_cr_cmd.QueryColorTypeFeatures, 0x00);
                        MainWindowVm.Log.WritingLog("Addr" + addrIdx + ",DeviceParameterPreSetting_QueryColorTypeFeatures", "AnswerType: " + Answer?.AnswerType);
                        if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                        {
                            MainWindowVm.Log.WritingLog("Addr" + addrIdx + ",DeviceParameterPreSetting_QueryColorTypeFeatures", "AnswerData: " + Answer?.AnswerData[0]);
                            // Neither the TC_CAPABLE nor the RGBWAF_NUM bit set is recorded as
                            // 128, the same as a missing answer.
                            if((Answer.AnswerData[0] & DEV_CG_CRLIGHT_INFO.TC_CAPABLE) == 0 && (Answer.AnswerData[0] & DEV_CG_CRLIGHT_INFO.RGBWAF_NUM) == 0)
                            {
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature = 128;
                            }
                            else
                            {
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature = Answer.AnswerData[0];
                            }
                            
                        }
                        else
                        {
                            DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature = 128;
                        }
                        // Color-temperature capable gear gets fixed physical limits 153 and 370
                        // before the scene loop, because entries 16 and 17 below copy
                        // PhysTcCoolest.
                        if ((DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature & DEV_CG_CRLIGHT_INFO.TC_CAPABLE) != 0)
                        {
                            DaliInfo.DevInfo[addrIdx].CgCrLightInfo.PhysTcCoolest = 153;
                            DaliInfo.DevInfo[addrIdx].CgCrLightInfo.PhysTcWarmest = 370;
                        }
                        // Seeds 18 scene entries of 7 bytes each (indices 0 to 125). Byte 0 of
                        // each entry holds the color type, with TC taking precedence over RGBWAF.
                        // For most entries, bytes 1 to 4 are written only in the mask case, where
                        // they get 255.
                        for (i = 0; i < 18; i++)
                        {
                            if ((DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature & DEV_CG_CRLIGHT_INFO.TC_CAPABLE) != 0)
                            {
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i] = DEV_CG_CRLIGHT_INFO.TC_TYPE;
                            }
                            else if ((DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature & DEV_CG_CRLIGHT_INFO.RGBWAF_NUM) != 0)
                            {
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i] = DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE;
                            }
                            else
                            {
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i] = DEV_CG_CRLIGHT_INFO.MASK_TYPE;
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 1] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 2] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 3] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 4] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                            }

                            // Entries 16 and 17 also get color values: TC gear stores
                            // PhysTcCoolest as two bytes, low byte first (153 gives 0x99, 0x00),
                            // and RGBWAF gear gets 255 in bytes 1 to 4.
                            if (i == 16 || i == 17)
                            {
                                if ((DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature & DEV_CG_CRLIGHT_INFO.TC_CAPABLE) != 0)
                                {
                                    DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 1] = (byte)(DaliInfo.DevInfo[addrIdx].CgCrLightInfo.PhysTcCoolest & 0xFF);
                                    DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 2] = (byte)(DaliInfo.DevInfo[addrIdx].CgCrLightInfo.PhysTcCoolest >> 8);
                                }
                                else if ((DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature & DEV_CG_CRLIGHT_INFO.RGBWAF_NUM) != 0)
                                {
                                    DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 1] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                    DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 2] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                    DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 3] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                    DaliInfo.DevInfo[addrIdx].CgCrLightInfo.SceneColorValues[7 * i + 4] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any exception during the query or the seeding marks the device as 128,
                        // and scene entries written before the exception stay as they are.
                        DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature = 128;
                    }
                }
            }

            // Control gear (DevType below 100) and the combined input-device type are read with
            // control-gear commands; everything else uses control-device commands.
            DaliInfoReadArticleNum(addrIdx, (DaliInfo.DevInfo[addrIdx].DevType < 100 || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd));

            // The lists are recreated on every call, so running the presetting again for the same
            // address does not append duplicate indices.
            DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex = new List<byte>();
            DaliInfo.DevInfo[addrIdx].CdInfo.SW.InstantIndex = new List<byte>();
            DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantIndex = new List<byte>();
            DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantIndex = new List<byte>();
            DaliInfo.DevInfo[addrIdx].CdInfo.CS.InstantIndex = new List<byte>();

            // These sensor articles each get one motion instance at index 0 and one light instance
            // at index 1; across the four blocks they differ only in how many
            // MotionMultiSensitivity entries, from one to four, are cleared.
            if (DaliInfo.DevInfo[addrIdx].ArticleNum == 93068 || DaliInfo.DevInfo[addrIdx].ArticleNum == 93846 || DaliInfo.DevInfo[addrIdx].ArticleNum == 93847
                || DaliInfo.DevInfo[addrIdx].ArticleNum == 93908)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[0] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantIndex.Add(1);
            }

            if (DaliInfo.DevInfo[addrIdx].ArticleNum == 93848)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[0] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[1] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantIndex.Add(1);
            }

            if (DaliInfo.DevInfo[addrIdx].ArticleNum == 93845)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[0] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[1] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[2] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantIndex.Add(1);
            }
            if (DaliInfo.DevInfo[addrIdx].ArticleNum == 93377 || DaliInfo.DevInfo[addrIdx].ArticleNum == 93849)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[0] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[1] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[2] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.MotionMultiSensitivity[3] = 0;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.MS.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.LS.InstantIndex.Add(1);
            }

            // In each push-button layout, InstantNum is set to 2, 4, 6 or 8 and indices 0 to
            // InstantNum-1 are added, then those instances are disabled on the device through
            // DaliInstanceInfoWrite. Either the article number or the DevType alone selects a
            // layout.
            if (DaliInfo.DevInfo[addrIdx].ArticleNum == 93825 || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_4PB_LinearAndColor)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum = 2;
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(1);
                DaliInstanceInfoWrite(addrIdx, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex, 
                    DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance, DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance);
            }

            if (DaliInfo.DevInfo[addrIdx].ArticleNum == (int)DEV_ARTICLE_NUMBER.DIVA_TW_BRANELIX_TP_4P_UP35 ||
                DaliInfo.DevInfo[addrIdx].ArticleNum == (int)DEV_ARTICLE_NUMBER.DIVA_TW_BRANELIX_TP_4P_UP35_II || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_8PB_SepcialFunction_BRANELIX)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum = 4;
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(1);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(2);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(3);
                DaliInstanceInfoWrite(addrIdx, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex,
                    DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance, DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance);
            }

            if (DaliInfo.DevInfo[addrIdx].ArticleNum == (int)DEV_ARTICLE_NUMBER.DIVA_TW_BRANELIX_TP_6P_UP35 ||
                DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_multi_BRANELIX)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum = 6;
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(1);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(2);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(3);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(4);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(5);
                DaliInstanceInfoWrite(addrIdx, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex,
                    DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance, DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance);
            }

            if (DaliInfo.DevInfo[addrIdx].ArticleNum == (int)DEV_ARTICLE_NUMBER.DIVA_TW_BRANELIX_TP_8P_UP35 ||
                DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.InputDevice_8PB)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum = 8;
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(0);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(1);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(2);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(3);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(4);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(5);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(6);
                DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex.Add(7);
                DaliInstanceInfoWrite(addrIdx, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantNum, DaliInfo.DevInfo[addrIdx].CdInfo.PB.InstantIndex, 
                    DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance, DaliInfo.DevInfo[addrIdx].CdInfo.PB.Instance);
            }

            // The switching-module layout gets one SW instance at index 0 and, unlike the
            // push-button layouts, sends nothing to the device.
            if (DaliInfo.DevInfo[addrIdx].ArticleNum == 93807 || DaliInfo.DevInfo[addrIdx].DevType == (byte)DEV_TYPE.SwitchingModule_RC8)
            {
                DaliInfo.DevInfo[addrIdx].CdInfo.SW.InstantNum = 1;
                DaliInfo.DevInfo[addrIdx].CdInfo.SW.InstantIndex.Add(0);
            }
        }

        /// <summary>
        /// Sends Disable_Instance for each index in instantindex, in list order, to the given
        /// control-device address. It sends nothing when instanceNum is 0 or differs from the list
        /// length, for example if more than one push-button block appended to the same list.
        /// </summary>
        private void DaliInstanceInfoWrite(byte addrIdx, byte instanceNum, List<byte> instantindex, DEV_CONTROL_DEVICE_INSTANT_INFO[] instanceInfo, DEV_CONTROL_DEVICE_INSTANT_INFO[] instanceInfoBackup)
        {
            if (instanceNum != 0 && instanceNum == instantindex.Count)
            {
                for (byte ii = 0; ii < instanceNum; ii++)
                {
                    Comm.ConnectedComm?.WriteToCDInsStandard((CDAddr)addrIdx, CDInsCmd.Disable_Instance, instantindex[ii]);
                }
            }
        }

        /// <summary>
        /// Reads the device's major and minor version bytes from memory bank 0, starting at
        /// location 0x09, and stores them in DevInfo[devIndex]. isControlGearOp selects
        /// control-gear or control-device commands, as in DaliInfoReadArticleNum.
        /// </summary>
        private void DaliInfoReadVersionNum(byte devIndex, bool isControlGearOp)
        {
            // 0xFF is stored for any byte whose read returns no normal answer, including when
            // there is no connection.
            byte DevMajorVersion = 0xFF;
            byte DevMinorVersion = 0xFF;

            if (isControlGearOp)
            {
                Comm.ConnectedComm?.WriteToCGStandard((CGAddr)devIndex, CGStdCmd.SetDtr1, 0x00);
                Comm.ConnectedComm?.WriteToCGStandard((CGAddr)devIndex, CGStdCmd.SetDtr0, 0x09);

                // The two reads go back to back with no DTR change, so the first returns the major
                // version at 0x09 and the second the minor version from the next location the
                // device advanced to.
                Answer = Comm.ConnectedComm?.WriteToCGStandard((CGAddr)devIndex, CGStdCmd.ReadMemoryLocation, 0x00);
                if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DevMajorVersion = Answer.AnswerData[0];
                }
                Answer = Comm.ConnectedComm?.WriteToCGStandard((CGAddr)devIndex, CGStdCmd.ReadMemoryLocation, 0x00);
                if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DevMinorVersion = Answer.AnswerData[0];
                }
            }
            else
            {
                Comm.ConnectedComm?.WriteToCDDevice((CDAddr)devIndex, CDDevCmd.SetDtr1, 0x00);
                Comm.ConnectedComm?.WriteToCDDevice((CDAddr)devIndex, CDDevCmd.SetDtr0, 0x09);

                Answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)devIndex, CDDevCmd.ReadMemoryLocation, 0x00);
                if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DevMajorVersion = Answer.AnswerData[0];
                }
                Answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)devIndex, CDDevCmd.ReadMemoryLocation, 0x00);
                if (Answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DevMinorVersion = Answer.AnswerData[0];
                }
            }
            // Both fields are written on every call, so a failed read replaces any earlier version
            // with 0xFF.
            DaliInfo.DevInfo[devIndex].DevMajorVersion = DevMajorVersion;
            DaliInfo.DevInfo[devIndex].DevMinorVersion = DevMinorVersion;
        }
    }
}
