namespace System.IO.DaliInfo
{
    public static class Constant
    {
        /// <summary>
        /// Units on one DALI bus, short addresses 0 to 63; every DaliInfo table has this many
        /// entries.
        /// </summary>
        public const int CONST_DALI_MAX_ECG_NUM = 64;
    }
}
