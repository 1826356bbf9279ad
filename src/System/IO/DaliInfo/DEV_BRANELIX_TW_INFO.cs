/*
 * Wraps one DEV_MOTION_INFO_TW settings object, which the constructor creates.
 */
using System;

namespace System.IO.DaliInfo
{
    [Serializable]
    public class DEV_BRANELIX_TW_INFO
    {
        public DEV_BRANELIX_TW_INFO()
        {
            this.MotionTWInfo = new DEV_MOTION_INFO_TW();
        }

        public DEV_MOTION_INFO_TW MotionTWInfo;
    }
}
