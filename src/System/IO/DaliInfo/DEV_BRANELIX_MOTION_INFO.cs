/*
 * Pairs a slave and a master motion settings object, both created in the constructor, and turns
 * the slave's target into a short label.
 */
using System;

namespace System.IO.DaliInfo
{
    [Serializable]
    public class DEV_BRANELIX_MOTION_INFO
    {
        public DEV_BRANELIX_MOTION_INFO()
        {
            this.MotionSlaveInfo = new DEV_MOTION_INFO_SLAVE();

            this.MotionMasterInfo = new DEV_MOTION_INFO_MASTER();
        }
        public DEV_MOTION_INFO_SLAVE MotionSlaveInfo;

        public DEV_MOTION_INFO_MASTER MotionMasterInfo;

        public string GroupToString()
        {
            string Result = "*";

            // Targets 0 to 15 print as the number and anything else as "BC", so the default target
            // 0x10 gives "BC".
            if (this.MotionSlaveInfo.TargetAddress < 16)
            {

                Result = (this.MotionSlaveInfo.TargetAddress).ToString();

            }
            else
            {

                Result = "BC";
            }
        
            return Result;
        }

        public static void Ms_GenerateString()
        {
            DEV_MOTION_INFO_SLAVE.GenerateString();
        }
    }
}
