/*
 * Shows the motor-driver settings held in the window's m_by fields on its controls, and checks
 * values the user types or scrolls in. RefreshUI copies the fields into combo boxes, radio pairs,
 * sliders and text pairs, turning raw values into display units through the Handle…Display
 * helpers; the Read button runs it right after ReadRegis. Enter-key handlers check typed text
 * against fixed ranges before moving a slider. Mouse-wheel handlers step a slider by one per notch
 * while keeping the minimum speed at or below the maximum and Pwm_Y_On ≤ Pwm_Y_50 ≤ Pwm_Y_75 ≤
 * Pwm_Y_Max, comparing display values. Several of these checks parse numbers back out of the text
 * blocks RefreshUI fills, so the text format of those blocks is shared state.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Pushes every cached register field into its control, so it must run after the fields are
        /// loaded (see btnRead_Click). Later steps read controls set earlier in this method: the
        /// speed-zoom combo and the speed-loop radio button, so the order of the blocks matters.
        /// </summary>
        private void RefreshUI()
        {
            // Shows the slave id as "0x" plus two uppercase hex digits; for example 26 becomes
            // "0x1A".
            string strShowByte = string.Format("0x{0:X2}", m_bySlaveId);
            textBox_SlvID.Text = strShowByte;

            // Combo indexes map one-to-one onto the stored field values, so the item order in each
            // combo must match the register encoding.
            comboBox_FGRD.SelectedIndex = m_byFGRDSel;
            comboBox_BemfHysAdj.SelectedIndex = m_byBemfHysAdj;

            // 获取speedMod设置
            if (m_bySpeedMod == 0)
            {
                // For these flags a value of 0 checks the "Dis" button and any nonzero value
                // checks the "En" button.
                this.radioBtn_SpeedModDis.IsChecked = true;
            }
            else
            {
                this.radioBtn_SpeedModEn.IsChecked = true;
            }

            // 获取pwmFPGA选项
            if (m_byPwmFPGA == 0)
            {
                this.radioBtn_PwmFPGADis.IsChecked = true;
            }
            else
            {
                this.radioBtn_PwmFPGAEn.IsChecked = true;
            }

            // 获取快速软启选项
            if (m_byQuickSta == 0)
            {
                this.radioBtn_QuickSTADis.IsChecked = true;
            }
            else
            {
                this.radioBtn_QuickSTAEn.IsChecked = true;
            }

            // 获取调速环使能
            if (m_bySpdLoop == 0)
            {
                this.radioBtn_SpdLoopDis.IsChecked = true;
            }
            else
            {
                this.radioBtn_SpdLoopEn.IsChecked = true;
            }

            // 获取Spd100Mod选项
            if (m_bySpd100 == 0)
            {
                this.radioBtn_Spd100Dis.IsChecked = true;
            }
            else
            {
                this.radioBtn_Spd100En.IsChecked = true;
            }

            // CurveSEL选项
            if (m_byCurveSel == 0)
            {
                this.radioBtn_CurveSELDis.IsChecked = true;
            }
            else
            {
                this.radioBtn_CurveSELEn.IsChecked = true;
            }

            // 获取PwmOff模式
            if (m_byPwmOFF == 0)
            {
                // For PwmOFF the mapping is inverted: 0 checks the "En" button and any nonzero
                // value checks "Dis".
                this.radioBtn_PwmOFFEn.IsChecked = true;
            }
            else
            {
                this.radioBtn_PwmOFFDis.IsChecked = true;
            }

            // Set before the speed labels below, because they read comboBox_SpdZoom.SelectedValue
            // to get the zoom text.
            this.comboBox_SpdZoom.SelectedIndex = m_bySpdZoom;

            // 设置转速环差值
            this.comboBox_DutyStep.SelectedIndex = m_byDutyStep;

            // 设置转速环最低转速
            this.slider_SpdMin.Value = m_bySpdMin;
            // Each slider-backed setting is shown three ways: the slider position, the raw value
            // in the text box, and the value converted to display units in the text block.
            this.textBox_SpdMin.Text = Convert.ToString(m_bySpdMin);
            // Takes the text of the zoom item that has just been selected.
            string SpdZoom = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            // Drops the last four characters of the zoom text before it is passed to the
            // Handle…Display helpers.
            SpdZoom = SpdZoom.Substring(0, SpdZoom.Length-4);
            // Converts the raw minimum speed through the zoom setting, truncates it to an int and
            // appends " RPM". The wheel handlers later split this text on the space to get the
            // number back.
            this.textBlock_SpdMin.Text = Convert.ToString((int)(HandleSpd_MinDisplay(SpdZoom, m_bySpdMin))) + " RPM";

            // 设置最高转速
            this.slider_SpdMax.Value = m_bySpdMax;
            // Same three-way display as the minimum speed, using the max-speed conversion and the
            // same zoom text.
            this.textBox_SpdMax.Text = Convert.ToString(m_bySpdMax);
            // The wheel handlers compare against this text, so it must keep the "<number> RPM"
            // form.
            this.textBlock_SpdMax.Text = Convert.ToString((int)(HandleSpd_MaxDisplay(SpdZoom, m_bySpdMax))) + " RPM";

            // 取过压选项
            if (m_byIsdSel == 0)
            {
                // Inverted mapping: m_byIsdSel 0 checks the "En" button.
                radioBtn_PwmISDEn.IsChecked = true;
            }
            else
            {
                radioBtn_PwmISDDis.IsChecked = true;
            }

            // 测速脉冲宽度
            this.comboBox_Kpi_Sel.SelectedIndex = m_byKpiSel;


            // 测速输出极性
            byte speedPin = (byte)((m_bySpeedPl << 1) | m_bySpeedPu);
            // Packs the polarity bit above the pull-up bit into one combo index; for example
            // m_bySpeedPl 1 and m_bySpeedPu 0 give 2, so with each bit at 0 or 1 the index runs
            // from 0 to 3.
            this.comboBox_Speed_Pin.SelectedIndex = speedPin;

            // 设置Pwm_Y_On
            this.slider_PwmYON.Value = m_byPwmYOn;
            this.textBox_PwmYON.Text = Convert.ToString(m_byPwmYOn);
            // The PWM wheel handlers parse this and the other PWM text blocks with double.Parse,
            // so the blocks must hold only the number, with no unit.
            this.textBlock_PwmYON.Text = Convert.ToString(HandlePwmXY_OnDisplay(m_byPwmYOn));

            // 设置Pwm_X_On
            this.slider_PwmXON.Value = m_byPwmXOn;
            this.textBox_PwmXON.Text = Convert.ToString(m_byPwmXOn);
            // Pwm_X_On uses its own converter, HandlePwmX_OnDisplay, where Pwm_Y_On above uses
            // HandlePwmXY_OnDisplay.
            this.textBlock_PwmXON.Text = Convert.ToString(HandlePwmX_OnDisplay(m_byPwmXOn));

            // 设置Pwm_Y_50
            this.slider_PwmY50.Value = m_byPwmY50;
            this.textBox_PwmY50.Text = Convert.ToString(m_byPwmY50);
            // Read back by the Pwm_Y_On and Pwm_Y_75 wheel handlers as the neighbouring limits in
            // the duty ordering.
            this.textBlock_PwmY50.Text = Convert.ToString(HandlePwmY_50Display(m_byPwmY50));

            // 设置Pwm_Y_75
            this.slider_PwmY75.Value = m_byPwmY75;
            this.textBox_PwmY75.Text = Convert.ToString(m_byPwmY75);
            // Read back by the Pwm_Y_50 and Pwm_Y_Max wheel handlers as a neighbouring limit.
            this.textBlock_PwmY75.Text = Convert.ToString(HandlePwmY_75Display(m_byPwmY75));

            // 设置Pwm_Y_Max
            this.slider_PwmYMax.Value = m_byPwmYMax;
            this.textBox_PwmYMax.Text = Convert.ToString(m_byPwmYMax);
            // Read back by the Pwm_Y_75 wheel handler as its upper limit.
            this.textBlock_PwmYMax.Text = Convert.ToString(HandlePwmY_MaxDisplay(m_byPwmYMax));

            // 设置m_Pwm_XP
            this.slider_PwmXP.Value = m_byXP;
            this.textBox_PwmXP.Text = Convert.ToString(m_byXP);
            // XP is later kept at or above half of Pwm_X_On (see textBox_PwmXP_KeyDown_Logic).
            this.textBlock_PwmXP.Text = Convert.ToString(HandlePwmXPDisplay(m_byXP));

            // 测速信号极性
	        this.comboBox_Speed_Pin.SelectedIndex = m_bySpeedPl << 1 | m_bySpeedPu;

            // 模式切换速度
            this.slider_ModelSel.Value = m_byModeSel;

            // 超前角自动寻优
            if (m_byAutoLeadWin == 0)
            {
                // 0 selects "Dis" and any nonzero value selects "En", as with the earlier flags.
                radioBtn_AutoLeadWinDis.IsChecked = true;
            }
            else
            {
                radioBtn_AutoLeadWinEn.IsChecked = true;
            }

            // 使能霍尔信号反转
            if (m_byHallInv == 0)
            {
                // Same 0 means Dis, nonzero means En mapping for the Hall inversion flag.
                radioBtn_HallInvDis.IsChecked = true;
            }
            else
            {
                radioBtn_HallInvEn.IsChecked = true;
            }

            // 设置Pwm模式
            radioBtn_DrvModeEn.IsChecked = true;

            // 启动占空比来源
            if (m_bySTADutySel == 0)
            {
                // 0 checks "Dis" and any nonzero value checks "En" for the start-duty source.
                radioBtn_STADutySelDis.IsChecked = true;
            }
            else
            {
                radioBtn_STADutySelEn.IsChecked = true;
            }

            // UVW三相上升延时调整
            this.comboBox_risecfg.SelectedIndex = m_byRiseCfg;
            // The rise and fall delays are plain combo indexes taken straight from their fields.
            this.comboBox_fallcfg.SelectedIndex = m_byFallCfg;

            // 设置固定超前角或固定相移[0x04, 0x05, 0x06, 0x07]
            if (m_byAutoLeadEn == 0)
            {
                // Only the controls of the chosen lead mode are refreshed here; the controls of
                // the other mode keep whatever they showed before.
                radioBtn_AutoLeadDis.IsChecked = true;
                // Whatever m_byLeadLag holds, every branch loads m_byLeadSel0 to m_byLeadSel3 into
                // the four sliders, so the value does not change what is shown.
                switch (m_byLeadLag)
                {
                    case 0:
                        this.slider_LeadLag0.Value = m_byLeadSel0;
                        this.slider_LeadLag1.Value = m_byLeadSel1;
                        this.slider_LeadLag2.Value = m_byLeadSel2;
                        this.slider_LeadLag3.Value = m_byLeadSel3;
                        break;
                    case 1:
                        this.slider_LeadLag0.Value = m_byLeadSel0;
                        this.slider_LeadLag1.Value = m_byLeadSel1;
                        this.slider_LeadLag2.Value = m_byLeadSel2;
                        this.slider_LeadLag3.Value = m_byLeadSel3;
                        break;
                    case 2:
                        this.slider_LeadLag0.Value = m_byLeadSel0;
                        this.slider_LeadLag1.Value = m_byLeadSel1;
                        this.slider_LeadLag2.Value = m_byLeadSel2;
                        this.slider_LeadLag3.Value = m_byLeadSel3;
                        break;
                    case 3:
                        this.slider_LeadLag0.Value = m_byLeadSel0;
                        this.slider_LeadLag1.Value = m_byLeadSel1;
                        this.slider_LeadLag2.Value = m_byLeadSel2;
                        this.slider_LeadLag3.Value = m_byLeadSel3;
                        break;
                    default:
                        this.slider_LeadLag0.Value = m_byLeadSel0;
                        this.slider_LeadLag1.Value = m_byLeadSel1;
                        this.slider_LeadLag2.Value = m_byLeadSel2;
                        this.slider_LeadLag3.Value = m_byLeadSel3;
                        break;
                }
            }
            else
            {
                // Auto-lead path: accuracy, range, step and source are refreshed, while the fixed
                // lead sliders are left untouched.
                radioBtn_AutoLeadEn.IsChecked = true;
                // 0 checks the "Dis" accuracy button and any nonzero value checks "En".
                if (0 == m_byAutoLeadAcc)
                {
                    radioBtn_AutoLeadAccurateDis.IsChecked = true;
                }
                else
                {
                    radioBtn_AutoLeadAccurateEn.IsChecked = true;
                }

                // The range has three states: 0 checks "Dis", 2 checks "Thrid", and any other
                // value checks "En".
                if (0 == m_byAutoLeadRange)
                {
                    radioBtn_AutoLeadRangeDis.IsChecked = true;
                }
                else
                {
                    if (2 == m_byAutoLeadRange)
                    {
                        radioBtn_AutoLeadRangeThrid.IsChecked = true;
                    }
                    else
                    {
                        radioBtn_AutoLeadRangeEn.IsChecked = true;
                    }
                }

                // Step sits on the slider alone, with no text pair.
                this.slider_AutoLead.Value = m_byAutoLeadStep;

                // Source 0 checks the "Zero" button and any nonzero value checks the "One" button.
                if (m_byAutoLeadSrc == 0)
                {
                    radioBtn_AutoLeadSrcZero.IsChecked = true;
                }
                else
                {
                    radioBtn_AutoLeadSrcOne.IsChecked = true;
                }
            }

            // The start lead/lag is refreshed in both lead modes.
            this.slider_StaLeadLag.Value = m_byStaLeadLag;
            this.textBox_StaLeadLag.Text = System.Convert.ToString(m_byStaLeadLag);
            // Shown in degrees after conversion by HandleStaLeadLagDisplay.
            this.textBlock_StaLeadLag.Text = Convert.ToString(HandleStaLeadLagDisplay(m_byStaLeadLag)) + "°";

            // 故障防重启功能
            this.comboBox_FaultRB.SelectedIndex = m_byFaultRB;

            // 失速保护延时时间
            this.comboBox_LCPSel.SelectedIndex = m_byLCPSel;

            // 睡眠模式      
            if (m_bySlpDis == 0)
            {
                // The protection fields below hold "disable" flags, so 0 checks the "En" button
                // and any nonzero value checks "Dis".
                radioBtn_SlpEn.IsChecked = true;
            }
            else
            {
                radioBtn_SlpDis.IsChecked = true;
            }

            // 失速保护    
            if (m_byLCPDis == 0)
            {
                // Stall-protection disable flag: 0 means enabled.
                radioBtn_LCPEn.IsChecked = true;
            }
            else
            {
                radioBtn_LCPDis.IsChecked = true;
            }

            if (m_byOcpDis == 0)
            {
                // Over-current disable flag: 0 means enabled.
                radioBtn_OcpEn.IsChecked = true;
            }
            else
            {
                radioBtn_OcpDis.IsChecked = true;
            }

            if (m_byTSDDis == 0)
            {
                // Thermal-shutdown disable flag: 0 checks the Otp "En" button.
                radioBtn_OtpEn.IsChecked = true;
            }
            else
            {
                radioBtn_OtpDis.IsChecked = true;
            }

            if (m_byOvpDis == 0)
            {
                // Over-voltage disable flag: 0 means enabled.
                radioBtn_OvpEn.IsChecked = true;
            }
            else
            {
                radioBtn_OvpDis.IsChecked = true;
            }

            if (m_byStallDis == 0)
            {
                // Stall disable flag: 0 means enabled.
                radioBtn_StallEn.IsChecked = true;
            }
            else
            {
                radioBtn_StallDis.IsChecked = true;
            }

            if (m_byStallThr == 0)
            {
                // The threshold selectors follow the same inverted mapping: 0 checks "En".
                radioBtn_StallThrEn.IsChecked = true;
            }
            else
            {
                radioBtn_StallThrDis.IsChecked = true;
            }

            if (m_byUVLOThr == 0)
            {
                // UVLO threshold: 0 checks "En" and any nonzero value checks "Dis".
                radioBtn_UVLOThrEn.IsChecked = true;
            }
            else
            {
                radioBtn_UVLOThrDis.IsChecked = true;
            }


            // spdLoop limit数据加载
            this.slider_Spdctrl.Value = m_iSpdCtrl;
            // The raw speed-control value goes into the text box; the converted value goes into
            // text_Spdctrl below.
            this.textBox_Spdctrl.Text = Convert.ToString(m_iSpdCtrl);
            // Relies on the speed-loop radio buttons having been set from m_bySpdLoop earlier in
            // this method. With the loop off the value is converted without the zoom; with it on,
            // the zoom text is used as well.
            if (radioBtn_SpdLoopDis.IsChecked == true) {
                this.text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(m_iSpdCtrl));
            } else {
                this.text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(SpdZoom, m_iSpdCtrl));
            }

        }
        

        // 响应读取按键事件
        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            // ReadRegis must finish filling the fields before RefreshUI copies them into the
            // controls.
            ReadRegis();
            RefreshUI();
        }
        /// <summary>
        /// Checks the register text as a base-16 byte when the box loses focus. Text that fails to
        /// parse, such as "G1" or "1FF", throws; the box then shows the message and reverts to the
        /// stored byE1 as two hex digits. Valid text is left in the box and is not written into the
        /// configuration here.
        /// </summary>
        public void text_0xE1_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;
            string tmpStr = this.text_0xE1.Text;
            try
            {
                // The result is used only as a parse check; a byte already holds only 0 to 255.
                byte value = System.Convert.ToByte(tmpStr, 16);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    err = 1;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                err = 1;
            }

            if (err != 0)
            {
                // Restores the last stored value so the box never keeps unparsable text.
                this.text_0xE1.Text = m_sMotorParamCfg.m_sRegCfg.byE1.ToString("X2");
            }
        }

        /// <summary>
        /// Same hex check and revert as the 0xE1 box, restoring from byE2.
        /// </summary>
        public void text_0xE2_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;
            string tmpStr = this.text_0xE2.Text;
            try
            {
                byte value = System.Convert.ToByte(tmpStr, 16);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    err = 1;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                err = 1;
            }

            if (err != 0)
            {
                this.text_0xE2.Text = m_sMotorParamCfg.m_sRegCfg.byE2.ToString("X2");
            }
        }

        /// <summary>
        /// Same hex check and revert as the 0xE1 box, restoring from byE3.
        /// </summary>
        public void text_0xE3_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;
            string tmpStr = this.text_0xE3.Text;
            try
            {
                byte value = System.Convert.ToByte(tmpStr, 16);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    err = 1;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                err = 1;
            }

            if (err != 0)
            {
                this.text_0xE3.Text = m_sMotorParamCfg.m_sRegCfg.byE3.ToString("X2");
            }

        }

        /// <summary>
        /// Same hex check and revert as the 0xE1 box, restoring from byE4.
        /// </summary>
        public void text_0xE4_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;
            string tmpStr = this.text_0xE4.Text;
            try
            {
                byte value = System.Convert.ToByte(tmpStr, 16);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    err = 1;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                err = 1;
            }

            if (err != 0)
            {
                this.text_0xE4.Text = m_sMotorParamCfg.m_sRegCfg.byE4.ToString("X2");
            }
        }

        /// <summary>
        /// Same hex check and revert as the 0xE1 box, restoring from byE5.
        /// </summary>
        public void text_0xE5_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;
            string tmpStr = this.text_0xE5.Text;
            try
            {
                byte value = System.Convert.ToByte(tmpStr, 16);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    err = 1;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                err = 1;
            }

            if (err != 0)
            {
                this.text_0xE5.Text = m_sMotorParamCfg.m_sRegCfg.byE5.ToString("X2");
            }

        }

        /// <summary>
        /// Same hex check and revert as the 0xE1 box, restoring from byE6.
        /// </summary>
        public void text_0xE6_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;
            string tmpStr = this.text_0xE6.Text;
            try
            {
                byte value = System.Convert.ToByte(tmpStr, 16);
                if (value > 255)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    err = 1;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                err = 1;
            }

            if (err != 0)
            {
                this.text_0xE6.Text = m_sMotorParamCfg.m_sRegCfg.byE6.ToString("X2");
            }
        }

        // 响应霍尔配置选择事件
        public void comboBox_HallInm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the combo index directly as the Hall configuration byte, so item order equals
            // the encoding.
            m_sMotorParamCfg.m_sHallCfg.byHallInm = (byte)this.comboBox_HallInm.SelectedIndex;
        }

        // 重合度设置值改变事件响应函数
        // 对输入参数的错误进行逻辑判断
        private void textBox_PwmYON_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter acts; other keys pass through to the text box unchanged.
            if (e.Key == Key.Return)
            {
                //用于适当情况下检测Enter按键
                this.mainGrid.Focus();

                // Any exception from the logic is swallowed, and in that case e.Handled stays
                // false.
                try
                {
                    textBox_PwmYON_KeyDown_Logic();

                    //当确认该事件已经处理了后，一定要把handled设置为true。
                    e.Handled = true;
                }
                catch (Exception)
                {
                }
            }
        }

        // 输入了pwmY_On的值后通过回车的逻辑判断函数
        private void textBox_PwmYON_KeyDown_Logic()
        {
            // pwmY_On
            string sPwmYOn = this.textBox_PwmYON.Text;
            // Empty text in either box leaves everything unchanged.
            if (sPwmYOn.Length == 0)
            {
                return;
            }

            string sPwmY50 = this.textBox_PwmY50.Text;
            if (sPwmY50.Length == 0)
            {
                return;
            }

            byte byPwmYOn, byPwmY50;
            // Text that is not a whole number from 0 to 255 in either box also leaves everything
            // unchanged.
            if (!byte.TryParse(sPwmYOn, out byPwmYOn) || !byte.TryParse(sPwmY50, out byPwmY50))
            {
                return;
            }
            // Allows Pwm_Y_On to exceed Pwm_Y_50 by up to 16 raw steps. The comparison uses raw
            // values, not the display values the wheel handler compares.
            byPwmY50 = (byte)(byPwmY50 + 16);

            // Example: Pwm_Y_On 40 with Pwm_Y_50 20 gives a limit of 36, so the text box and
            // slider are both set to 36.
            if (byPwmYOn > byPwmY50)
            {
                this.textBox_PwmYON.Text = byPwmY50.ToString();
                this.slider_PwmYON.Value = byPwmY50;
                return;
            }

            this.slider_PwmYON.Value = byPwmYOn;
        }


        // 重合度设置值改变事件响应函数
        // 对输入参数的错误进行逻辑判断
        private void textBox_PwmXON_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter triggers validation; e.Handled is not set here.
            if (e.Key == Key.Return)
            {
                textBox_PwmXON_KeyDown_Logic();
            }
        }

        // 输入了pwmX_On的值后通过回车的逻辑判断函数
        private void textBox_PwmXON_KeyDown_Logic()
        {
            // pwmX_On
            if (this.textBox_PwmXON.Text == "") return;
            int iPwmXOn;
            // Accepts only a whole number from 0 to 64; anything else shows the range message and
            // leaves the slider and label as they were.
            if (!int.TryParse(this.textBox_PwmXON.Text, out iPwmXOn) || iPwmXOn < 0 || iPwmXOn > 64)
            {
                MessageBox.Show("The range of Pwm_X_On is 0~64!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // Safe to convert because the value was just range-checked.
                byte byPwmXOn = Convert.ToByte(this.textBox_PwmXON.Text);
                this.slider_PwmXON.Value = byPwmXOn;
                this.textBlock_PwmXON.Text = Convert.ToString(HandlePwmX_OnDisplay(byPwmXOn));
                // Runs only after the slider and label have the new Pwm_X_On, so the comparison
                // with XP sees the updated value.
                CompareX_XP();
            }
        }


        // 重合度设置值改变事件响应函数
        // 对输入参数的错误进行逻辑判断
        private void textBox_PwmY50_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textBox_PwmY50_KeyDown_Logic();
            }
        }

        // 输入了pwmY_50的值后通过回车的逻辑判断函数
        private void textBox_PwmY50_KeyDown_Logic()
        {
 
            if (textBox_PwmY50.Text == "") return;
            int iPwmY50;
            // Checks only the 0 to 32 range; the ordering against Pwm_Y_On and Pwm_Y_75 is kept by
            // the wheel handler.
            if (!int.TryParse(textBox_PwmY50.Text, out iPwmY50) || iPwmY50 < 0 || iPwmY50 > 32)
            {
                MessageBox.Show("The range of Pwm_Y_50 is 0~32!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                byte byPwmY50 = Convert.ToByte(textBox_PwmY50.Text);
                this.slider_PwmY50.Value = byPwmY50;
            }
        }


        // 重合度设置值改变事件响应函数
        // 对输入参数的错误进行逻辑判断
        private void textBox_PwmY75_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textBox_PwmY75_KeyDown_Logic();
            }
        }

        // 输入了pwmY_75的值后通过回车的逻辑判断函数
        private void textBox_PwmY75_KeyDown_Logic()
        {
            if (this.textBox_PwmY75.Text == "") return;
            int iPwmY75;
            // Range 0 to 32, the same as Pwm_Y_50.
            if (!int.TryParse(this.textBox_PwmY75.Text, out iPwmY75) || iPwmY75 < 0 || iPwmY75 > 32)
            {
                MessageBox.Show("The range of Pwm_Y_75 is 0~32!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                byte byPwmY75 = Convert.ToByte(this.textBox_PwmY75.Text);
                this.slider_PwmY75.Value = byPwmY75;
            }
        }


        // 重合度设置值改变事件响应函数
        // 对输入参数的错误进行逻辑判断
        private void textBox_PwmYMax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textBox_PwmYMax_KeyDown_Logic();
            }
        }

        // 输入了pwmY_Max的值后通过回车的逻辑判断函数
        private void textBox_PwmYMax_KeyDown_Logic()
        {
            if (textBox_PwmYMax.Text == "") return;
            int iPwmYMax;
            // Pwm_Y_Max has the narrowest range, 0 to 16.
            if (!int.TryParse(textBox_PwmYMax.Text, out iPwmYMax) || iPwmYMax < 0 || iPwmYMax > 16)
            {
                MessageBox.Show("The range of Pwm_Y_Max is 0~16!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                byte byPwmYMax = Convert.ToByte(textBox_PwmYMax.Text);
                this.slider_PwmYMax.Value = byPwmYMax;
            }
        }


        // 死区宽度设置值改变事件响应函数
        // 对输入参数的错误进行逻辑判断
        private void textBox_PwmXP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textBox_PwmXP_KeyDown_Logic();
                // Unlike the other Enter handlers, this one always marks the key as handled.
                e.Handled = true;
            }
        }

        // 输入了m_sMotorParamCfg.m_sPwmOffCfg.byXP的值后通过回车的逻辑判断函数
        private void textBox_PwmXP_KeyDown_Logic()
        {
            if (this.textBox_PwmXP.Text == "") return;
            int iPwmXP;
            // Accepts a whole number from 0 to 31.
            if (!int.TryParse(this.textBox_PwmXP.Text, out iPwmXP) || iPwmXP < 0 || iPwmXP > 31)
            {
                MessageBox.Show("The range of Pwm_X_P is 0~31!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                byte byPwmXP = Convert.ToByte(this.textBox_PwmXP.Text);
                byte byPwmXOn;
                // Pwm_X_On 框内不是有效值时用滑动条的当前值
                if (!byte.TryParse(this.textBox_PwmXON.Text, out byPwmXOn))
                {
                    // The slider value always lies in its range, so it serves as the fallback
                    // Pwm_X_On.
                    byPwmXOn = (byte)this.slider_PwmXON.Value;
                }

                // XP must be at least half of Pwm_X_On, rounded up. Example: Pwm_X_On 7 gives 3.5;
                // XP 3 is below that and becomes (7+1)/2 = 4. Pwm_X_On 8 with XP 3 becomes 4.
                if (byPwmXOn/2d > byPwmXP)
                {
                    if (byPwmXOn % 2 == 1)
                    {
                        // Odd Pwm_X_On: integer division of Pwm_X_On + 1 rounds the half up.
                        this.textBox_PwmXP.Text = ((byPwmXOn + 1) /2).ToString();
                        this.slider_PwmXP.Value = (byPwmXOn + 1) / 2;
                    }
                    else
                    {
                        // In this raise branch only the text box and slider change; the label
                        // update and CompareX_XP run only in the else branch.
                        this.textBox_PwmXP.Text = (byPwmXOn/2).ToString();
                        this.slider_PwmXP.Value = byPwmXOn / 2;
                    }
                }
                else
                {
                    this.slider_PwmXP.Value = byPwmXP;
                    this.textBlock_PwmXP.Text = Convert.ToString(HandlePwmXPDisplay(byPwmXP));
                    CompareX_XP();
                }
            }
        }

        // 响应选择极对变化
        private void comboBox_JiDuiShu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the pole-pair combo index straight into the hardware config.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byJiDuiShu = (byte)this.comboBox_JiDuiShu.SelectedIndex;

            //更新页面
            if (this.comboBox_JiDuiShu.SelectedIndex == 1)
            {
                this.comboBox_SpdZoom.Items.Clear();
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom1") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom2") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom3") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom4") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom5") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom6") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom7") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom8") as string);
            }
            else
            {
                // Clearing the items drops the current selection, which is why the index is set
                // again below.
                this.comboBox_SpdZoom.Items.Clear();
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom0") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom1") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom2") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom3") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom4") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom5") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom6") as string);
                this.comboBox_SpdZoom.Items.Add(this.FindResource("Cfg_SpdZoom7") as string);
            }

            // Reselects the stored zoom index in the new list.
            comboBox_SpdZoom.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom;

            // Redraws once both the pole pairs and the zoom list are updated.
            this.BeginDrawCurve();
        }

        // 对最低转速变化滚动滚动条进行响应
        private void slider_SpdMin_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Moves keyboard focus off any text box before the slider is stepped.
            this.mainGrid.Focus();

            string sSpdMin;
            // A standard wheel notch reports a Delta of 120, so each notch moves by one; integer
            // division drops partial deltas. Example: value 10 with Delta -120 gives 9.
            sSpdMin = (Convert.ToInt16(slider_SpdMin.Value) + e.Delta / 120).ToString();
            int tmp = int.Parse(sSpdMin);
            // Stepping below zero is ignored.
            if (tmp < 0)
            {
                return;
            }

            string sSpdZoom = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            sSpdZoom = sSpdZoom.Substring(0, sSpdZoom.Length - 4);
            // Converts the candidate raw value to RPM so it can be compared with the displayed
            // maximum.
            double dSpdMin = HandleSpd_MinDisplay(sSpdZoom, byte.Parse(sSpdMin));
            // Takes the number before the space in "<rpm> RPM", the format RefreshUI writes.
            double dSpdMax = double.Parse(this.textBlock_SpdMax.Text.Split(' ')[0]);
            // A step that would put the minimum above the maximum is rejected unless inLaunching
            // is set. The slider stays unchanged; e.Handled is set only while isShowMessage is
            // true, and the flag ends as it began.
            if (dSpdMax < dSpdMin && !inLaunching)
            {
                if (!isShowMessage)
                {
                    return;
                }
                isShowMessage = false;
                e.Handled = true;
                isShowMessage = true;
            }
            else
            {
                this.slider_SpdMin.Value = System.Convert.ToDouble(sSpdMin);
                // The RPM calculation is rerun only when a step is accepted.
                CloseRPMCaculation(g_spdInputValue);
            }

        }

        // 对最高转速变化滚动滚动条进行响应
        private void slider_SpdMax_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            string sSpdMax;
            sSpdMax = (Convert.ToInt16(slider_SpdMax.Value) + e.Delta / 120).ToString();
            int tmp = int.Parse(sSpdMax);
            if (tmp < 0)
            {
                return;
            }

            int spdMax = int.Parse(sSpdMax);
            // Values above 255 are ignored, because the converter takes a byte.
            if (spdMax > 255)
            {
                return;
            }

            string sSpdZoom = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            sSpdZoom = sSpdZoom.Substring(0, sSpdZoom.Length - 4);
            double dSpdMax = HandleSpd_MaxDisplay(sSpdZoom, (byte)spdMax);
            double dSpdMin = double.Parse(this.textBlock_SpdMin.Text.Split(' ')[0]);
            // Rejects a maximum below the minimum shown, with the same inLaunching bypass and flag
            // handling as the minimum-speed handler.
            if (dSpdMax < dSpdMin && !inLaunching)//当最高转速小于最低转速的时候
            {
                if (!isShowMessage)
                {
                    return;
                }
                isShowMessage = false;
                e.Handled = true;
                isShowMessage = true;
            }
            else
            {
                this.slider_SpdMax.Value = System.Convert.ToDouble(sSpdMax);
                // Same recalculation as the minimum handler after an accepted step.
                CloseRPMCaculation(g_spdInputValue);
            }
        }

        // 对调速环Kp变化滚动滚动条进行响应
        private void slider_Kp_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // No check here; the slider's own Minimum and Maximum limit the value it accepts.
            this.slider_Kp.Value = Convert.ToInt16(slider_Kp.Value) + e.Delta / 120;

        }

        // 对调速环Ki变化滚动滚动条进行响应
        private void slider_Ki_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same as Kp: the slider's range limits the value.
            this.slider_Ki.Value = Convert.ToInt16(slider_Ki.Value) + e.Delta / 120;
        }

        /// <summary>
        /// Steps Pwm_Y_On by one per notch, but rejects a step that would make its display value
        /// exceed Pwm_Y_50's.
        /// </summary>
        private void slider_PwmYON_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            string sPwmYON;

            sPwmYON = (Convert.ToInt16(slider_PwmYON.Value) + e.Delta / 120).ToString();
            int tmp = int.Parse(sPwmYON);
            if (tmp < 0)
            {
                return;
            }
            // Converts with the same helper RefreshUI uses, so both sides are in display units.
            double PwmYOn = HandlePwmXY_OnDisplay(byte.Parse(sPwmYON));
            double dPwmY50 = double.Parse(this.textBlock_PwmY50.Text);
            // Rejected steps leave the slider unchanged unless inLaunching is set; the
            // isShowMessage handling matches the speed handlers.
            if (dPwmY50 < PwmYOn && !inLaunching)
            {
                if (!isShowMessage)
                {
                    return;
                }
                isShowMessage = false;
                e.Handled = true;
                isShowMessage = true;
            }
            else
            {
                this.slider_PwmYON.Value = System.Convert.ToDouble(sPwmYON);
            }
        }

        //对消除过冲延时变化滚动滚动条进行响应
        private void slider_PwmXON_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            // No ordering check against other PWM values; only the slider range limits this step.
            this.slider_PwmXON.Value = Convert.ToInt16(slider_PwmXON.Value) + e.Delta / 120;

            // RPM limits are recalculated only while the speed loop is enabled.
            if (this.radioBtn_SpdLoopEn.IsChecked == true)// 限制RPM
            {
                CloseRPMCaculation(g_spdInputValue);
            }
        }

        //对NS高压期的PWM占空比变化滚动滚动条进行响应
        private void slider_PwmY50_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            string sPwmY50;
            sPwmY50 = (Convert.ToInt16(slider_PwmY50.Value) + e.Delta / 120).ToString();
            int tmp = int.Parse(sPwmY50);
            if (tmp < 0)
            {
                return;
            }
            double dpwmY50 = HandlePwmY_50Display(byte.Parse(sPwmY50));
            double dPwmYOn = double.Parse(this.textBlock_PwmYON.Text);
            double dPwmY75 = double.Parse(this.textBlock_PwmY75.Text);
            // Pwm_Y_50 must stay between the Pwm_Y_On and Pwm_Y_75 display values; a step outside
            // that span is dropped.
            if ((dPwmY75 < dpwmY50 || dpwmY50 < dPwmYOn) && !inLaunching)
            {
                if (!isShowMessage)
                {
                    return;
                }
                isShowMessage = false;
                e.Handled = true;
                isShowMessage = true;
            }
            else
                this.slider_PwmY50.Value = System.Convert.ToDouble(sPwmY50);
        }

        //对NS低压期的PWM占空比变化滚动滚动条进行响应
        private void slider_PwmY75_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            string sPwmY75;
            sPwmY75 = (Convert.ToInt16(slider_PwmY75.Value) + e.Delta / 120).ToString();
            int tmp = int.Parse(sPwmY75);
            if (tmp < 0)
            {
                return;
            }
            double dPwmY75 = HandlePwmY_75Display(byte.Parse(sPwmY75));
            double dPwmYMax = double.Parse(this.textBlock_PwmYMax.Text);
            double dPwmY50 = double.Parse(this.textBlock_PwmY50.Text);
            // Pwm_Y_75 must stay between Pwm_Y_50 and Pwm_Y_Max.
            if ((dPwmYMax < dPwmY75 || dPwmY75 < dPwmY50) && !inLaunching)
            {
                if (!isShowMessage)
                {
                    return;
                }
                isShowMessage = false;
                e.Handled = true;
                isShowMessage = true;
            }
            else
                this.slider_PwmY75.Value = System.Convert.ToDouble(sPwmY75);
        }

        //对最大占空比变化滚动滚动条进行响应
        private void slider_PwmYMax_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            string sPwmYMax;
            sPwmYMax = (Convert.ToInt16(slider_PwmYMax.Value) + e.Delta / 120).ToString();
            int tmp = int.Parse(sPwmYMax);
            if (tmp < 0)
            {
                return;
            }
            double dPwmYMax = HandlePwmY_MaxDisplay(byte.Parse(sPwmYMax));
            double dPwmY75 = double.Parse(this.textBlock_PwmY75.Text);
            // Pwm_Y_Max may not drop below Pwm_Y_75, which is the top of the duty ordering.
            if (dPwmY75 > dPwmYMax && !inLaunching)
            {
                if (!isShowMessage)
                {
                    return;
                }
                isShowMessage = false;
                e.Handled = true;
                isShowMessage = true;
            }
            else
                this.slider_PwmYMax.Value = System.Convert.ToDouble(sPwmYMax);
        }

        // 对死区值变化滚动滚动条进行响应
        private void slider_PwmXP_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.mainGrid.Focus();

            // No check against Pwm_X_On here; the half-of-Pwm_X_On rule is applied only on the
            // Enter path.
            this.slider_PwmXP.Value = Convert.ToInt16(slider_PwmXP.Value) + e.Delta / 120;

            if (this.radioBtn_SpdLoopEn.IsChecked == true)// 限制RPM
            {
                // Recalculated only while the speed loop is enabled, as with Pwm_X_On.
                CloseRPMCaculation(g_spdInputValue);
            }
        }

        // 对启动的固定超前角或固定相位角变化滚动滚动条进行响应
        private void slider_StaLeadLag_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only the slider moves; its range limits the value.
            this.slider_StaLeadLag.Value = Convert.ToInt16(slider_StaLeadLag.Value) + e.Delta / 120;
        }

        //对启动转速变化滚动滚动条进行响应
        private void slider_Spdctrl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only the slider is stepped; its Minimum and Maximum limit the value.
            this.slider_Spdctrl.Value = Convert.ToInt16(slider_Spdctrl.Value) + e.Delta / 120;
        }
    }
}
