/*
 * Device-side handling for the main window. Radio and text-box handlers write protection and
 * slave-ID settings into m_sMotorParamCfg. Button handlers read or reset a chip ID through the
 * native DllInterface calls. A window-message hook reacts to device-change notifications by
 * re-enumerating the attached downloaders. Each native exchange follows one pattern: build an
 * S_PreReg with arrays sized MAX_REG_NUM, select an operation with DLL_GPLB32SetOptType, then call
 * DLL_FT8215CmdPassThrough with a command code and read results back from the same struct. Reads
 * made while background polling runs are bracketed by SurspendReadThread and RestoreReadThread,
 * which share m_wMotorFlag and DllInterface._sTotalStepCnt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region radio selection

        /// <summary>
        /// Enabling stall protection writes 0 to byStallDis and greys out the hall-plate label and
        /// both hall-plate radio buttons; this handler only disables them and never turns them back
        /// on.
        /// </summary>
        private void radioBtn_StallEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byStallDis = 0;

            label_hall_plate.IsEnabled = false;
            radioBtn_HallPlateDis.IsEnabled = false;
            radioBtn_HallPlateEn.IsEnabled = false;
        }
        //Cuslimit_value_StallCfg
        private void radioBtn_StallCfgDis_Checked(object sender, RoutedEventArgs e)
        {
            // The stall-config radio pair maps directly onto byStallThr: the Dis button stores 0
            // and the En button below stores 1.
            m_sMotorParamCfg.m_sProtectCfg.byStallThr = 0;
        }
        private void radioBtn_StallCfgEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byStallThr = 1;
        }
        /// <summary>
        /// The UVLO pair uses the opposite mapping to the stall-config pair: Dis stores 1 and En
        /// stores 0 in byUVLOThr, so any change to either handler must keep that pairing.
        /// </summary>
        public void radioBtn_UVLOThrDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byUVLOThr = 1;
        }
        public void radioBtn_UVLOThrEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byUVLOThr = 0;
        }
        #endregion radio selection

        #region keyboard action
        /// <summary>
        /// Checks the slave ID typed as hex once the box loses focus. Text outside 0x30..0x33,
        /// non-hex text or anything above 0xFF is rejected with a message box, and the box is
        /// refilled with a fallback value. A valid entry is left as typed and is not stored
        /// anywhere by this handler.
        /// </summary>
        public void textBox_SlvID_LostFocus(object sender, RoutedEventArgs e)
        {
            // Skipped while the window is closing, so focus changes during shutdown do not raise
            // validation message boxes.
            if (m_isWindowClosing)
                return;
            int i32ErrFlag = 0;
            string strTemp = textBox_SlvID.Text;
            try
            {
                // Base-16 Convert.ToByte accepts an optional 0x prefix. It throws FormatException
                // for non-hex text and OverflowException above 0xFF, and both land in the catch
                // below. Example: "31" parses to 0x31 and passes, while "2F" parses to 0x2F and
                // fails the lower bound.
                byte byTemp = Convert.ToByte(strTemp, 16);
                // The two bound checks exclude each other, so at most one of them shows a message
                // for a given value.
                if (byTemp > 0x33)
                {
                    System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x30 and 0x33.");
                    i32ErrFlag = 1;
                }
                if (byTemp < 0x30)
                {
                    System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x30 and 0x33.");
                    i32ErrFlag = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x30 and 0x33.");
                i32ErrFlag = 1;
            }
            // Chooses the fallback. With m_byIsLoadDefault equal to 1 the value comes from the
            // loaded configuration's bySlaveId; otherwise it comes from the Cfg_UserCfgSlvID
            // window resource, and FindResource throws if that key cannot be found.
            if (i32ErrFlag != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    byte byDefaultValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;                   
                    // A stored ID below the range is treated as an offset and shifted up by 0x30,
                    // so 0x02 is shown as 0x32. Convert.ToByte throws OverflowException if the sum
                    // passes 0xFF, and that exception is not caught in this method.
                    if ((byDefaultValue < 0x30) || (byDefaultValue > 0x33))
                    {
                        byDefaultValue = Convert.ToByte(byDefaultValue + 0x30);
                    }
                    // Formatted as 0x plus two upper-case hex digits, the same form ShowChipIDInfo
                    // writes, so the text parses back through the check above.
                    string strContent = string.Format("0x{0:X2}", byDefaultValue);
                    textBox_SlvID.Text = strContent;
                }
                else
                    textBox_SlvID.Text = (string)this.FindResource("Cfg_UserCfgSlvID");
            }
        }

        /// <summary>
        /// Empty handler; the UID1 box does no checking when it loses focus.
        /// </summary>
        private void textBox_UID1_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Selects operation 19/19, then sends a single-register command-0 pass-through with value
        /// 0x02 at address 0x90. This is the same exchange btn_ReadID_Click performs as its
        /// move-pointer step. If the operation cannot be selected, it resumes polling and returns
        /// early.
        /// </summary>
        private void EntryI2c()
        {
            int i32Ret = 0;
            // Both arrays are allocated at MAX_REG_NUM so the struct carries full-length arrays
            // when passed by ref; byRegisterNum sets how many entries are actually used.
            DllInterface.S_PreReg sPreReg = new DllInterface.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllInterface.MAX_REG_NUM];
            byte byOptType = 19;
            byte byAccType = 19;
            bool bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
            if (!bIsPassed)
            {
                RestoreReadThread();
                i32Ret = 2;
                return;
            }
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0x90;
            sPreReg.adwRegVal[0] = 0x02;
            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreReg);
        }
        //mtp chip id 读取
        private void btn_ReadID_Click(object sender, RoutedEventArgs e)//读取id
        {
            int i32Temp = 0;
            int j = 0;
            int i32Ret = 0;
            DllInterface.S_PreReg sPreReg = new DllInterface.S_PreReg();
            sPreReg.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllInterface.MAX_REG_NUM];          

            // Preliminary exchange: operation 49/2, then command 7 with one zeroed register. It
            // runs before the enabled check below, and the later steps refill sPreReg and i32Ret.
            byte byOptType = 49;
            byte byAccType = 2;
            bool bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);


            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0;
            sPreReg.adwRegVal[0] = 0;
            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(7, ref sPreReg);



            byte byEFuseAddr;
            bool bCfgFlag = true;
            //check communication with mcu
            if (!btn_ReadID.IsEnabled)
            {
                // The enabled state of btn_ReadID serves as the connection indicator here;
                // EnumDevice enables it on plug-in and disables it on removal.
                System.Windows.MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
            else
            {
                // Polling is paused from here on, and every return below must be preceded by
                // RestoreReadThread or polling stays stopped.
                SurspendReadThread();
                // A nonzero return is a USB-level failure. A zero return with
                // m_byCommunicationStatus at 0x01 means the target did not answer;
                // ScanI2CAddrDevID has already shown its own message for that case, so none is
                // shown here.
                i32Ret = ScanI2CAddrDevID();
                if (i32Ret != 0)
                {
                    RestoreReadThread();
                    System.Windows.MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                    return;
                }
                else if ( m_byCommunicationStatus == 0x01)
                {
                    RestoreReadThread();
                    return;
                }
                #region sceond-way,read id
                //read id
                sPreReg.byRegisterNum = 1;
                // Reads register 0x01 under operation 19/19, with the result filled into
                // adwRegVal[0] in place. Only 0x11 is accepted as the chip ID; any other value, or
                // a failed call, ends the read silently after polling resumes.
                sPreReg.adwRegAdd[0] = 0x01;
                sPreReg.adwRegVal[0] = 0x00;
                byOptType = 19;
                byAccType = 19;
                bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                i32Ret = DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreReg);
                if ((i32Ret!=0) || ((byte)sPreReg.adwRegVal[0]!=0x11) )
                {
                    RestoreReadThread();
                    return;
                }
                // Index 39 holds the chip ID and index 38, filled below, holds the slave address;
                // ShowChipIDInfo takes them in that order.
                m_byREfuseArr[39] = (byte)sPreReg.adwRegVal[0];
                //move pointer
                byOptType = 19;
                byAccType = 19;
                bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                if (!bIsPassed)
                {
                    RestoreReadThread();
                    i32Ret = 2;
                    return;
                }
                // Same write of 0x02 to address 0x90 as in EntryI2c. The struct is reused, and
                // what the call returns in it feeds the loop below.
                sPreReg.byRegisterNum = 1;
                sPreReg.adwRegAdd[0] = 0x90;
                sPreReg.adwRegVal[0] = 0x02;
                i32Ret = DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreReg);
                //read id
                if (i32Ret != 0)
                {
                    System.Windows.MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                    RestoreReadThread();
                    return;
                }
                j = 0;
                i32Temp = 0;
                // Bits 5 and 6 of each returned value pick one of four addresses starting at 0x30.
                // For a value of 0x40, (0x40 & 0x60) >> 5 = 2, giving 0x32. The result always
                // falls inside the 0x30..0x33 range that textBox_SlvID_LostFocus enforces.
                for (j = 0; j < sPreReg.byRegisterNum; j++)
                {
                    i32Temp = (byte)sPreReg.adwRegAdd[j];
                    i32Temp >>= 1;
                    byEFuseAddr = (byte)(0x30 + ((sPreReg.adwRegVal[j] & 0x60) >> 5));
                    m_byREfuseArr[38 + j] = byEFuseAddr;
                }
                ShowChipIDInfo(m_byREfuseArr[38], m_byREfuseArr[39]);
                #endregion
                // m_bFindDev is passed to InitAllBtnDisplay, which enables the debug, start and
                // read buttons as a group.
                m_bFindDev = true;
                InitAllBtnDisplay(m_bFindDev);
                
                RestoreReadThread();
                // Clears stopFlags and marks the button operation as stopped, so the next action
                // starts from the stop state.
                stopFlags = false;
                byte bySpeedMod = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod;
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = 1;
                m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = bySpeedMod;
            }


            
        }
        //burn chip id
        private void btn_WriteID_Click(object sender, RoutedEventArgs e)
        {
            // Sends the ID-burn sequence. It clears m_bFindDev, selects operation 5/5 and sends
            // command 4. On success it writes 0xFF into both address boxes, disables the debug
            // buttons through InitAllBtnDisplay, and finishes with operation 1/5 and command 7. A
            // failed operation select or a nonzero command-4 result returns without any message.
            int i32Ret = 0;
            m_bFindDev = false;
            DllInterface.S_PreReg sPreReg = new DllInterface.S_PreReg();
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllInterface.MAX_REG_NUM];

            byte byOptType = 5;
            byte byAccType = 5;
            bool bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);

            if (!bIsPassed)
            {
                i32Ret = 2;
                return;
            }
            //scan dev id
            m_byCommunicationStatus = 0;
            // Command 4 goes out with byRegisterNum 1 and the freshly allocated, all-zero arrays.
            // A nonzero result sets m_byCommunicationStatus to 1 and leaves the handler.
            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(4, ref sPreReg);
            if (i32Ret != 0)
            {
                m_byCommunicationStatus = 1;
                return;
            }
            byte byChipId = 0x00;
            if (m_byCommunicationStatus != 0)
            {
                System.Windows.MessageBox.Show("Communication fail, Are you sure to connect the target?", "Warring", MessageBoxButton.OK); return;
            }
            // 0xFF lies outside 0x30..0x33, so if textBox_SlvID later loses focus holding this
            // text, its handler rejects it and refills the box.
            byChipId = 0xFF;
            string strContent = string.Format("0x{0:X2}", byChipId);
            textBox_SetI2CAddr.Text = strContent;
            textBox_SlvID.Text = strContent;
            InitAllBtnDisplay(m_bFindDev);

            // Closing exchange: operation 1/5, then command 7 with one zeroed register. It matches
            // the preliminary call in btn_ReadID_Click except for the operation codes.
            byOptType = 1;
            byAccType = 5;
            bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);


            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0;
            sPreReg.adwRegVal[0] = 0;
            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(7, ref sPreReg);
        }
        /// <summary>
        /// Pauses polling only when DllInterface._sTotalStepCnt is 1. It zeroes the count, records
        /// in m_wMotorFlag that a pause happened, and sleeps 20 ms on the calling thread. When the
        /// count is not 1 nothing changes, and m_wMotorFlag keeps its earlier value. Always returns
        /// 0.
        /// </summary>
        private int SurspendReadThread()
        {
            if (DllInterface._sTotalStepCnt == 1)
            {
                DllInterface._sTotalStepCnt = 0;
                m_wMotorFlag = 1;
                Thread.Sleep(20);
            }
            return 0;
        }
        /// <summary>
        /// Sets _sTotalStepCnt back to 1 whenever m_wMotorFlag is nonzero. m_wMotorFlag is never
        /// cleared here, so once any pause has happened, every later call restarts polling,
        /// including calls with no matching pause. Always returns 0.
        /// </summary>
        private int RestoreReadThread()
        {
            if (m_wMotorFlag != 0)
                DllInterface._sTotalStepCnt = 1;
            return 0;
        }
        #endregion keyboard action
        /// <summary>
        /// Probes the target: operation 4/5, then command 3 with two register slots and 0x04 placed
        /// in slot 0. Returns 2 if the operation cannot be selected, the pass-through code if that
        /// call fails, and 0 otherwise. On success slot 1 is copied into m_byCommunicationStatus,
        /// where 0x01 triggers a message box. That case still returns 0, so callers must also check
        /// the field.
        /// </summary>
        private int ScanI2CAddrDevID()
        {

            int i32Ret = 0;
            DllInterface.S_PreReg sPreReg = new DllInterface.S_PreReg();
            sPreReg.byRegisterNum = 2;
            sPreReg.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sPreReg.adwRegVal = new uint[DllInterface.MAX_REG_NUM];

            byte byOptType = 4;
            byte byAccType = 5;
            bool bIsPassed = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);

            if (!bIsPassed)
            {
                i32Ret = 2;
                return i32Ret;
            }
            sPreReg.adwRegVal[0] = 0x04;
            sPreReg.adwRegVal[1] = 0;
            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(3, ref sPreReg);
            if (i32Ret != 0)
            {
                return i32Ret;
            }
            byte byDevID = 0x00;
            m_byCommunicationStatus = (byte)sPreReg.adwRegVal[1];
            if (m_byCommunicationStatus == 0x01)
            {
                string strInfo = "Communication fail, Are you sure to connect the target?";
                System.Windows.MessageBox.Show(strInfo, "Scan DID", MessageBoxButton.OK);
                return i32Ret;
            }
            byDevID = (byte)sPreReg.adwRegVal[0];

            return i32Ret;
        }

        /// <summary>
        /// Writes the slave address as 0x-prefixed two-digit hex into both the I2C address and
        /// slave ID boxes. The chip ID goes into textBox_SetChipID only when nonzero, so a zero ID
        /// leaves the earlier text in place. Always returns 0.
        /// </summary>
        private int ShowChipIDInfo(byte bySlaveId, byte byChipId)
        {
            int i32Ret = 0;
            byte byIndex = bySlaveId;
            byIndex = (byte)(bySlaveId & 0xff);
            string strContent = string.Format("0x{0:X2}", byIndex);
            textBox_SetI2CAddr.Text = strContent;
            textBox_SlvID.Text = strContent;

            if (byChipId != 0)
            {
                string strContent1 = string.Format("0x{0:X2}", byChipId);
                textBox_SetChipID.Text = strContent1;
            }
            return i32Ret;
        }
        /// <summary>
        /// Enables or disables the debug, start and read buttons together; btn_ReadID, btn_WriteID
        /// and btn_OnOffTest are switched separately in EnumDevice.
        /// </summary>
        private int InitAllBtnDisplay( bool bParamEn )
        {
            btnDebug.IsEnabled = bParamEn;
            btnStartBw.IsEnabled = bParamEn;
            btnRead.IsEnabled = bParamEn;
            return 0;
        }

        /// <summary>
        /// The hook is attached in SourceInitialized, which WPF raises once when the window handle
        /// is created, so this subscription must be made before that happens.
        /// </summary>
        public void InitControlEvent()
        {
            SourceInitialized += win_SourceInitialized;
        }
        //MSG2, WM_DEVICECHANGE's  MSGCode
        private void win_SourceInitialized(object sender, EventArgs e)
        {
            // The null check covers a presentation source that is not an HwndSource. AddHook
            // routes every Win32 message for this window through WndProc.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                //add Micsoft WndProc MessengeHandler function
                source.AddHook(WndProc);
            }
        }
        //WM_DeviceChange
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Acts only on WM_DEVICE_CHANGE; handled is never set, so other messages pass on
            // untouched. The wParam event code first sets i32DevPlugFlag: 1 when a removable drive
            // is present on arrival, 2 on removal. The flag is then replaced based on the
            // downloader's own device count. EnumDevice reads the flag, and it is reset to 0
            // afterwards. Exceptions are shown in a message box instead of leaving the message
            // loop.
            try
            {
                if (WM_DEVICE_CHANGE == msg)
                {
                    int i32Parm = wParam.ToInt32();

                    OutputDebugString(i32Parm.ToString());
 
                    i32DevPlugFlag = 0;
                    switch (i32Parm)
                    {
                        case DBT_DEVICEARRIVAL://DBT_DEVICEARRIVAL（设备到来）下的DBT_DEVTYP_VOLUME（有USB连入）
                            // Arrival is judged by scanning every drive for a removable one,
                            // stopping at the first match.
                            DriveInfo[] allDrives = DriveInfo.GetDrives();
                            foreach (DriveInfo d in allDrives)
                            {
                                if (d.DriveType == DriveType.Removable)
                                {
                                    i32DevPlugFlag = 1; //插入USB设备
                                    break;
                                }
                            }
                            break;

                        case DBT_DEVICEREMOVECOMPLETE://DBT_DEVICEREMOVECOMPLETE（设备被删除）
                            i32DevPlugFlag = 2; //拔出USB设备
                            break;
                    }
                    // If re-enumeration fails, the message is dropped and i32DevPlugFlag keeps the
                    // value set by the switch.
                    if (!DllInterface.DLL_GPL32DownloaderEnumerateDevices())
                        return IntPtr.Zero;
                    int i32DevCount = DllInterface.DLL_GPL32DownloaderGetDeviceCount();
                    // The final flag depends only on whether any downloader remains: 1 for at
                    // least one, 2 for none.
                    if (i32DevCount > 0)
                        i32DevPlugFlag = 1;
                    else
                        i32DevPlugFlag = 2;
                    EnumDevice();
                    i32DevPlugFlag = 0;
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message, "Warring", MessageBoxButton.OK);
            }
            return IntPtr.Zero;
        }

        //EnumDevice
        public bool EnumDevice()
        {
            //refresh all device
            if (!DllInterface.DLL_GPL32DownloaderEnumerateDevices())
                return false;
            //get device count
            int i32DevCount = DllInterface.DLL_GPL32DownloaderGetDeviceCount();
            // Brings the device lists in line with the downloaders now present, with the mode
            // taken from i32DevPlugFlag. Flag 1 registers devices and builds a Connected status
            // bar. Flag 2 unplugs the serials collected in arrPulloutDeviceSN and resets the UI.
            // arrDeviceSN and arrPortMapInfo are appended in the same pass, one entry each per
            // device. Returns false when enumeration, port lookup or device selection fails, or
            // when a serial read comes back empty.
            int i32DevIndex;
            int i32DevNum = 0;
            //check device be QC or not
            int i32ListCount = arrDeviceSN.Count();
            // Nothing to do when the flag says arrival but devices are already listed, or removal
            // but the list is empty; both cases return true without touching the UI.
            if (i32DevPlugFlag == 1)
                if (i32ListCount > 0)
                    return true;
            if (i32DevPlugFlag == 2)
                if (i32ListCount <= 0)
                    return true;
            // A single buffer, starting at capacity 50, is reused for every serial read below.
            StringBuilder strsnTemp = new StringBuilder();
            strsnTemp.Capacity = 50;
            // Fewer devices than listed serials means some were removed. Serials the downloader
            // still reports are kept. The rest move to arrPulloutDeviceSN and leave arrDeviceSN
            // together with their port-map entry, whose hub and port indexes are kept in
            // m_wHubIndex and m_wPortIndex for PulloutUSBDevice.
            if (i32DevCount < i32ListCount)
            {
                //仍连接的设备
                List<string> arrConnectedSN = new List<string>();
                for (i32DevIndex = 0; i32DevIndex < i32DevCount; i32DevIndex++)
                {
                    //read mcu by serialNumber, datetime
                    i32DevNum = DllInterface.DLL_GPL32DownloaderGetDeviceSerial(i32DevIndex, strsnTemp);
                    arrConnectedSN.Add(strsnTemp.ToString());
                }
                int i32Index = 0;
                // Iterates over a copy because arrDeviceSN changes inside the loop. i32Index
                // advances only past kept serials. Example: with A, B, C listed and only A, C
                // connected, A moves the index to 1, B removes port entry 1, and C then advances
                // the index to 2.
                foreach (string pulloutSN in arrDeviceSN.ToArray())
                {
                    if (arrConnectedSN.Contains(pulloutSN))
                    {
                        i32Index++;
                        continue;
                    }
                    else
                    {
                        arrPulloutDeviceSN.Add(pulloutSN);
                        arrDeviceSN.Remove(pulloutSN);
                        m_wHubIndex = arrPortMapInfo.ElementAt(i32Index).wHubIndex;
                        m_wPortIndex = arrPortMapInfo.ElementAt(i32Index).wPortIndex;
                        arrPortMapInfo.RemoveAt(i32Index);

                    }
                }
            }
            // Arrival path. For each index, read the serial, register a READY entry, record its
            // USB port map, and select and initialise it through PluginUSBDevice. Then rebuild the
            // status bar and enable the ID buttons.
            if (i32DevPlugFlag == 1)
            {
                for (i32DevIndex = 0; i32DevIndex < i32DevCount; i32DevIndex++)
                {

                    //test code begin
                    if(i32DevIndex >=  1)
                    {
                        return true;
                    }
                    //test code end
                    if (m_DevList.Count > 0)
                    {
                        CDevListItemData pTemp = m_DevList.ElementAt(i32DevIndex);
                        if (pTemp.DevWorkState != CDevListItemData.WORKER_STATE.WS_IDLE)
                            continue;
                    }
                    CDevListItemData pDevReg = new CDevListItemData();
                    try
                    {
                        //read mcu by serialNumber, datetime
                        i32DevNum = DllInterface.DLL_GPL32DownloaderGetDeviceSerial (i32DevIndex, strsnTemp);
                        if (strsnTemp == null || strsnTemp.Length == 0)
                            return false;
                    }
                    catch (Exception)
                    {
                        // If the serial read throws, the text fail is appended to whatever the
                        // buffer held, and the device is still registered under that name.
                        strsnTemp.Append("fail");
                    }
                    pDevReg.DevWorkState = CDevListItemData.WORKER_STATE.WS_READY;
                    arrDeviceSN.Add(strsnTemp.ToString());
                    pDevReg.m_strDevSN = strsnTemp.ToString();
                    m_DevList.Add(pDevReg);
                    
                    DllInterface.S_DevMapInfo stPortInfo = new DllInterface.S_DevMapInfo();
                    if (!DllInterface.DLL_GPDwnLibGetUSBPortInfoByIdx(i32DevIndex, ref stPortInfo))
                        return false;
                    arrPortMapInfo.Add(stPortInfo);
                    string strDevSN = new string(stPortInfo.tszDevSN);
                    // PluginUSBDevice selects this serial and re-initialises the downloader from
                    // the configuration files. A failure returns false after the device has
                    // already been added to arrDeviceSN, m_DevList and arrPortMapInfo.
                    if (!PluginUSBDevice(strsnTemp.ToString(), stPortInfo.wHubIndex, stPortInfo.wPortIndex))
                        return false;

                    {
                        // The status bar is cleared and rebuilt from scratch with a Device label,
                        // Connected, an elapsed-time label with 00:00:00, a grey 12x12 dot, the
                        // current lblMessage text and a footer line. The disconnect branch below
                        // builds the same layout, so a layout change needs making in both places.
                        statusBar1.Items.Clear();
                        TextBlock tbHeader1 = new TextBlock();
                        tbHeader1.Text = "Device:";
                        tbHeader1.Width = 50;
                        tbHeader1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        statusBar1.Items.Add(tbHeader1);
                        TextBlock tbStatus = new TextBlock();
                        tbStatus.Text = "Connected";
                        tbStatus.Width = 70;
                        tbStatus.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        tbStatus.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        statusBar1.Items.Add(tbStatus);
                        TextBlock tbHeader2 = new TextBlock();
                        tbHeader2.Text = "Elaps Time:";
                        tbHeader2.Width = 80;
                        statusBar1.Items.Add(tbHeader2);
                        TextBlock tbTime = new TextBlock();
                        tbTime.Text = "00:00:00";
                        tbTime.Width = 80;
                        statusBar1.Items.Add(tbTime);
                        Ellipse tbStat = new Ellipse();
                        tbStat.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        tbStat.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        tbStat.Width = 12;
                        tbStat.Height = 12;
                        tbStat.Fill = System.Windows.Media.Brushes.Gray;
                        statusBar1.Items.Add(tbStat);
                        TextBlock tbHeader3 = new TextBlock();
                        tbHeader3.Width = 80;
                        tbHeader3.Text = lblMessage.Content.ToString();
                        statusBar1.Items.Add(tbHeader3);
                        TextBlock tbHeader4 = new TextBlock();
                        tbHeader4.Text = "All rights reserved.@2022 Selmerel Tech.";
                        statusBar1.Items.Add(tbHeader4);
                        // Enabling these two buttons is what lets btn_ReadID_Click get past its
                        // connection check.
                        btn_ReadID.IsEnabled = true;
                        btn_WriteID.IsEnabled = true;
                    }
                }
            }
            //when remove a dev or ID changed, dec its num
            if (i32DevPlugFlag == 2)
            {
                // Removal path. Each pulled-out serial is matched against m_DevList by exact
                // string comparison; the matching device is unplugged from the downloader and its
                // entry removed.
                if (arrPulloutDeviceSN.Count > 0)
                {
                    i32DevIndex = 0;
                    foreach (string x in arrPulloutDeviceSN)
                    {
                        for (i32DevIndex = 0; i32DevIndex < m_DevList.Count; i32DevIndex++)
                        {
                            string strDevSn = m_DevList.ElementAt(i32DevIndex).m_strDevSN;
                            if (strDevSn.CompareTo(x) == 0)
                            {
                                // A device still doing a task is unplugged only after its state
                                // reaches WS_ENDEDTASK. Unlike the idle branch, that path leaves
                                // the status bar and motor readouts as they were.
                                if (m_DevList.ElementAt(i32DevIndex).DevWorkState == CDevListItemData.WORKER_STATE.WS_DOINGTASK)
                                {
                                    while (true)
                                    {
                                        if (m_DevList.ElementAt(i32DevIndex).DevWorkState == CDevListItemData.WORKER_STATE.WS_ENDEDTASK)
                                        { break; }
                                    }
                                    PulloutUSBDevice(x);
                                    m_DevList.RemoveAt(i32DevIndex);
                                }
                                else
                                {
                                    PulloutUSBDevice(x);
                                    m_DevList.RemoveAt(i32DevIndex);
                                    //after pull out, the MCU power-off, 
                                    //the motor status is power off, the motor value is 0, we clear it as 0x00
                                    statusBar1.Items.Clear();
                                    TextBlock tbHeader1 = new TextBlock();
                                    tbHeader1.Text = "Device:";
                                    tbHeader1.Width = 50;
                                    statusBar1.Items.Add(tbHeader1);

                                    TextBlock tbStatus = new TextBlock();
                                    tbStatus.Text = "Disconnected";
                                    tbStatus.Width = 80;
                                    statusBar1.Items.Add(tbStatus);

                                    TextBlock tbHeader2 = new TextBlock();
                                    tbHeader2.Text = "Elaps Time:";
                                    tbHeader2.Width = 80;
                                    statusBar1.Items.Add(tbHeader2);

                                    TextBlock tbTime = new TextBlock();
                                    tbTime.Text = "00:00:00";
                                    tbTime.Width = 80;
                                    statusBar1.Items.Add(tbTime);
                                    Ellipse tbStat = new Ellipse();
                                    tbStat.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                                    tbStat.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                    tbStat.Width = 12;
                                    tbStat.Height = 12;
                                    tbStat.Fill = System.Windows.Media.Brushes.Gray;
                                    statusBar1.Items.Add(tbStat);

                                    // Motor status, fault status and speed are zeroed. The status
                                    // text is regenerated through GetMotorStatusByIndex for status
                                    // 0x00, and the status bar's message cell then copies that
                                    // text from lblMessage.
                                    m_byMotorStatus = 0x00;
                                    m_byFaultStatus = 0x00;
                                    m_wSpeed = 0x00;
                                    TextBlock tbHeader3 = new TextBlock();
                                    tbHeader3.Width = 80;
                                    textBox_MotorStatus.Text = "0x" + m_byMotorStatus.ToString("X2");
                                    StringBuilder strMotorStatus = new StringBuilder();
                                    strMotorStatus.Capacity = 30;
                                    GetMotorStatusByIndex(strMotorStatus, m_byMotorStatus);
                                    lblMessage.Content = strMotorStatus.ToString();
                            
                                    tbHeader3.Text = lblMessage.Content.ToString();
                                    statusBar1.Items.Add(tbHeader3);
                                    TextBlock tbHeader4 = new TextBlock();
                                    tbHeader4.Text = "All rights reserved.@2022 Selmerel Tech.";
                                    statusBar1.Items.Add(tbHeader4);
                                }
                            }
                        }
                    }                    
                }
                // Runs for every removal event, even when no serial matched. All device buttons
                // are disabled and m_bFindDev is cleared, so a new plug-in and ID read are needed
                // before debugging again.
                btn_ReadID.IsEnabled = false;
                btn_WriteID.IsEnabled = false;
                btnDebug.IsEnabled = false;
                btnStartBw.IsEnabled = false;
                btn_OnOffTest.IsEnabled = false;
                m_bFindDev = false;
            }
            return true;
        }
        //Plugin USB DEv
        private bool PluginUSBDevice(string lpszDeviceSN, UInt16 wHubIndex, UInt16 wPortIndex)
        {
            // Selects the downloader whose serial matches lpszDeviceSN, then re-initialises it
            // through InitUserConfig; returns false as soon as either step fails.
            bool bRet = false;
            //init device parameter 
            bRet = DllInterface.DLL_GPL32DownloaderSelectDevice(lpszDeviceSN);

            if (!bRet)
                return false;
            // InitUserConfig prepends Environment.CurrentDirectory to this path, so it must start
            // with a backslash.
            string strShowPath = "\\conf\\FT1601Debugger.conf";
            bRet = InitUserConfig(strShowPath);
            if (!bRet)
                return false;
            return bRet;
        }
        /// <summary>
        /// Tells the downloader the device with this serial is gone, using m_wHubIndex and
        /// m_wPortIndex as last stored by EnumDevice's removal scan; returns the library's success
        /// flag.
        /// </summary>
        private bool PulloutUSBDevice(string lpszDeviceSN)
        {
            if (!DllInterface.DLL_GPL32DownloadPlugOutDevice(m_wHubIndex, m_wPortIndex, lpszDeviceSN))
                return false;
            return true;
        }
        /// <summary>
        /// Builds three paths under the working directory: the fixed INI file, the xls log path
        /// kept in m_strFilePath, and the given configuration file. The two configuration paths and
        /// pfnStatusCallback are passed to DLL_GPL32DownloaderInitialize. _strCurPath is updated
        /// only when that succeeds. Any exception is reported in two message boxes and becomes
        /// false.
        /// </summary>
        public bool InitUserConfig(string strConfigFile)
        {
            try
            {
                if (_strCurPath != null)
                {

                }
                // Environment.CurrentDirectory is the process working directory, not necessarily
                // the executable's folder, so launching from elsewhere changes where these files
                // are looked for.
                string strINIFilePath = System.Environment.CurrentDirectory + @"\conf\FT1601Debugger.ini";
                m_strFilePath = System.Environment.CurrentDirectory + @"\log\FT1601OnoffTest.xls";
                string strCfgFile = System.Environment.CurrentDirectory + strConfigFile;
                if (!DllInterface.DLL_GPL32DownloaderInitialize(strINIFilePath, strCfgFile, pfnStatusCallback))
                    return false;
                _strCurPath = strConfigFile;

            }
            catch (Exception e){
                System.Windows.MessageBox.Show(e.Message, "Warring", MessageBoxButton.OK);
                System.Windows.MessageBox.Show("load dll failed.", "Warring", MessageBoxButton.OK);
                return false;
            }
            finally
            {

            }
            return true;
        }
        #region debug button
        /// <summary>
        /// Starts a debug run. It clears stopFlags, sets isTestBuildEFuse, moves focus to mainGrid,
        /// and calls AllInputFiledLostFocus. It then switches to the demo display model and starts
        /// curve drawing, all before the link is scanned.
        /// </summary>
        private void btnDebug_Click(object sender, RoutedEventArgs e)
        {
            stopFlags = false;
            isTestBuildEFuse = true;
            mainGrid.Focus();
            AllInputFiledLostFocus();
            currentShowModel = (int)enumShowModel.DEMO_MODEL;
            BeginDrawCurve();
            int i32Ret = 0;
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_DEBUG;
            i32Ret = ScanI2CAddrDevID();
            if (i32Ret != 0)
            {
                string strInfo = "usb communication fail";
                // The failure message either closes itself after AUTO_EXIT_MSG_BOX_TIME or waits
                // for OK, depending on m_isExitMsgBoxAuto.
                if (m_isExitMsgBoxAuto)
                    MessageBoxTimeoutA((IntPtr)0, strInfo, "EDO Scan", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                else
                    System.Windows.MessageBox.Show(strInfo, "EDO Scan", MessageBoxButton.OK);
                return;
            }

            // A collection thread still running is stopped first: breakTheThread is set, then the
            // thread is aborted and joined, so only one collector feeds the chart.
            if (CollectPointThread != null)
            {
                if (CollectPointThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    breakTheThread = true;
                    CollectPointThread.Abort();
                    CollectPointThread.Join();
                }
            }
            //chartOutPutViewerDisplay
            m_outputChart.StartDrawingSpeedCurve();
            // maxSpeed is reset so the new run's peak is measured from 0.
            maxSpeed = 0;
            i32Ret = ExecuteDebugOperation();
            if (i32Ret != 0)
                System.Windows.MessageBox.Show("Debug operation failed.", "Warring", MessageBoxButton.OK);
        }
        /// <summary>
        /// Runs CompareX_XP and CompareY, then ExecuteDebugOpt. On success it sets m_byDebugFlag to
        /// 1 and, depending on the two simulate-communication check boxes, writes the written
        /// and/or read register sets to text logs. Returns ExecuteDebugOpt's code, which
        /// btnDebug_Click reports when nonzero.
        /// </summary>
        private int ExecuteDebugOperation()
        {
            int i32Ret = 0;


                CompareX_XP();
                CompareY();
                i32Ret = ExecuteDebugOpt();
                if (i32Ret == 0)
                {
                    m_byDebugFlag = 1;
                    if (checkBox_SimulateComm.IsChecked == true)
                    {
                        LogWriteDataToTxt();
                    }
                    if (checkBox_SimulateComm1.IsChecked == true)
                    {
                        LogReadDataToTxt();
                    }
                }                                
            return i32Ret;
        }
        #region LogWriteDataToTxt
        /// <summary>
        /// Copies the first 25 address/value pairs of the shared sPreReg field into a new S_PreReg
        /// and writes them to log\logWriteReg.txt. It also sets sPreReg.byRegisterNum to 25, which
        /// LogReadDataToTxt then uses as its read count. Returns true even if the file write fails.
        /// </summary>
        private bool LogWriteDataToTxt()
        {
            Boolean bResult = true;
            DllInterface.S_PreReg sRWPara = new DllInterface.S_PreReg();
            sRWPara.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sRWPara.adwRegVal = new uint[DllInterface.MAX_REG_NUM];
            int i32Idx = 0;
            sPreReg.byRegisterNum = 25;
            sRWPara.byRegisterNum = sPreReg.byRegisterNum;
            for (i32Idx = 0; i32Idx < sPreReg.byRegisterNum; i32Idx++)
            {
                sRWPara.adwRegAdd[i32Idx] = sPreReg.adwRegAdd[i32Idx];
                sRWPara.adwRegVal[i32Idx] = sPreReg.adwRegVal[i32Idx];
            }
            string strFilePath = System.Environment.CurrentDirectory + @"\log\logWriteReg.txt";

            WriteArrayToTxt(sRWPara, strFilePath);            
            return bResult;
        }
        #endregion LogWriteDataToTxt

        #region LogReadDataToTxt
        /// <summary>
        /// Reads registers through command 0 using the shared sPreReg in place, so the addresses
        /// and count are whatever that field holds: 25 entries after LogWriteDataToTxt. The
        /// returned values go to log\logReadReg.txt. A failed read shows a message and returns
        /// false; a failed file write still returns true.
        /// </summary>
        public bool LogReadDataToTxt()
        {
            Boolean bResult = true;
            int i32Ret = DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (i32Ret != 0)
            {
                System.Windows.MessageBox.Show("Failed to read register...", "Warring", MessageBoxButton.OK);
                return false;
            }
            string strFilePath = System.Environment.CurrentDirectory + @"\log\logReadReg.txt";
            
            WriteArrayToTxt(sPreReg, strFilePath);
            return bResult;
        }
        #endregion LogReadDataToTxt
        #region WriteArrayToTxt
        /// <summary>
        /// Writes a fixed header, then one line per used register with only the low byte of address
        /// and value. Example: address 0x1A with value 0x105 gives Reg[0x1A] = 0x05. The file at
        /// path is overwritten via FileMode.Create. Returns false for a null path or any exception
        /// during writing, such as a missing log folder.
        /// </summary>
        private bool WriteArrayToTxt(DllInterface.S_PreReg sPregParm, String path)
        {
            if (path == null)
            {
                return false;
            }
            else
            {
                try
                {
                    uint adwRegAdd, adwRegVal;
                    String regHead = "";
                    String regAddress = "";
                    String regValue = "";
                    bool flagCreateOrWrite = true;
                    //write register name
                    if (flagCreateOrWrite == true)
                    {
                        regHead += "        SelmerelTech  FT1601  Debugger    \r\n";
                        regHead += "----------------------------------------------------------------\r\n";
                        regHead += "      Type      Value";
                        regHead += "\r\n";
                        regHead += "----------------------------------------------------------------\r\n";
                        flagCreateOrWrite = false;
                    }
                    int regIdx = 0;
                    String DataTemp = "";
                    for (regIdx = 0; regIdx < sPregParm.byRegisterNum; regIdx++)
                    {
                        adwRegAdd = sPregParm.adwRegAdd[regIdx];
                        adwRegVal = sPregParm.adwRegVal[regIdx];
                        byte byTemp = (byte)adwRegAdd;
                        DataTemp = String.Format("   Reg[0x{0:X2}]", byTemp);                        
                        regAddress = DataTemp;
                        byTemp = (byte)adwRegVal;
                        DataTemp = String.Format(" 0x{0:X2}", byTemp);
                        regValue = DataTemp;
                        regHead += regAddress;
                        regHead += " = ";
                        regHead += regValue;
                        regHead += "\r\n";
                       
                    }
                    // Removes only the final \n, leaving a trailing \r; with zero registers it
                    // trims the header's last newline instead.
                    regHead = regHead.Substring(0, regHead.Length - 1);//delete the last '\n'
                    // StreamWriter without an explicit encoding writes UTF-8, and the text is
                    // flushed before both writer and stream are closed.
                    FileStream fs = new FileStream(path, FileMode.Create);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.Write(regHead);
                    sw.Flush();
                    sw.Close();
                    fs.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                
            }
        }
        #endregion WriteArrayToTxt
        #endregion debug button
    }
}
