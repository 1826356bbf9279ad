/*
 * Sends standard DALI control-gear commands, and underlies the device-type classes, which reuse
 * WriteToCGStandardAsync to load DTRs and enable their device type. A call looks the command up in
 * DaliCgStdCmd and takes one of three routes. Special rows go out unaddressed, with value as their
 * second byte. Addressed rows that use DTR0 first recurse once to send Set DTR0, then get their
 * address byte from GenerateDaliCgAddress. Reserved_133 leaves through a separate send method.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    /// <summary>
    /// The base of the four device-type classes, which send their Set DTR0, Set DTR1, Set DTR2 and
    /// Enable Device Type frames through WriteToCGStandardAsync. Those are special rows in this
    /// table, so a change to the special branch changes every extended-command send.
    /// DaliCmdCgColorLight relies on that branch's byte cast when it passes value &gt;&gt; 8 and
    /// value &gt;&gt; 16, and the other classes pass a daliDev value as the Enable Device Type
    /// byte. Rows are matched on the CGStdCmd value, so a new member needs its own row.
    /// </summary>
    public class DaliCmdCgStd : DaliCmd
    {
        /// <summary>
        /// Hands the transport to DaliCmd. The only other data is the static table, so every
        /// instance sends the same command set.
        /// </summary>
        public DaliCmdCgStd(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Synchronous form. AsyncContext.Run runs the asynchronous send on a context of its own
        /// and blocks the caller until it returns, including the extra Set DTR0 frame for DTR-using
        /// commands. All routing lives in the asynchronous form.
        /// </summary>
        public DaliAnswer WriteToCGStandard(byte busNo, CGAddr addr, CGStdCmd cmd, uint value = 0)
        {
            // Run returns the lambda's result, so the caller gets the DaliAnswer of the final
            // frame. The answer of any DTR frame sent along the way is not visible here.
            return AsyncContext.Run(async () => await WriteToCGStandardAsync(busNo, addr, cmd, value));
        }

        /// <summary>
        /// Routes by the row's flags, not by where the enum value falls. Example,
        /// StoreDtrAsMaxLevel with value 200: the row is addressed and uses DTR, so the method
        /// first calls itself with SetDtr0 and 200, which takes the special branch and sends opcode
        /// 0xA3 with byte 200. Then the address byte is built and code 0x2A is sent.
        /// QueryActualLevel skips the DTR step, and its value is never sent. Terminate with the
        /// default value sends 0xA1 followed by 0.
        /// </summary>
        public async Task<DaliAnswer> WriteToCGStandardAsync(byte busNo, CGAddr addr, CGStdCmd cmd, uint value = 0)
        {
            // cmdAddr is the row's first byte: the 0x01 selector, 0x00 for Reserved_133, or a
            // special opcode such as 0xA3. cmdCode is its second byte, and needAnswer and
            // needRepeat are handed unchanged to the send call. Scene and group rows add the
            // number to a base code: GoToScene5 is 0x15, AddToGroup12 is 0x6C, and
            // QuerySceneLevel10 is 0xBA.
            FindCmdDetails(DaliCgStdCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            // A second lookup of the same row, for the Addressed and UsesDtr flags that
            // FindCmdDetails does not hand out. The unaddressed rows are the block from Terminate
            // to SetDtr2, and value, cut to its low byte, is their only payload. A 24-bit search
            // address 0x123456 therefore needs three calls: SetSearchAddressH with 0x12,
            // SetSearchAddressM with 0x34 and SetSearchAddressL with 0x56. Passing 0x123456 to the
            // H call sends 0x56. Compare is the one special row with the answer flag set.
            var details = FindCmd(DaliCgStdCmd, (int)cmd);
            // Special commands ignore addr: the first byte is their opcode, the second the value.
            if (!details.Addressed)
                return await SendCgCmd(busNo, cmdAddr, (byte)value, needAnswer, needRepeat);

            // ReadMemoryLocation is not marked: DTR0 is the location, which counts up over reads.
            if (details.UsesDtr)
            {
                // The recursion is one level deep: SetDtr0 is a special row, so the nested call
                // returns from the special branch and never comes back here. Its byte cast keeps
                // the low 8 bits, so 300 (0x12C) loads DTR0 with 44 (0x2C); addr is passed but not
                // used there. The DTR frame is awaited before the store command so the value is in
                // place when the command arrives, and its answer is dropped. The rows with this
                // flag are the StoreDtrAs commands, StoreDtrAsShortAddr included.
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr0, value);
            }

            // Reached only for addressed rows, after any DTR write. cmdAddr enters as the row's
            // first byte, and GenerateDaliCgAddress updates it by ref from addr, so one row serves
            // any target. The device-type classes call it the same way with their own rows, all of
            // which start at 0x01.
            GenerateDaliCgAddress(addr, ref cmdAddr);
            // Reserved_133 is addressed but leaves through a separate send method that takes
            // needAnswer and no repeat flag. Its row has no flag set beyond Addressed, and it
            // reaches GenerateDaliCgAddress with 0x00 where the other addressed rows pass 0x01.
            if (cmd == CGStdCmd.Reserved_133)
                return await SendBranelixCmd(busNo, cmdAddr, cmdCode, needAnswer);
            // All other addressed commands end here with the row's code and flags. Reset,
            // IdentifyDevice and the store, scene-removal and group rows carry the repeat flag.
            // The queries from QueryContentDtr0 to ReadMemoryLocation carry the answer flag, and
            // the plain level and scene recalls carry neither. For any addressed row without the
            // DTR flag, value is never sent.
            return await SendCgCmd(busNo, cmdAddr, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// Lookup is by the enum value. Addressed rows carry the selector bit 0x01 (Reserved_133,
        /// a vendor command, carries none); special rows carry their opcode and 0x00.
        /// </summary>
        public static readonly DaliCmdT[] DaliCgStdCmd =
        {
            new DaliCmdT((int)CGStdCmd.Off, "Control Gear:  Standard:  Off", 0x01, 0x00, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.RecallMaxLevel, "Control Gear:  Standard:  Recall Max Level", 0x01, 0x05, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.RecallMinLevel, "Control Gear:  Standard:  Recall Min Level", 0x01, 0x06, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene0, "Control Gear:  Standard:  Go To Scene 0", 0x01, 0x10, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene1, "Control Gear:  Standard:  Go To Scene 1", 0x01, 0x11, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene2, "Control Gear:  Standard:  Go To Scene 2", 0x01, 0x12, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene3, "Control Gear:  Standard:  Go To Scene 3", 0x01, 0x13, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene4, "Control Gear:  Standard:  Go To Scene 4", 0x01, 0x14, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene5, "Control Gear:  Standard:  Go To Scene 5", 0x01, 0x15, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene6, "Control Gear:  Standard:  Go To Scene 6", 0x01, 0x16, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene7, "Control Gear:  Standard:  Go To Scene 7", 0x01, 0x17, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene8, "Control Gear:  Standard:  Go To Scene 8", 0x01, 0x18, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene9, "Control Gear:  Standard:  Go To Scene 9", 0x01, 0x19, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene10, "Control Gear:  Standard:  Go To Scene 10", 0x01, 0x1A, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene11, "Control Gear:  Standard:  Go To Scene 11", 0x01, 0x1B, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene12, "Control Gear:  Standard:  Go To Scene 12", 0x01, 0x1C, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene13, "Control Gear:  Standard:  Go To Scene 13", 0x01, 0x1D, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene14, "Control Gear:  Standard:  Go To Scene 14", 0x01, 0x1E, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.GoToScene15, "Control Gear:  Standard:  Go To Scene 15", 0x01, 0x1F, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.Reset, "Control Gear:  Standard:  Reset", 0x01, 0x20, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.IdentifyDevice, "Control Gear:  Standard:  Identify Device", 0x01, 0x25, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsMaxLevel, "Control Gear:  Standard:  Store DTR As Max Level", 0x01, 0x2A, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsMinLevel, "Control Gear:  Standard:  Store DTR As Min Level", 0x01, 0x2B, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsSysFailLevel, "Control Gear:  Standard:  Store DTR As System Failure Level", 0x01, 0x2C, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsPowerOnLevel, "Control Gear:  Standard:  Store DTR As Power On Level", 0x01, 0x2D, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsFadeTime, "Control Gear:  Standard:  Store DTR As Fade Time", 0x01, 0x2E, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsFadeRate, "Control Gear:  Standard:  Store DTR As Fade Rate", 0x01, 0x2F, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene0, "Control Gear:  Standard:  Store DTR As Scene 0", 0x01, 0x40, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene1, "Control Gear:  Standard:  Store DTR As Scene 1", 0x01, 0x41, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene2, "Control Gear:  Standard:  Store DTR As Scene 2", 0x01, 0x42, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene3, "Control Gear:  Standard:  Store DTR As Scene 3", 0x01, 0x43, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene4, "Control Gear:  Standard:  Store DTR As Scene 4", 0x01, 0x44, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene5, "Control Gear:  Standard:  Store DTR As Scene 5", 0x01, 0x45, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene6, "Control Gear:  Standard:  Store DTR As Scene 6", 0x01, 0x46, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene7, "Control Gear:  Standard:  Store DTR As Scene 7", 0x01, 0x47, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene8, "Control Gear:  Standard:  Store DTR As Scene 8", 0x01, 0x48, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene9, "Control Gear:  Standard:  Store DTR As Scene 9", 0x01, 0x49, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene10, "Control Gear:  Standard:  Store DTR As Scene 10", 0x01, 0x4A, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene11, "Control Gear:  Standard:  Store DTR As Scene 11", 0x01, 0x4B, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene12, "Control Gear:  Standard:  Store DTR As Scene 12", 0x01, 0x4C, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene13, "Control Gear:  Standard:  Store DTR As Scene 13", 0x01, 0x4D, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene14, "Control Gear:  Standard:  Store DTR As Scene 14", 0x01, 0x4E, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsScene15, "Control Gear:  Standard:  Store DTR As Scene 15", 0x01, 0x4F, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene0, "Control Gear:  Standard:  Remove From Scene 0", 0x01, 0x50, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene1, "Control Gear:  Standard:  Remove From Scene 1", 0x01, 0x51, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene2, "Control Gear:  Standard:  Remove From Scene 2", 0x01, 0x52, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene3, "Control Gear:  Standard:  Remove From Scene 3", 0x01, 0x53, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene4, "Control Gear:  Standard:  Remove From Scene 4", 0x01, 0x54, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene5, "Control Gear:  Standard:  Remove From Scene 5", 0x01, 0x55, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene6, "Control Gear:  Standard:  Remove From Scene 6", 0x01, 0x56, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene7, "Control Gear:  Standard:  Remove From Scene 7", 0x01, 0x57, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene8, "Control Gear:  Standard:  Remove From Scene 8", 0x01, 0x58, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene9, "Control Gear:  Standard:  Remove From Scene 9", 0x01, 0x59, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene10, "Control Gear:  Standard:  Remove From Scene 10", 0x01, 0x5A, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene11, "Control Gear:  Standard:  Remove From Scene 11", 0x01, 0x5B, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene12, "Control Gear:  Standard:  Remove From Scene 12", 0x01, 0x5C, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene13, "Control Gear:  Standard:  Remove From Scene 13", 0x01, 0x5D, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene14, "Control Gear:  Standard:  Remove From Scene 14", 0x01, 0x5E, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromScene15, "Control Gear:  Standard:  Remove From Scene 15", 0x01, 0x5F, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup0, "Control Gear:  Standard:  Add To Group 0", 0x01, 0x60, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup1, "Control Gear:  Standard:  Add To Group 1", 0x01, 0x61, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup2, "Control Gear:  Standard:  Add To Group 2", 0x01, 0x62, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup3, "Control Gear:  Standard:  Add To Group 3", 0x01, 0x63, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup4, "Control Gear:  Standard:  Add To Group 4", 0x01, 0x64, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup5, "Control Gear:  Standard:  Add To Group 5", 0x01, 0x65, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup6, "Control Gear:  Standard:  Add To Group 6", 0x01, 0x66, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup7, "Control Gear:  Standard:  Add To Group 7", 0x01, 0x67, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup8, "Control Gear:  Standard:  Add To Group 8", 0x01, 0x68, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup9, "Control Gear:  Standard:  Add To Group 9", 0x01, 0x69, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup10, "Control Gear:  Standard:  Add To Group 10", 0x01, 0x6A, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup11, "Control Gear:  Standard:  Add To Group 11", 0x01, 0x6B, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup12, "Control Gear:  Standard:  Add To Group 12", 0x01, 0x6C, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup13, "Control Gear:  Standard:  Add To Group 13", 0x01, 0x6D, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup14, "Control Gear:  Standard:  Add To Group 14", 0x01, 0x6E, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.AddToGroup15, "Control Gear:  Standard:  Add To Group 15", 0x01, 0x6F, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup0, "Control Gear:  Standard:  Remove From Group 0", 0x01, 0x70, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup1, "Control Gear:  Standard:  Remove From Group 1", 0x01, 0x71, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup2, "Control Gear:  Standard:  Remove From Group 2", 0x01, 0x72, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup3, "Control Gear:  Standard:  Remove From Group 3", 0x01, 0x73, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup4, "Control Gear:  Standard:  Remove From Group 4", 0x01, 0x74, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup5, "Control Gear:  Standard:  Remove From Group 5", 0x01, 0x75, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup6, "Control Gear:  Standard:  Remove From Group 6", 0x01, 0x76, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup7, "Control Gear:  Standard:  Remove From Group 7", 0x01, 0x77, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup8, "Control Gear:  Standard:  Remove From Group 8", 0x01, 0x78, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup9, "Control Gear:  Standard:  Remove From Group 9", 0x01, 0x79, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup10, "Control Gear:  Standard:  Remove From Group 10", 0x01, 0x7A, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup11, "Control Gear:  Standard:  Remove From Group 11", 0x01, 0x7B, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup12, "Control Gear:  Standard:  Remove From Group 12", 0x01, 0x7C, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup13, "Control Gear:  Standard:  Remove From Group 13", 0x01, 0x7D, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup14, "Control Gear:  Standard:  Remove From Group 14", 0x01, 0x7E, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.RemoveFromGroup15, "Control Gear:  Standard:  Remove From Group 15", 0x01, 0x7F, true, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.StoreDtrAsShortAddr, "Control Gear:  Standard:  Store DTR As Short Address", 0x01, 0x80, true, true, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.Reserved_133, "Control Gear:  Standard:  Reserved 133 (Vendor)", 0x00, 0x85, true, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryContentDtr0, "Control Gear:  Standard:  Query Content DTR0", 0x01, 0x98, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryDeviceType, "Control Gear:  Standard:  Query Device Type", 0x01, 0x99, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryPhysicalMinLevel, "Control Gear:  Standard:  Query Physical Min Level", 0x01, 0x9A, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryActualLevel, "Control Gear:  Standard:  Query Actual Level", 0x01, 0xA0, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryMaxLevel, "Control Gear:  Standard:  Query Max Level", 0x01, 0xA1, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryMinLevel, "Control Gear:  Standard:  Query Min Level", 0x01, 0xA2, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryPowerOnLevel, "Control Gear:  Standard:  Query Power On Level", 0x01, 0xA3, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySysFailLevel, "Control Gear:  Standard:  Query System Failure Level", 0x01, 0xA4, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryFadeTimeRate, "Control Gear:  Standard:  Query Fade Time/Fade Rate", 0x01, 0xA5, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryNextDeviceType, "Control Gear:  Standard:  Query Next Device Type", 0x01, 0xA7, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel0, "Control Gear:  Standard:  Query Scene Level 0", 0x01, 0xB0, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel1, "Control Gear:  Standard:  Query Scene Level 1", 0x01, 0xB1, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel2, "Control Gear:  Standard:  Query Scene Level 2", 0x01, 0xB2, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel3, "Control Gear:  Standard:  Query Scene Level 3", 0x01, 0xB3, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel4, "Control Gear:  Standard:  Query Scene Level 4", 0x01, 0xB4, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel5, "Control Gear:  Standard:  Query Scene Level 5", 0x01, 0xB5, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel6, "Control Gear:  Standard:  Query Scene Level 6", 0x01, 0xB6, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel7, "Control Gear:  Standard:  Query Scene Level 7", 0x01, 0xB7, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel8, "Control Gear:  Standard:  Query Scene Level 8", 0x01, 0xB8, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel9, "Control Gear:  Standard:  Query Scene Level 9", 0x01, 0xB9, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel10, "Control Gear:  Standard:  Query Scene Level 10", 0x01, 0xBA, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel11, "Control Gear:  Standard:  Query Scene Level 11", 0x01, 0xBB, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel12, "Control Gear:  Standard:  Query Scene Level 12", 0x01, 0xBC, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel13, "Control Gear:  Standard:  Query Scene Level 13", 0x01, 0xBD, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel14, "Control Gear:  Standard:  Query Scene Level 14", 0x01, 0xBE, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QuerySceneLevel15, "Control Gear:  Standard:  Query Scene Level 15", 0x01, 0xBF, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryGroups0_7, "Control Gear:  Standard:  Query Groups 0-7", 0x01, 0xC0, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.QueryGroups8_15, "Control Gear:  Standard:  Query Groups 8-15", 0x01, 0xC1, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.ReadMemoryLocation, "Control Gear:  Standard:  Read Memory Location", 0x01, 0xC5, true, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.Terminate, "Control Gear:  Standard:  Terminate", 0xA1, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.SetDtr0, "Control Gear:  Standard:  Set DTR0", 0xA3, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.Initialize, "Control Gear:  Standard:  Initialise", 0xA5, 0x00, false, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.Randomise, "Control Gear:  Standard:  Randomise", 0xA7, 0x00, false, false, false, true, 1000),
            new DaliCmdT((int)CGStdCmd.Compare, "Control Gear:  Standard:  Compare", 0xA9, 0x00, false, false, true, false, 1000),
            new DaliCmdT((int)CGStdCmd.Withdraw, "Control Gear:  Standard:  Withdraw", 0xAB, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.SetSearchAddressH, "Control Gear:  Standard:  Set Search Address H", 0xB1, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.SetSearchAddressM, "Control Gear:  Standard:  Set Search Address M", 0xB3, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.SetSearchAddressL, "Control Gear:  Standard:  Set Search Address L", 0xB5, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.ProgramShortAddress, "Control Gear:  Standard:  Program Short Address", 0xB7, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.EnableDeviceType, "Control Gear:  Standard:  Enable Device Type", 0xC1, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.SetDtr1, "Control Gear:  Standard:  Set DTR1", 0xC3, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CGStdCmd.SetDtr2, "Control Gear:  Standard:  Set DTR2", 0xC5, 0x00, false, false, false, false, 1000)
        };
    }
}
