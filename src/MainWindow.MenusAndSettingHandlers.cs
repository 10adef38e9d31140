/*
 * Moves motor-driver settings between a loaded config file, the window's controls and the shared
 * m_sMotorParamCfg structure, and handles the menu commands. OpenSpecifyConfig copies the loaded
 * values from commonConfigSetting into m_sMotorParamCfg. Saving goes the other way: the UI is
 * converted to parameters, then written to a chosen file. Radio buttons and combo boxes each write
 * one field of m_sMotorParamCfg. The PWM curve sliders compare each point with its neighbours on a
 * common scale, step a crossing slider back and commit only values that fit, then redraw the
 * curve.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace  Prod_FT1601Debugger
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns LoadConfig's code unchanged when it is nonzero. Only on 0 does it copy every
        /// loaded field into the FGRD, Hall, drive, register, protection, user-status and
        /// on/off-test sub-structures, and then it returns 0.
        /// </summary>
        public int OpenSpecifyConfig(string filename)
        {                     
            int iRet = commonConfigSetting.LoadConfig(filename);
            if (iRet != 0)
            {
                // Returning here skips every copy below, so m_sMotorParamCfg keeps the values it
                // held before the failed load.
                return iRet;
            }

            m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel = commonConfigSetting.m_byFGRD_Sel;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel = commonConfigSetting.m_byStaDutySel;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj = commonConfigSetting.m_byBemfHysAdj;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byKpiSelModel = commonConfigSetting.m_KpiSelMod;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedPin = commonConfigSetting.m_SpeedPin;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = commonConfigSetting.m_bySpeedMod;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = commonConfigSetting.m_byPwmFPGA_En;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En = commonConfigSetting.m_byQuickSta_En;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En = commonConfigSetting.m_bySpdLoop_En;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom = commonConfigSetting.m_bySpd_Zoom;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En = commonConfigSetting.m_bySpd_100_En;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min = commonConfigSetting.m_bySpd_Min;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max = commonConfigSetting.m_bySpd_Max;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin = commonConfigSetting.m_iSpeedMinText;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMax = commonConfigSetting.m_iSpeedMaxText;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp = commonConfigSetting.m_iKp;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi = commonConfigSetting.m_iKi;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep = commonConfigSetting.m_byDutyStep;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel = commonConfigSetting.m_byCurveSel;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis = commonConfigSetting.m_byPwmOFFDis;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On = commonConfigSetting.m_byPwmY_On;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On = commonConfigSetting.m_byPwmX_On;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50 = commonConfigSetting.m_byPwmY_50;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75 = commonConfigSetting.m_byPwmY_75;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max = commonConfigSetting.m_byPwmY_Max;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P = commonConfigSetting.m_byPwmX_P;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byJiDuiShu = commonConfigSetting.m_byJiDuiShu;
        
            // The ISD configuration byte is filled from the loaded m_byISD_DIS field.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig = commonConfigSetting.m_byISD_DIS;

            m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl = commonConfigSetting.m_byHallInmCtrl;
            m_sMotorParamCfg.m_sHallCfg.iHallPlate = commonConfigSetting.m_byHallPlate;

            m_sMotorParamCfg.m_sDriveControlCfg.byModeSel = commonConfigSetting.m_byModeSel;
            m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = commonConfigSetting.m_byDrvMode;
            m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0 = commonConfigSetting.m_iLeadLag0;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1 = commonConfigSetting.m_byLeadLag1;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2 = commonConfigSetting.m_byLeadLag2;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = commonConfigSetting.m_byLeadLag3;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc = commonConfigSetting.m_byLeadSrc;
            m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg = commonConfigSetting.m_byRiseCfg;
            m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg = commonConfigSetting.m_byFallCfg;
            m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag = commonConfigSetting.m_byStaLeadLag;
            m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg_1 = commonConfigSetting.m_byRiseCfg_1;
            m_sMotorParamCfg.m_sDriveControlCfg.byBlockCfg = commonConfigSetting.m_byBlockCfg;
            m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg_1 = commonConfigSetting.m_byFallCfg_1;
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = commonConfigSetting.m_byAutoLeadEn;
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu = commonConfigSetting.m_byAutoLeadAccu;
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = commonConfigSetting.m_byAutoLeadRange;
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep = commonConfigSetting.m_byAutoLeadSeep;
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin = commonConfigSetting.m_byAutoLeadWin;

            // byHallExt is always reset to 0 on load; no loaded value feeds it.
            m_sMotorParamCfg.m_sHallCfg.byHallExt = 0;
            m_sMotorParamCfg.m_sHallCfg.byHallInv = commonConfigSetting.m_byHallInv;
            m_sMotorParamCfg.m_sHallCfg.byHallInm = commonConfigSetting.m_byHallInm;
            m_sMotorParamCfg.m_sHallCfg.iHallHori = commonConfigSetting.m_iHallHori;
            m_sMotorParamCfg.m_sHallCfg.iHallHos = commonConfigSetting.m_iHallHos;
            m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl = commonConfigSetting.m_byHallInmCtrl;
            m_sMotorParamCfg.m_sHallCfg.iHallPlate = commonConfigSetting.m_byHallPlate;

            m_sMotorParamCfg.m_sRegCfg.byE1 = commonConfigSetting.m_byE1;
            m_sMotorParamCfg.m_sRegCfg.byE2 = commonConfigSetting.m_byE2;
            m_sMotorParamCfg.m_sRegCfg.byE3 = commonConfigSetting.m_byE3;
            m_sMotorParamCfg.m_sRegCfg.byE4 = commonConfigSetting.m_byE4;
            m_sMotorParamCfg.m_sRegCfg.byE5 = commonConfigSetting.m_byE5;
            m_sMotorParamCfg.m_sRegCfg.byE6 = commonConfigSetting.m_byE6;

            m_sMotorParamCfg.m_sProtectCfg.byFaultRB = commonConfigSetting.m_byFaultRB;
            m_sMotorParamCfg.m_sProtectCfg.bySlpDis = commonConfigSetting.m_bySlpDis;
            m_sMotorParamCfg.m_sProtectCfg.byLCPDis = commonConfigSetting.m_byLCPDis;
            m_sMotorParamCfg.m_sProtectCfg.byLCPSel = commonConfigSetting.m_byLCPSel;
            m_sMotorParamCfg.m_sProtectCfg.byOcpDis = commonConfigSetting.m_byOcpDis;
            m_sMotorParamCfg.m_sProtectCfg.byOtpDis = commonConfigSetting.m_byOtpDis;
            m_sMotorParamCfg.m_sProtectCfg.byOvpDis = commonConfigSetting.m_byOvpDis;
            m_sMotorParamCfg.m_sProtectCfg.byStallDis = commonConfigSetting.m_byStallDis;
            m_sMotorParamCfg.m_sProtectCfg.byStallThr = commonConfigSetting.m_byStallThr;
            m_sMotorParamCfg.m_sProtectCfg.byUVLOThr = commonConfigSetting.m_byUVLOThr;

            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = commonConfigSetting.m_bySlaveId;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = commonConfigSetting.m_iSpdCtrl;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg = commonConfigSetting.m_byDebugCfg;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = commonConfigSetting.m_byDebugCT;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode = commonConfigSetting.m_wSpdCode;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin = commonConfigSetting.m_fPwmFin;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed = commonConfigSetting.m_wSpeed;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot = commonConfigSetting.m_byBoot;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus = commonConfigSetting.m_byMotorStatus;

            // Some on/off-test fields come from differently named sources: the duration fields
            // come from the *DuringTime values, and wTotalSetCnt comes from m_TotalTime.
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = commonConfigSetting.m_StartDuty;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = commonConfigSetting.m_StartDuringTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = commonConfigSetting.m_StopDuty;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = commonConfigSetting.m_StopDuringTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = commonConfigSetting.m_TotalTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch = commonConfigSetting.m_DirSwitch;
            // Only reached when LoadConfig succeeded, so this always returns 0.
            return iRet;
        }

        /// <summary>
        /// ConverUIToParam runs before the dialog opens, so the parameters are converted even if
        /// the user then cancels. The file is written only when the dialog returns true.
        /// </summary>
        private void menuSave_Click(object sender, RoutedEventArgs e)
        {
            //create save file dialog
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            // Only .pfd files are offered, and RestoreDirectory puts the working directory back
            // after the dialog closes.
            saveFileDlg.Filter = "pfd files(*.pfd)|*.pfd";
            saveFileDlg.FilterIndex = 1;
            saveFileDlg.RestoreDirectory = true;

            //convet UI to param
            ConverUIToParam();

            commonConfigSetting.m_byLogEn = 0;
            // IsChecked is a nullable bool, so comparing with true treats both unchecked and
            // indeterminate as 0.
            if (true == checkBox_SimulateComm.IsChecked)
            {
                commonConfigSetting.m_byLogEn = 1;
            }

            //display
            if (true == saveFileDlg.ShowDialog())
            {
                // The user config is refreshed from the UI before SaveSpecifyConfig, so the file
                // gets the current control values.
                UpdateUIDataToUserCfg();
                SaveSpecifyConfig(saveFileDlg.FileName);
            }

        }

        /// <summary>
        /// The UI is cleared before LoadDefaultConfig, so the defaults are written into emptied
        /// controls.
        /// </summary>
        private void MenuLoadDefaultCfg_Click(object sender, RoutedEventArgs e)
        {
            ClearUIContent();

            LoadDefaultConfig();
        }

        private void menuDebug_Click(object sender, RoutedEventArgs e)
        {
            // The enabled state of btnDebug is the only connection check; a disabled button stops
            // the menu with a warning.
            if (false == btnDebug.IsEnabled)
            {
                System.Windows.MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }

            // Forwards to the button handler with the menu's own sender and args, so the menu and
            // the button run the same code.
            btnDebug_Click(sender, e);
        }

        private void menuStop_Click(object sender, RoutedEventArgs e)
        {
            // Same gate as the debug menu, but it checks btnStartBw and then forwards to that
            // button's handler.
            if (false == btnStartBw.IsEnabled)
            {
                System.Windows.MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }

            btnStartBw_Click(sender, e);
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            // The about text starts from the window Title, and each further line is separated from
            // the previous one by a blank line.
            string strInfo = Title;
            strInfo += "\r\n\r\n";
            strInfo += "https://www.motordrive.example";
            strInfo += "\r\n\r\n";
            strInfo += "All rights reserved. © 2022 Selmerel Tech.";

            System.Windows.MessageBox.Show(strInfo,"About");
        }


        private void checkBox_AutoExitMsgBox_Checked(object sender, RoutedEventArgs e)
        {
            // m_isExitMsgBoxAuto simply mirrors the checkbox; the unchecked handler below sets it
            // back to false.
            m_isExitMsgBoxAuto = true;
        }

        private void checkBox_AutoExitMsgBox_Unchecked(object sender, RoutedEventArgs e)
        {
            m_isExitMsgBoxAuto = false;
        }

        private void comboBox_FGRD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item's position in the list is stored as the encoded value, so the order of the
            // combo items must match the device encoding. A SelectedIndex of -1 becomes 255
            // through the unchecked byte cast.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel = (byte)comboBox_FGRD.SelectedIndex;
        }

        private void radioBtn_SpeedMod_PWM_Checked(object sender, RoutedEventArgs e)
        {
            // PWM mode stores 0 and I2C mode stores 1 in the same bySpeedMod field.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = 0;
        }

        private void radioBtn_SpeedMod_I2C_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = 1;
        }

        private void radioBtn_PwmFPGADis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 0;
        }

        private void radioBtn_PwmFPGAEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 1;
        }

        private void radioBtn_QuickSTADis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En = 0;
        }

        private void radioBtn_QuickSTAEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En = 1;
        }


        /// <summary>
        /// Switches to open loop. It shows the curve-select panel, hides spd_100EN, clears
        /// bySpdLoop_En and enables the open-loop items.
        /// </summary>
        private void radioBtn_SpdLoopDis_Checked(object sender, RoutedEventArgs e)
        {

            curve_sel_stackpanel.Visibility = Visibility.Visible;
            spd_100EN.Visibility = Visibility.Collapsed;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En = 0;
            OpenLoopItemsEnable(true);

            // OpenLoopItemsEnable(true) runs first, so when curve select is on, the Y50/Y75 items
            // are disabled again after it.
            if (true == radioBtn_CurveSELEn.IsChecked)
            {
                PwmY50Y75ItemsEnable(false);
            }
             // The open-loop display shows label_BaiFenHao and hides the RPM label and
             // Label_Unit2.
             label_BaiFenHao.Visibility = Visibility.Visible;
            label_RPM.Visibility = Visibility.Hidden;
            Label_Unit2.Visibility = Visibility.Hidden;

  
            // The speed text is recomputed from the current slider position, so it matches the new
            // mode without the slider having to move.
            int iSpdctrlValue = Convert.ToInt32(slider_Spdctrl.Value);
            text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(iSpdctrlValue));

            BeginDrawCurve();
        }



        /// <summary>
        /// Switches to closed loop. It hides the curve-select panel, shows spd_100EN, sets
        /// bySpdLoop_En to 1 and disables the open-loop items.
        /// </summary>
        private void radioBtn_SpdLoopEn_Checked(object sender, RoutedEventArgs e)
        {

            curve_sel_stackpanel.Visibility = Visibility.Collapsed;
            spd_100EN.Visibility = Visibility.Visible;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En = 1;
            OpenLoopItemsEnable(false);
            
            label_BaiFenHao.Visibility = Visibility.Hidden;
            label_RPM.Visibility = Visibility.Visible;
            Label_Unit1.Visibility = Visibility.Hidden;
            
            
            int iSpdctrlValue = Convert.ToInt32(slider_Spdctrl.Value);
            string sZoomText = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            // The last four characters of the zoom combo's selected value are cut off before the
            // text is passed on. An empty or shorter value makes Substring throw
            // ArgumentOutOfRangeException.
            sZoomText = sZoomText.Substring(0,sZoomText.Length-4);
            text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(sZoomText, iSpdctrlValue));

            BeginDrawCurve();
            // In the closed-loop branch, Spdctrl_Change recomputes the text through
            // CloseRPMCaculation from the stored iSpdCtrl, which replaces the text set just above.
            Spdctrl_Change(m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl);
        }

 
        private void radioBtn_CurveSELDis_Checked(object sender, RoutedEventArgs e)
        {
            // Curve select off stores 0 and re-enables the Y50/Y75 controls; the En handler below
            // stores 1 and disables them. Both redraw the curve.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel = 0;

            PwmY50Y75ItemsEnable(true);

            BeginDrawCurve();
        }

        private void radioBtn_CurveSELEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel = 1;

            PwmY50Y75ItemsEnable(false);

            BeginDrawCurve();
        }

        public void radioBtn_PwmOFFDis_Checked(object sender, RoutedEventArgs e)
        {
            // The field is a disable flag, so the Dis button stores 1 and the En button stores 0.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis = 1;
        }

        public void radioBtn_PwmOFFEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis = 0;
        }


        private void comboBox_DutyStep_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is stored as the step code, in the same way as the FGRD combo.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep = (byte)comboBox_DutyStep.SelectedIndex;
        }

        //判断X_XP之间点，必要时修正
        private void CompareX_XP()
        {
            // onlyChangeValue is cleared at the start of every check.
            onlyChangeValue = false;

            //需要修正，
            double dPWMX_P = Convert.ToDouble(textBlock_PwmXP.Text);
            // Both values are read from the display text blocks, not the raw sliders, so callers
            // must update textBlock_PwmXON before calling. Text that is not numeric throws
            // FormatException to the caller.
            double dPWMX_On = Convert.ToDouble(textBlock_PwmXON.Text);
            // XP is raised by only one step per call. For example, with XP shown as 20 and XON as
            // 25, byPwmX_P goes up by one. A byte at 255 wraps to 0.
            if (dPWMX_P < dPWMX_On)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P = (byte)(m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P + 1);
                // While the XP text box has focus, only the struct field is bumped and the slider
                // is not moved.
                if (!textBox_PwmXP.IsFocused)
                {
                    slider_PwmXP.Value = slider_PwmXP.Value + 1;
                }
                OutputDebugString("textBox_PwmXP.Text999:" + textBox_PwmXP.Text);
                OutputDebugString("textBlock_PwmXP.Text999:" + textBlock_PwmXP.Text);
                if (this.slider_PwmXP.Value == 31)
                {
                    OutputDebugString("textBox_PwmXP.Text999:" + textBox_PwmXP.Text);
                    OutputDebugString("textBlock_PwmXP.Text999:" + textBlock_PwmXP.Text);
                }
            }
        }
        //判断y50-75之间点，必要时修正
        private int CompareY()
        {
            //需要修正，
            double dPWMY_On = Convert.ToDouble(textBlock_PwmYON.Text);
            // Parses the YON, Y50 and Y75 display texts; any that is not numeric throws
            // FormatException out to the caller.
            double dPWMY_50 = Convert.ToDouble(textBlock_PwmY50.Text);
            double dPWMY_75 = Convert.ToDouble(textBlock_PwmY75.Text);
            if (dPWMY_50 < dPWMY_On)
            {
                if (this.isShowMessage)
                {
                    isShowMessage = false;
                    isShowMessage = true;
                }
            }

            if (dPWMY_50 > dPWMY_75)
            {
                if (this.isShowMessage)
                {
                    isShowMessage = false;
                    isShowMessage = true;
                }
            }
            // Returns 0 in every case, whichever comparison matched.
            return 0;
        }

        private void slider_PwmXON_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to a byte. The raw step goes to the text box and the
            // converted value goes to the text block.
            Slider slPwmXON = sender as Slider;
            byte byPwmXON = (byte)slPwmXON.Value;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On = byPwmXON;
            textBox_PwmXON.Text = Convert.ToString(byPwmXON);
            textBlock_PwmXON.Text = Convert.ToString(HandlePwmX_OnDisplay(byPwmXON));
            
            //大于xp，需要调整并退出
            CompareX_XP();
            
            BeginDrawCurve();
        }

        private void slider_PwmYON_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sliderPwmYON = sender as Slider;
            byte byPwmYon = (byte)sliderPwmYON.Value;

            // Both points are put on one scale before comparing: YON is raw×4 and Y50 is raw×4+64.
            int iPwmY_50 = (int)slider_PwmY50.Value;
            int iPwmY50 = (iPwmY_50 * 4) + 64;
            int iPwmYon = byPwmYon * 4;
            int iValue = iPwmYon - iPwmY50;


            // If YON would pass Y50, the slider is moved back and the struct is left unchanged.
            // Assigning the slider raises this handler again with the new value.
            if (iValue > 0) //fabricant model max sta >= y_50
            {
                // This equals byPwmYon−1, so YON moves back one step per re-entry. With Y50 raw 10
                // (104) and YON raw 30 (120), the slider steps down 29, 28, 27, 26; at 26 (104)
                // the difference is 0 and the value is committed.
                iValue = (iPwmYon / 4) - 1;
                slider_PwmYON.Value = iValue;
            }
            else
            {

                // Only an accepted value reaches m_sMotorParamCfg and the display fields.
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On = byPwmYon;

                textBox_PwmYON.Text = Convert.ToString(byPwmYon);
                textBlock_PwmYON.Text = Convert.ToString(HandlePwmXY_OnDisplay(byPwmYon));

                BeginDrawCurve();
            }

        }
        private void slider_PwmY50_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slPwmY50 = sender as Slider;
            byte byPwmY50 = (byte)slPwmY50.Value;
            // The display value is computed before the checks but is used only if the value is
            // accepted.
            double displayValue = HandlePwmY_50Display(byPwmY50);
            Console.WriteLine(byPwmY50.ToString());
           
                  string valuePwmYon = textBox_PwmYON.Text;
                  // With an empty YON text box, nothing is checked or committed.
                  if (valuePwmYon.Length == 0)
                    {
                        return;
                    }

                    // Convert.ToInt16 throws on non-numeric text; this handler has no try/catch.
                    int iPwmYon = Convert.ToInt16(valuePwmYon);
                    int iPwmY75 = Convert.ToInt16(textBox_PwmY75.Text);
                    int iPwmY_Yon = iPwmYon * 4;
                    // Common scale: Y50 is raw×4+64 and Y75 is raw×4+128.
                    int iPwmY_50 = byPwmY50 * 4 + 64;
                    int iPwmY_75 = iPwmY75 * 4 + 128;
                    if (iPwmY_Yon - iPwmY_50 > 0) //>ON,y_50 >= Y_ON
                    {
                        // Pulls Y50 up to meet YON. With YON raw 30 (120) and Y50 raw 12 (112):
                        // (121−64)/4 = 14 in integer division, and 14 gives 120, which is accepted
                        // on re-entry.
                        iPwmY_50 = (iPwmY_Yon + 1 - 64) / 4;
                        slider_PwmY50.Value = iPwmY_50;
                    }
                    else if ((iPwmY_50 - iPwmY_75) > 0) //y_50 <= y_75
                    {
                        // This equals byPwmY50−1. With Y75 raw 5 (148) and Y50 raw 22 (152), the
                        // slider moves to 21 (148), which is then accepted.
                        iPwmY_50 = (iPwmY_50 - 64) / 4 - 1;
                        slider_PwmY50.Value = iPwmY_50;
                    }
                    else
                    {
                        m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50 = byPwmY50;
                        textBox_PwmY50.Text = Convert.ToString(byPwmY50);
                        textBlock_PwmY50.Text = Convert.ToString(displayValue);
                        CompareY();
                        BeginDrawCurve();
                    }
            
            
        }
        private void slider_PwmY75_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Every exception is swallowed, so a bad Y50 or YMax text just leaves Y75 uncommitted.
            try
            {
                Slider slPwmY75 = sender as Slider;
                byte byPwmY75 = (byte)slPwmY75.Value;

                //限制点在50-max之间
                int iPwmY_50 = Convert.ToInt16(textBox_PwmY50.Text);
                int iPwmY_Max = Convert.ToInt16(textBox_PwmYMax.Text);

                int iPwmY_75 = byPwmY75 * 4 + 128;
                // YMax is on an inverted scale, 255−4×raw, so a larger raw YMax gives a lower
                // ceiling. For example, raw 10 gives 215.
                int iPwmY_max = 255 - 4 * iPwmY_Max;
                int iPwmY_50_Tmp = iPwmY_50 * 4 + 64;
                if ((iPwmY_50_Tmp - iPwmY_75) > 0) //y_75 >= y_50
                {
                    // With Y50 raw 20 (144) and Y75 raw 3 (140): (145−128)/4 = 4, which gives 144
                    // and is accepted on re-entry.
                    iPwmY_75 = (iPwmY_50_Tmp + 1 - 128) / 4;
                    slider_PwmY75.Value = iPwmY_75;  //这里只保证最后到90%，但是有可能，数值还是不满足要求需要后面的判断
                }
                else if ((iPwmY_75 - iPwmY_max) > 0) //y_75 <= y_max
                {
                    // With the ceiling at 215 and Y75 raw 25 (228): (214−128)/4 = 21, which gives
                    // 212 and is accepted.
                    iPwmY_75 = (iPwmY_max - 1 - 128) / 4;
                    slider_PwmY75.Value = iPwmY_75;
                }
                else
                {
                    //UI上升正确值
                    m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75 = byPwmY75;
                    textBox_PwmY75.Text = Convert.ToString(byPwmY75);
                    textBlock_PwmY75.Text = Convert.ToString(HandlePwmY_75Display(byPwmY75));

                    BeginDrawCurve();
                }
            }
            catch (Exception)
            {

                
            }

        }
        private void slider_PwmYMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slPwmYMax = sender as Slider;
            byte byPwmYMax = (byte)slPwmYMax.Value;

            // Unlike the Y75 handler, a non-numeric Y75 text throws here without being caught.
            int iPwmY75 = Convert.ToInt16(textBox_PwmY75.Text);

            double displayValue = HandlePwmY_MaxDisplay(byPwmYMax);

            //数据对齐操作
            int iPwmY_75 = iPwmY75 * 4 + 128;
            // Same inverted scale as in the Y75 handler: a larger raw YMax lowers the ceiling.
            int iPwmY_max = 255 - byPwmYMax * 4;
            if ((iPwmY_75 - iPwmY_max) > 0) //y_max >= y_75
            {
                // This equals byPwmYMax−1, which lowers raw and raises the ceiling. With Y75 raw
                // 20 (208) and YMax raw 13 (203), the slider moves to 12 (207) and then 11 (211),
                // which is accepted.
                iPwmY_max = (255 - iPwmY_max) / 4 - 1;
                slider_PwmYMax.Value = iPwmY_max;

                // Marks this routed change as handled after queuing the corrected slider value.
                e.Handled = true;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max = byPwmYMax;
                textBox_PwmYMax.Text = Convert.ToString(byPwmYMax);
                textBlock_PwmYMax.Text = Convert.ToString(displayValue);
                BeginDrawCurve();
            }
        }
        private void slider_Spdctrl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sdSpdctrl = sender as Slider;
            int intSpdctrl = (int)sdSpdctrl.Value;
            // The integer slider value is stored before the display is refreshed, so the
            // closed-loop path in the loop-mode handlers reads it from iSpdCtrl.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = intSpdctrl;
            textBox_Spdctrl.Text = Convert.ToString(intSpdctrl);            

            Spdctrl_Change(intSpdctrl);
        }

        private void Spdctrl_Change(int value)
        {
            // Open loop shows the percentage from HandleSpdctrlDisplay; otherwise the value goes
            // through the RPM estimate.
            if (true == radioBtn_SpdLoopDis.IsChecked)
            {
                text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(value));
            }
            else
            {
                // In closed loop a negative value changes nothing, so the text keeps its last
                // value.
                if (value < 0)
                {
                    return;
                }
                // Dividing by 2.56 maps the control range onto percent, so 128 gives 50.0. The
                // result is kept in the shared g_spdInputValue.
                g_spdInputValue = value / 2.56;                                        
                CloseRPMCaculation(g_spdInputValue);
            }
        }

        /// <summary>
        /// Maps a percent input to RPM using the XON/XP display percents as a band and the
        /// Spd_Min/Spd_Max boxes as RPM endpoints. Every non-NaN input lands in one branch, so the
        /// text is always written unless parsing fails.
        /// </summary>
        private void CloseRPMCaculation(double inputValue)
        {
            try
            {
                // Any parse failure falls into the empty catch and leaves text_Spdctrl unchanged.
                double spdMin = double.Parse(textBlock_PwmXON.Text);
                double spdMax = double.Parse(textBlock_PwmXP.Text);
                double spdMinValue= double.Parse(Spd_Min_TextBox.Text);
                double spdMaxValue= double.Parse(Spd_Max_TextBox.Text);
                // Inside the XON to XP band the minimum RPM is shown. With XON 10 and XP 20, an
                // input of 15 shows Spd_Min. If XP is above 98, inputs between 98 and XP also land
                // here.
                if (inputValue >= spdMin && inputValue <= spdMax)
                {

                    text_Spdctrl.Text = spdMinValue.ToString();
                }
                else if (inputValue > spdMax && inputValue <= 98)
                {
                    // Between XP and 98 percent, the shown RPM comes from InterpolateCurveValue
                    // with the end points (XP, min RPM) and (98, max RPM).
                    double resultValue = InterpolateCurveValue(spdMax, spdMinValue, 98, spdMaxValue, inputValue);
                    text_Spdctrl.Text = resultValue.ToString();
                }
                else if (inputValue < spdMin)
                {
                    // Below XON the speed is shown as 0; above 98 it is shown as the maximum RPM.
                    text_Spdctrl.Text = "0";
                }
                else if (inputValue > 98)
                {
                    text_Spdctrl.Text = spdMaxValue.ToString();
                }
            }
            catch (Exception)
            {

                
            }
        
        }
   

        private void textBox_Spdctrl_LostFocus(object sender, RoutedEventArgs e)
        {
            int iRet = 0;

            string sValue = textBox_Spdctrl.Text;

            try
            {
                // UInt16.Parse rejects negatives, non-integers and values above 65535 by throwing,
                // and the catch below handles them. Values from 256 to 65535 are caught by the
                // range check instead.
                UInt16 wValue = UInt16.Parse(sValue);
                if (wValue > 255)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                iRet = 1;
            }

            // A valid entry leaves everything as it is. Only invalid text is replaced, and the
            // displayed speed is recomputed to match the restored value.
            if (0 != iRet)
            {
                // When m_byIsLoadDefault is 1, the restored value is the stored iSpdCtrl;
                // otherwise it comes from the Cfg_SpdctrlDef resource.
                if (1 == m_byIsLoadDefault)
                {
                    int iValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl;
                    
                    textBox_Spdctrl.Text = Convert.ToString(iValue);

                    //open loop
                    if (true == radioBtn_SpdLoopDis.IsChecked)
                        text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(iValue));
                    else
                    {
                        // Same trimming as in the closed-loop handler: the last four characters of
                        // the zoom text are dropped, and a shorter value throws.
                        string sZoomText = Convert.ToString(comboBox_SpdZoom.SelectedValue);
                        sZoomText = sZoomText.Substring(0,sZoomText.Length - 4);
                        text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(sZoomText, iValue));
                    }
                }
                else
                {
                    //get default spdctrl value
                    string sValueDefaut = (string)this.FindResource("Cfg_SpdctrlDef");
                    // The resource string is parsed as hexadecimal. A string "80", for example,
                    // would give 128. FindResource throws if the key is missing.
                    int iValue = Convert.ToInt32(sValueDefaut, 16);

                    textBox_Spdctrl.Text = Convert.ToString(iValue);

                    //open loop
                    if (true == radioBtn_SpdLoopDis.IsChecked)
                        text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(iValue));
                    else
                    {
                        string sZoomText = Convert.ToString(comboBox_SpdZoom.SelectedValue);
                        sZoomText = sZoomText.Substring(0,sZoomText.Length - 4);
                        text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(sZoomText, iValue));
                    }
                }

            }
        }

        private void comboBox_FaultRB_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The fault-readback combo index is stored directly as the code, and -1 becomes 255.
            m_sMotorParamCfg.m_sProtectCfg.byFaultRB = (byte)comboBox_FaultRB.SelectedIndex;
        }

        private void comboBox_LCPSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byLCPSel = (byte)comboBox_LCPSel.SelectedIndex;
        }

        private void radioBtn_SlpDis_Checked(object sender, RoutedEventArgs e)
        {
            // The protection fields are disable flags: each Dis button stores 1 and each En button
            // stores 0.
            m_sMotorParamCfg.m_sProtectCfg.bySlpDis = 1;
        }

        private void radioBtn_SlpEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.bySlpDis = 0;
        }

        private void radioBtn_LCPDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byLCPDis = 1;
        }

        private void radioBtn_LCPEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byLCPDis = 0;
        }

        public void radioBtn_OcpDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byOcpDis = 1;
        }

        public void radioBtn_OcpEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byOcpDis = 0;
        }

        public void radioBtn_OtpDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byOtpDis = 1;
        }

        public void radioBtn_OtpEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byOtpDis = 0;
        }

        public void radioBtn_OvpDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byOvpDis = 1;
        }

        public void radioBtn_OvpEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byOvpDis = 0;
        }

        /// <summary>
        /// Besides setting byStallDis to 1, disabling stall protection enables the Hall plate label
        /// and both Hall plate radio buttons.
        /// </summary>
        private void radioBtn_StallDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byStallDis = 1;
            label_hall_plate.IsEnabled = true;
            radioBtn_HallPlateDis.IsEnabled = true;
            radioBtn_HallPlateEn.IsEnabled = true;
        }

    }
}
