/*
 * Turns the motor parameter settings held in m_sMotorParamCfg and in the m_by/m_i fields into
 * window content. It fills list and text controls, sets slider ranges and ticks from string
 * resources, and switches whole groups of controls on or off with one flag. The Handle... helpers
 * turn raw register numbers into shown values by scaling against the byQ fields and rounding.
 * menuOpen_Click drives a load: pick a file, clear the combo lists, read the file with
 * OpenSpecifyConfig, push each settings page into the UI, then refresh the speed sliders and
 * redraw the curve. DisplayParamDisplay appends to comboBox_DebugConfig, so ClearUIContent must
 * run before UpdateUserConfigToUI on every reload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace Prod_FT1601Debugger {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window {
        #region 默认参数初始化函数

        /// <summary>
        /// Writes fixed start values into the user status block of m_sMotorParamCfg and always
        /// returns 0. DisplayParamDisplay later copies these same fields into its text boxes, so
        /// they are what that page shows until something else overwrites them.
        /// </summary>
        public int InitDisplayDefaultConfig()
        {
            // Both debug fields start at zero. DisplayParamDisplay reads byDebugCT to choose which
            // radio button to check.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 0;

            // These are shown verbatim by DisplayParamDisplay, and Convert.ToString prints them in
            // decimal, so 0x1FE appears as 510 in textBox_SpdCode.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode = 0x1FE;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed = 0x0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin = 0.0f;

            m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus = 0x07;//卡模式
            return 0;
        }
        #endregion
        #region 各部分参数初始化相关函数
        /// <summary>
        /// Fills the debug and status part of the display page. It builds the debug-channel list
        /// from five string resources, then sets the pin-debug radio pair, the two speed-control
        /// sliders and their readout, and the status text boxes from m_sUserStatusInfoCfg. Items
        /// are appended, so comboBox_DebugConfig must be emptied first, which ClearUIContent does.
        /// </summary>
        private void DisplayParamDisplay()
        {
            string strDebugCfgItemName = "Cfg_DebugCH";
            string strItemKey = "";
            string strItemName = "";
            //初始化UI内容
            for (int i = 0; i < 5; i++)
            {
                //具体信号通道名称
                strItemKey = strDebugCfgItemName + i.ToString();
                // Keys run from Cfg_DebugCH0 to Cfg_DebugCH4. The cast expects each resource to be
                // a string, and a missing key makes FindResource throw.
                strItemName = (string)FindResource(strItemKey);
                comboBox_DebugConfig.Items.Add(strItemName);
            }
            // Selecting index 0 after the rebuild always selects the first channel, whatever was
            // chosen before the list was cleared.
            comboBox_DebugConfig.SelectedIndex = 0;
            //判断是否打开管脚调试 (未添加逻辑将所有配置项进行控制)
            byte byRet = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT;
            // The branch copies byDebugCT onto the radio pair, but the two statements after it set
            // the final state.
            if (byRet == 0)
            {
                radioBtn_DebugCTDis.IsChecked = true;
            }
            else
            {
                radioBtn_DebugCTEn.IsChecked = true;
            }
            // After these two lines the Dis radio is always checked and byDebugCT is zero,
            // whatever value the branch above saw.
            radioBtn_DebugCTDis.IsChecked = true;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 0x00;
            /*****Slider******/
            string strValPrefix = "Cfg_Spdctrl";
            // The stored iSpdCtrl is read and then replaced with 0x80. The slider, text box and
            // readout therefore always start from 128, not from the stored value.
            int iSpdctrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl;
            iSpdctrl = 0x80;//默认参数的设置
            // Both speed-control sliders take their range and ticks from the Cfg_Spdctrl
            // resources. This happens before Value is set because a WPF Slider coerces Value into
            // Minimum..Maximum, so 128 is checked against the new range rather than the previous
            // one.
            InitSliderTicks(slider_Spdctrl, strValPrefix);
            InitSliderTicks(slider_Spdctrl_curve, strValPrefix);

            slider_Spdctrl.Value = iSpdctrl;
            textBox_Spdctrl.Text = System.Convert.ToString(iSpdctrl);
            // The speed-loop radio decides the formula for text_Spdctrl. With the loop off, the
            // readout is the percentage 128*100/byQ8 rounded to two places. Otherwise an rpm value
            // is computed from the SpdZoom selection.
            if (radioBtn_SpdLoopDis.IsChecked == true)
            {
                text_Spdctrl.Text = (System.Convert.ToString(HandleSpdctrlDisplay(iSpdctrl)));
            }
            else
            {
                strItemName = System.Convert.ToString(comboBox_SpdZoom.SelectedValue);
                // Drops the last four characters, so a selection such as "3000 rpm" becomes "3000"
                // before conversion. With no selection, Convert.ToString gives an empty string and
                // Substring throws ArgumentOutOfRangeException.
                strItemName = strItemName.Substring(0, strItemName.Length - 4);  //去掉最后的单位rpm
                // The rpm value written here is replaced on the next statement by a fixed 50, so
                // in loop mode only that 50 stays on screen.
                text_Spdctrl.Text = System.Convert.ToString(HandleSpdctrlDisplay(strItemName, iSpdctrl));
                //修改费绒数，注释掉按上面被被的启动，启动参数老是输出满duty，修改成50%
                text_Spdctrl.Text = System.Convert.ToString(50);
            }
            // The remaining status fields are shown in decimal exactly as they sit in
            // m_sUserStatusInfoCfg. textBox_Pwmfin1 always shows 0.
            textBox_SpdCode.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode);

            textBox_Speed.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed);

            textBox_Pwmfin.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin);
            textBox_Pwmfin1.Text = System.Convert.ToString(0);
            textBox_MotorStatus.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus);

            textBox_boot.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot);
        }
        /// <summary>
        /// Zeroes every cached register field, grouped by the settings page that uses it, and
        /// always returns 0. Once it runs, none of these fields keeps a value from an earlier read.
        /// </summary>
        private int ClearStatusReg()
        {
            m_byMotorStatus = 0x00;
            m_byFaultStatus = 0x00;

            ////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#//////Setting 1#////
            m_bySetI2CAddr = 0x00;
            m_byFGRDSel = 0x00;
            m_byHallInv = 0x00;
            m_byBemfHysAdj = 0x00;
            m_bySTADutySel = 0x00;
            m_bySpeedMod = 0x00;
            m_byPwmFPGA = 0x00;
            m_byQuickSta = 0x00;
            ////////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#//////Setting 2#////
            m_bySpdLoop = 0x00;
            m_bySpdZoom = 0x00;
            m_bySpd100 = 0x00;
            m_bySpdMin = 0x00;
            m_bySpdMax = 0x00;
            //
            m_iKp = 0x00;
            m_iKi = 0x00;
            m_byDutyStep = 0x00;
            m_byCurveSel = 0x00;
            m_byPwmOFF = 0x00;
            m_byPwmYOn = 0x00;
            m_byPwmXOn = 0x00;
            m_byPwmY50 = 0x00;
            m_byPwmY75 = 0x00;
            m_byPwmYMax = 0x00;
            m_byXP = 0x00;
            //////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////Setting 3#//////
            m_byAutoLeadSrc = 0x00;
            m_byAutoLeadWin = 0x00;
            //
            m_byModeSel = 0x00;
            m_byHallInm = 0x00;
            m_byLeadLag = 0x00;
            m_byRiseCfg = 0x00;
            m_byFallCfg = 0x00;
            m_byStaLeadLag = 0x00;
            m_byAutoLeadEn = 0x00;
            m_byAutoLeadAcc = 0x00;
            m_byAutoLeadRange = 0x00;
            m_byAutoLeadStep = 0x00;
            ////////Protect////////Protect////////Protect////////Protect////////Protect////////Protect////////Protect////////Protect////////Protect////////Protect////////Protect////////
            m_byFaultRB = 0x00;
            m_bySlpDis = 0x00;
            m_byLCPDis = 0x00;
            m_byLCPSel = 0x00;
            m_byOcpDis = 0x00;
            m_byTSDDis = 0x00;
            m_byOvpDis = 0x00;
            m_byUVLOThr = 0x00;
            m_byStallDis = 0x00;
            m_byStallThr = 0x00;
            ////////Display////////Display////////Display////////Display////////Display////////Display////////Display////////Display////////Display////////Display////////Display////////
            m_iSpdCtrl = 0x00;
            m_wSpdCode = 0x00;
            m_wPwmFin = 0x00;
            m_wSpeed = 0x00;
            ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段 ////////保留字段
            m_byHallExt = 0x00;
            m_byBoot = 0x00;
            m_byDebugCfg = 0x00;
            m_byDebugCT = 0x00;
            //////内部字段：0x28BY7
            m_byLeadSel0 = 0x00;
            m_byLeadSel1 = 0x00;
            m_byLeadSel2 = 0x00;
            m_byLeadSel3 = 0x00;
            m_bySpeedPu = 0x00;
            m_bySpeedPl = 0x00;
            m_bySpeed100En = 0x00;
            m_byDrvMode = 0x00;
            m_byKpiSel = 0x00;
            m_byIsdSel = 0x00;
            return 0;
        }
        /// <summary>
        ///   控制G1项的nable与flase
        /// </summary>
        /// <param name="blret">
        /// true:开启G1G2
        /// flase:关闭G1G2
        /// </param>
        private void OpenLoopItemsEnable(bool blret)
        {
            // blret chooses which of two groups can be edited. true enables the curve selector and
            // the four PWM Y rows, while the block below gets !blret and disables the speed-zoom,
            // Spd100, min/max speed, Kp, Ki and JiDuiShu controls. false reverses both, so the two
            // groups are never enabled together.
            label_CurveSEL.IsEnabled = blret;
            radioBtn_CurveSELDis.IsEnabled = blret;
            radioBtn_CurveSELEn.IsEnabled = blret;

            label_PwmY_On.IsEnabled = blret;
            slider_PwmYON.IsEnabled = blret;
            textBox_PwmYON.IsEnabled = blret;
            textBlock_PwmYON.IsEnabled = blret;

            // PwmY50Y75ItemsEnable also switches the Y50 and Y75 rows, so whichever of the two
            // methods runs last decides their state.
            label_PwmY_50.IsEnabled = blret;
            slider_PwmY50.IsEnabled = blret;
            textBox_PwmY50.IsEnabled = blret;
            textBlock_PwmY50.IsEnabled = blret;

            label_PwmY_75.IsEnabled = blret;
            slider_PwmY75.IsEnabled = blret;
            textBox_PwmY75.IsEnabled = blret;
            textBlock_PwmY75.IsEnabled = blret;

            label_PwmY_Max.IsEnabled = blret;
            slider_PwmYMax.IsEnabled = blret;
            textBox_PwmYMax.IsEnabled = blret;
            textBlock_PwmYMax.IsEnabled = blret;

            //*******************//
            label_SpdZoom.IsEnabled = !blret;
            comboBox_SpdZoom.IsEnabled = !blret;

            label_Spd100En.IsEnabled = !blret;
            radioBtn_Spd100Dis.IsEnabled = !blret;
            radioBtn_Spd100En.IsEnabled = !blret;

            label_SpdMin.IsEnabled = !blret;
            slider_SpdMin.IsEnabled = !blret;
            textBox_SpdMin.IsEnabled = !blret;
            textBlock_SpdMin.IsEnabled = !blret;

            label_SpdMax.IsEnabled = !blret;
            slider_SpdMax.IsEnabled = !blret;
            textBox_SpdMax.IsEnabled = !blret;
            textBlock_SpdMax.IsEnabled = !blret;

            label_Kp.IsEnabled = !blret;
            slider_Kp.IsEnabled = !blret;
            textBox_Kp.IsEnabled = !blret;
            textBlock_Kp.IsEnabled = !blret;

            label_Ki.IsEnabled = !blret;
            slider_Ki.IsEnabled = !blret;
            textBox_Ki.IsEnabled = !blret;
            textBlock_Ki.IsEnabled = !blret;

            label_JiDuiShu.IsEnabled = !blret;
            comboBox_JiDuiShu.IsEnabled = !blret;

        }
        /// <summary>
        ///  控制G3G4项的nable与flase
        /// </summary>
        /// <param name="blret">
        /// true:开启G3G4
        /// flase:关闭G3G4
        /// </param>
        private void RiseFallItemsEnable(bool blret)
        {
            // Every rise, fall and start lead-lag control follows blret directly. Unlike the other
            // group switches, nothing here is inverted.
            label_risecfg.IsEnabled = blret;
            comboBox_risecfg.IsEnabled = blret;
            label_fallcfg.IsEnabled = blret;
            comboBox_fallcfg.IsEnabled = blret;

            label_StaLeadLag.IsEnabled = blret;
            slider_StaLeadLag.IsEnabled = blret;
            textBox_StaLeadLag.IsEnabled = blret;
            textBlock_StaLeadLag.IsEnabled = blret;
        }
        /// <summary>
        /// Switches only the Y50 and Y75 rows and leaves the other PWM Y rows alone. Calling it
        /// after OpenLoopItemsEnable can enable these two rows while the rest of their group stays
        /// off, or the reverse.
        /// </summary>
        private void PwmY50Y75ItemsEnable(bool blret)
        {
            label_PwmY_50.IsEnabled = blret;
            slider_PwmY50.IsEnabled = blret;
            textBox_PwmY50.IsEnabled = blret;
            textBlock_PwmY50.IsEnabled = blret;

            label_PwmY_75.IsEnabled = blret;
            slider_PwmY75.IsEnabled = blret;
            textBox_PwmY75.IsEnabled = blret;
            textBlock_PwmY75.IsEnabled = blret;
        }
        /// <summary>
        /// 纯嵌参数设置纯嵌参数设置纯嵌参数设置纯嵌参数设置纯嵌参数设置纯嵌参数设置纯嵌参数设置
        ///     控制未控制控制未控制
        ///     控制未控制
        ///     控制未控制
        ///     控制未控制
        ///     控制未控制
        ///     控制未控制
        ///     控制未控制 
        /// </summary>
        /// <param name="blret"></param>
        private void LeadLagEnable(bool blret)
        {
            // true enables the four manual lead-lag rows and disables every auto-lead control
            // below: window, accuracy, range, step, source and slider. false does the opposite, so
            // manual and automatic lead settings are never editable at the same time.
            label_leadlag0.IsEnabled = blret;
            slider_LeadLag0.IsEnabled = blret;
            textBox_LeadLag0.IsEnabled = blret;
            textBlock_LeadLag0.IsEnabled = blret;

            label_leadlag1.IsEnabled = blret;
            slider_LeadLag1.IsEnabled = blret;
            textBox_LeadLag1.IsEnabled = blret;
            textBlock_LeadLag1.IsEnabled = blret;

            label_leadlag2.IsEnabled = blret;
            slider_LeadLag2.IsEnabled = blret;
            textBox_LeadLag2.IsEnabled = blret;
            textBlock_LeadLag2.IsEnabled = blret;

            label_leadlag3.IsEnabled = blret;
            slider_LeadLag3.IsEnabled = blret;
            textBox_LeadLag3.IsEnabled = blret;
            textBlock_LeadLag3.IsEnabled = blret;
            //******************//
            label_AutoLeadWin.IsEnabled = !blret;
            label_AutoLeadAccurate.IsEnabled = !blret;
            label_AutoLeadRange.IsEnabled = !blret;
            label_AutoLeadSeep.IsEnabled = !blret;

            radioBtn_AutoLeadWinDis.IsEnabled = !blret;
            radioBtn_AutoLeadWinEn.IsEnabled = !blret;
            radioBtn_AutoLeadAccurateDis.IsEnabled = !blret;
            radioBtn_AutoLeadAccurateEn.IsEnabled = !blret;
            radioBtn_AutoLeadRangeDis.IsEnabled = !blret;
            radioBtn_AutoLeadRangeThrid.IsEnabled = !blret;
            radioBtn_AutoLeadRangeEn.IsEnabled = !blret;

            textBox_AutoLeadSeep.IsEnabled = !blret;

            label_AutoLeadSrc.IsEnabled = !blret;
            radioBtn_AutoLeadSrcZero.IsEnabled = !blret;
            radioBtn_AutoLeadSrcOne.IsEnabled = !blret;

            slider_AutoLead.IsEnabled = !blret;
        }

        /// <summary>
        /// 向Slider控件中添加指定的通道(仅会在参数读取的时候才会添加)
        /// </summary>
        /// <param name="slider">Slider控件名称</param>
        /// <param name="strValPrefix">resource key prefix of the tick values</param>
        public void InitSliderTicks(Slider slider, string strValPrefix)
        {
            // Reads three string resources built from the prefix: <prefix>Cnt gives the tick
            // count, <prefix>0 the minimum and <prefix>(count-1) the maximum. The ticks are the
            // indices 0 to count-1, not the resource values. Example: prefix Cfg_Spdctrl with a
            // count of 4 reads Cfg_Spdctrl0 and Cfg_Spdctrl3 for the range and places ticks at 0,
            // 1, 2, 3.
            slider.Ticks = null;
            double dMin = 0;
            double dMax = 0;

            UInt16 usIterator = 0x00; //资源文件的引用变量
            UInt16 usCount;           //滑动条可滑动的刻度的个数
            DoubleCollection dcDoubleCollection = new DoubleCollection();
            //获取刻度的总数
            //注意：这里是会发生越界的!
            //    下面在求usIterator最后初值的时候会出现一个-1的越界
            //
            string strItemName = strValPrefix + "Cnt";
            string strItemValue = (string)FindResource(strItemName);
            // UInt16.Parse throws FormatException or OverflowException unless the resource is a
            // whole number from 0 to 65535.
            usCount = UInt16.Parse(strItemValue);
            //获取最小刻度(“最小”滑动条刻度)
            usIterator = 0x00;
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMin = Double.Parse(strItemValue);
            //获取最小刻度(“最大”滑动条刻度)
            usIterator = (UInt16)(usCount - 1);
            // With a count of 0, count-1 is computed as the int -1 and the cast turns it into
            // 65535, so the key looked up is <prefix>65535.
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMax = Double.Parse(strItemValue);
            //设置滑动条的范围：由最小刻度(“白点”滑动条刻度)和最大刻度(“最大”滑动条刻度)构成
            //设置进度条觖
            slider.Minimum = dMin;
            slider.Maximum = dMax;
            //获取每一个刻度的值,放入集合中
            for (usIterator = 0x00; usIterator < usCount; usIterator++)
            {
                // The loop adds the index itself, so a tick falls on every whole number from 0 up
                // to count-1 whatever values the resources hold.
                dcDoubleCollection.Add(usIterator);
            }
            //加入刻度
            slider.Ticks = dcDoubleCollection;
            //显示颜色设置
            slider.Foreground = System.Windows.Media.Brushes.Red;
        }
        /// <summary>
        /// 向Slider控件中添加指定的通道(仅会在参数读取的时候才会添加)
        /// </summary>
        /// <param name="slider">Slider控件名称</param>
        /// <param name="strValPrefix">resource key prefix of the tick values</param>
        // 特殊用于excel滑动条调试！！！！！！！！！！！！！！
        public void InitSliderTicks_LeadLag(Slider slider, string strValPrefix)
        {
            // Reads the same resources as InitSliderTicks, but the ticks start at the minimum
            // converted by Convert.ToInt32, which rounds halves to even, and stop before the
            // count. Example: minimum -8 and count 17 give ticks -8 to 16. A minimum at or above
            // the count gives no ticks at all.
            slider.Ticks = null;
            double dMin = 0;
            double dMax = 0;

            UInt16 usIterator = 0x00; //资源文件的引用变量
            UInt16 usCount;           //滑动条可滑动的刻度的个数
            DoubleCollection dcDoubleCollection = new DoubleCollection();
            //获取刻度的总数
            //注意：这里是会发生越界的!
            //    下面在求usIterator最后初值的时候会出现一个-1的越界
            //
            string strItemName = strValPrefix + "Cnt";
            string strItemValue = (string)FindResource(strItemName);
            usCount = UInt16.Parse(strItemValue);
            //获取最小刻度(“最小”滑动条刻度)
            usIterator = 0x00;
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMin = Double.Parse(strItemValue);
            //获取最小刻度(“最大”滑动条刻度)
            usIterator = (UInt16)(usCount - 1);
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMax = Double.Parse(strItemValue);
            //设置滑动条的范围：由最小刻度(“白点”滑动条刻度)和最大刻度(“最大”滑动条刻度)构成
            //设置进度条觖
            slider.Minimum = dMin;
            slider.Maximum = dMax;
            //获取每一个刻度的值,放入集合中
            int iStart = Convert.ToInt32(dMin);

            for (int i = iStart; i < usCount; i++)
            {
                dcDoubleCollection.Add(i);
            }
            //加入刻度
            slider.Ticks = dcDoubleCollection;
            //显示颜色设置
            slider.Foreground = System.Windows.Media.Brushes.Red;
        }
        #endregion
        #region 帧解析函数及用于计算的做好的Function
        /// <summary>
        /// SPD_MIN 显示的函数计算
        /// SPD_MIN（Rpm） = SPD_MIN_SEL * SPD_MIN / 256
        /// </summary>
        /// <param name="strSpdZoom">“工作速度范围设置”的“SPD_MIN_SEL”的选择(含单位)</param>
        /// <param name="bySpdMin">“工作速度范围设置”的“SPD_MIN”调整值</param>
        /// <returns>返回“工作速度范围设置”的“SPD_MIN”的显示值，后续加上“SPD_MIN”的计算(两位小数)</returns>
        private double HandleSpd_MinDisplay(string strSpdZoom, byte bySpdMin)
        {
            double dSpdZoom = System.Convert.ToDouble(strSpdZoom);//发动机最大速度
            double dSpdMin = System.Convert.ToDouble(bySpdMin);
            double dSpd_min_sel = System.Convert.ToDouble(byQ8);  //D-5 进制转换中间数据,byQ8最后一个值为0，异形隔衔汤
            double dRet = dSpdZoom * dSpdMin / dSpd_min_sel;

            dRet = Math.Round(dRet, 2);
            return dRet;
        }
        /// <summary>
        /// SPD_MAX显示函数计算
        /// SPD_MAX（Rpm）= SPD_MIN_SEL * SPD_MAX / 256
        /// </summary>
        /// <param name="strSpdZoom">“工作速度范围设置”的“SPD_MIN_SEL”的选择</param>
        /// <param name="bySpdMax">“工作速度范围设置”的“SPD_MAX”调整值</param>
        /// <returns>返回“工作速度范围设置”的“SPD_MAX”的显示值，后续加上“SPD_MAX”的计算(两位小数)</returns>
        private double HandleSpd_MaxDisplay(string strSpdZoom, byte bySpdMax)
        {
            // Same formula as HandleSpd_MinDisplay with SPD_MAX in place of SPD_MIN: zoom 3000 and
            // 200 give 600000 / byQ8, rounded to two decimals.
            double dSpd_min_sel = System.Convert.ToDouble(byQ8);  //D-5 进制转换中间数据
            double dSpdZoom = System.Convert.ToDouble(strSpdZoom);      //发动机最大速度
            double dSpdMax = System.Convert.ToDouble(bySpdMax);
            double dRet = dSpdZoom * dSpdMax / dSpd_min_sel;

            dRet = Math.Round(dRet, 2);
            return dRet;
        }
        /// <summary>
        /// "PWM 开关控制参数"中的“pwm_x_on”帧函数：数据=MCU_FREQ(Hz)*0.5*zhanke duty (255)/255
        /// PWM_X_ON (%) duty (255) x 100/255
        /// </summary>
        /// <param name="byOnValue"></param>
        /// <returns></returns>
        private double HandlePwmXY_OnDisplay(byte byOnValue)
        {
            // Returns the percentage byOnValue*50/byQ5. An input equal to byQ5 gives 50.0 and 0
            // gives 0.0. HandlePwmX_OnDisplay uses the same formula but divides by byQ6.
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byOnValue * 0.5 / dValue1;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM 开关控制参数"中的“X_on”帧函数：
        /// </summary>
        /// <param name="byOnValue"></param>
        /// <returns></returns>
        private double HandlePwmX_OnDisplay(byte byOnValue)
        {
            double dQn = System.Convert.ToDouble(byQ6);
            double dZhanke = byOnValue * 0.5 / dQn;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM 开关控制参数"中的“Y_50”帧函数：0.25 * 0.5 * fMCU_FREQ / 255 * duty (255).
        /// </summary>
        /// <param name="byPwmY_50"></param>
        /// <returns></returns>
        private double HandlePwmY_50Display(byte byPwmY_50)
        {
            // Adds a fixed 25% offset: 0 gives 25.0 and an input equal to byQ5 gives 75.0. With a
            // positive byQ5, the shown value never drops below 25.
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byPwmY_50 * 0.5 / dValue1 + 0.25;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM 开关控制参数"中的“Y_75”帧函数：0.5 * 0.5 * MCU_FREQ / 255 * duty (255).
        /// </summary>
        /// <param name="byPwmY_75"></param>
        /// <returns></returns>
        private double HandlePwmY_75Display(byte byPwmY_75)
        {
            // Same shape with a 50% offset: 0 gives 50.0 and an input equal to byQ5 gives 100.0.
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byPwmY_75 * 0.5 / dValue1 + 0.5;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM 开关控制参数"中的“Y_MAX”帧函数：1 - (PWM_Y_MAX * MCU_FREQ / 255 * duty (100) / 100 - 0.5) * 0.5
        /// PWM_Y_MAX (%)  float PARAM_PWM_Y_MAX = 0.75 + (255 - PWM_Y_MAX) * 0.25 / 255
        /// </summary>
        /// <param name="byPwmY_Max"></param>
        /// <returns></returns>
        private double HandlePwmY_MaxDisplay(byte byPwmY_Max)
        {
            // Falls as the byte grows: 0 gives 100.0 and a value equal to byQ4 gives 75.0, so
            // larger PWM_Y_MAX bytes show a lower maximum.
            double dValue1 = System.Convert.ToDouble(byQ4);
            double dValue2 = System.Convert.ToDouble(byPwmY_Max);
            double dZhanke = (1 - dValue2 / dValue1) * 0.25 + 0.75;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "Spdctrl Settings" “Spd_ctrl函数”函数：数据=KI_SEL*Spd_ctrl(128)/128
        ///   ADC_DUTY%=ADC_VALUE/256
        ///   PWM_DUTY_INPUT[15:0]=({8'd0,ADC_VALUE[7:0]}*16'd512-512)
        /// </summary>
        /// <param name="iSpdctrl">RAM:0x420</param>
        /// <returns></returns>
        private double HandleSpdctrlDisplay(int iSpdctrl)
        {
            // Percentage form, iSpdctrl*100/byQ8 rounded to two decimals. DisplayParamDisplay
            // calls it with 128, giving 12800/byQ8. The 100d literal makes the product a double,
            // so large ints cannot overflow it.
            double dValue1 = System.Convert.ToDouble(byQ8);
            double dZhanke = (iSpdctrl * 100d) / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        /// <summary>
        /// Overload used in speed-loop mode: zoom times iSpdctrl over byQ8. For example, zoom 3000
        /// and 128 give 384000 / byQ8. The zoom string must already be stripped of its unit.
        /// </summary>
        private double HandleSpdctrlDisplay(string strSpdZoom, int iSpdctrl)
        {
            double dValue1 = System.Convert.ToDouble(byQ8);
            double dValue2 = System.Convert.ToDouble(strSpdZoom);
            double dValue3 = System.Convert.ToDouble(iSpdctrl);
            double dZhanke = dValue2 * dValue3 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        //已验证
        private double HandlePwmXPDisplay(byte byPwmXP)
        {
            // byPwmXP*50 is computed as an int before the division. It cannot overflow, since a
            // byte times 50 is at most 12750. An input equal to byQ5 shows 50.
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byPwmXP * 50 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        /// <summary>
        /// STA_LEAD_LAG;  函数 : D-5 = STA_LEAD_LAG * (MCU_FREQ/2048)
        /// </summary>
        /// <param name="byStaLeadLag"></param>
        /// <returns></returns>
        private double HandleStaLeadLagDisplay(byte byStaLeadLag)
        {
            // Scales to 45 at full range, so an input equal to byQ5 gives 45.0.
            // HandleRiseCfgDisplay uses the same 45 scale against byQ6.
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byStaLeadLag * 45 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        private byte HandleAutoLeadStep(byte byAutoLeadStep)
        {
            // Step code n maps to 4n+1, so 0 gives 1 and 3 gives 13. From 64 upward the result
            // passes 255, and the unchecked cast keeps only the low 8 bits, so 64 gives 1.
            return (byte)(byAutoLeadStep * 4 + 1);
        }
        private double HandleRiseCfgDisplay(byte byRiseCfg)
        {
            double dValue1 = System.Convert.ToDouble(byQ6);
            double dZhanke = byRiseCfg * 45 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        /// <summary>
        /// Scales against byQ7 to a full range of 180: an input equal to byQ7 gives 180.0, and half
        /// of it gives 90.0.
        /// </summary>
        private double HandleLeadLagDisplay(int iLeadLag)
        {
            double dValue1 = System.Convert.ToDouble(byQ7);
            double dZhanke = iLeadLag * 180d / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        /// <summary>
        /// LeadLag0 takes an int and LeadLag1-3 take a byte, but both scale against byQ3 to 11.25
        /// at full range, so an input equal to byQ3 gives 11.25.
        /// </summary>
        private double HandleLeadLag0Display(int iLeadLag)
        {
            double dValue1 = System.Convert.ToDouble(byQ3);
            double dZhanke = iLeadLag * 11.25 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        private double HandleLeadLag123Display(byte byLeadLag)
        {
            double dValue1 = System.Convert.ToDouble(byQ3);
            double dZhanke = byLeadLag * 11.25 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        /// <summary>
        /// "PID”函数：D-6 = KP * KPI_SEL / 256
        ///              Kp表示同比求的功能 
        /// </summary>
        /// <param name="iKp"></param>
        /// <returns></returns>
        private double HandleKpDisplay(int iKp)
        {
            // A Kp equal to byQ8 gives 8.0. Rounding to five decimals instead of two keeps small
            // gains from showing as zero.
            double dValue1 = System.Convert.ToDouble(byQ8);
            double dZhanke = iKp * 8d / dValue1;
            dZhanke = Math.Round(dZhanke, 5);

            return dZhanke;
        }
        /// <summary>
        /// "PID”函数：D-6 = Ki * KI_SEL (0x8F) / 256
        ///              Ki表示积分求的功能 
        /// </summary>
        /// <param name="iKi"></param>
        /// <returns></returns>
        private double HandleKiDisplay(int iKi)
        {
            // Ki has no extra factor, so a Ki equal to byQ8 gives 1.0. It is rounded to five
            // decimals like Kp.
            double dValue1 = System.Convert.ToDouble(iKi);
            double dValue2 = System.Convert.ToDouble(byQ8);
            double dZhanke = dValue1 / dValue2;
            dZhanke = Math.Round(dZhanke, 5);

            return dZhanke;
        }
        #endregion


        /// <summary>
        /// Loads a configuration file the user picks and shows it. The combo lists are emptied
        /// before OpenSpecifyConfig so the display routines can refill them. The speed sliders are
        /// recomputed and the curve redrawn only after UpdateUserConfigToUI has set the controls.
        /// Cancelling the dialog changes nothing.
        /// </summary>
        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog  ofd = new OpenFileDialog();  //用于判断对话框的调用结果
            // The dialog starts in the UserConfigFile folder under the current working directory.
            // RestoreDirectory puts the working directory back when the dialog closes, so this
            // path resolves the same way on the next open.
            ofd.InitialDirectory = System.Environment.CurrentDirectory + "\\UserConfigFile";
            ofd.Filter = "pfd files(*.Pfd,*.pfd)|*.Pfd;*.pfd|All files (*.*)|*.*";
            ofd.FilterIndex = 1;//设置默认的filter
            ofd.RestoreDirectory = true;
            // ShowDialog returns a nullable bool, so only an explicit true result goes on.
            if (ofd.ShowDialog() == true)
            {
                ClearUIContent(); //进行UI内容的清除列表
                int iRet = OpenSpecifyConfig(ofd.FileName);

                // Any nonzero result from OpenSpecifyConfig stops with a message. The lists were
                // already cleared, so they stay empty, and the title keeps its previous file name.
                if (iRet != 0)
                {
                    MessageBox.Show("Failed to load file", "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                // The title is always rebuilt from WindowTitle, so loading several files in a row
                // does not chain file names together.
                mainWindow.Title = WindowTitle + " pfd:" + ofd.FileName;
                UpdateUserConfigToUI(); //完成了相关配置参数配置的显示

                // The simulate-comm check box is cleared first and set again only when the loaded
                // common settings have m_byLogEn equal to 1; any other value leaves it cleared.
                checkBox_SimulateComm.IsChecked = false;
                if (commonConfigSetting.m_byLogEn == 1)
                {
                    checkBox_SimulateComm.IsChecked = true;
                }
                // Max is recomputed before min, and both run after UpdateUserConfigToUI has filled
                // the controls. BeginDrawCurve runs last.
                Spd_Max_Cacul_Logic(); //速度最大滑动条 值计算刷新
                Spd_Min_Cacul_Logic(); //速度最小滑动条 值计算刷新
                BeginDrawCurve();
            }
        }
        /// <summary>
        /// 在新目标配置给赋值前，对杂涡配置内容进行清除的
        /// </summary>
        /// <returns></returns>
        private bool ClearUIContent()
        {
            // Empties every combo list that the display routines fill, including
            // comboBox_DebugConfig, so a reload does not append a second copy of each entry.
            // Clearing Items also drops each selection. Text boxes and sliders are left alone, and
            // the method always returns true.
            comboBox_FGRD.Items.Clear();

            comboBox_BemfHysAdj.Items.Clear();

            comboBox_DutyStep.Items.Clear();
            comboBox_JiDuiShu.Items.Clear();
            
            comboBox_SpdZoom.Items.Clear();
            comboBox_HallInm.Items.Clear();
   

            comboBox_risecfg.Items.Clear();
            comboBox_fallcfg.Items.Clear();
            comboBox_Kpi_Sel.Items.Clear();

            comboBox_Speed_Pin.Items.Clear();

            comboBox_FaultRB.Items.Clear();
            comboBox_LCPSel.Items.Clear();

            comboBox_DebugConfig.Items.Clear();

            return true;
        }
        /// <summary>
        /// Pushes the loaded configuration into the window one settings page at a time and always
        /// returns true.
        /// </summary>
        private bool UpdateUserConfigToUI()
        {
            // m_byIsLoadDefault is set to 1 before any display routine runs, so code that reads it
            // while the controls are being filled sees 1. It is not reset here.
            m_byIsLoadDefault = 0x01;
            /////Setting 1 Page/////Setting 1 Page/////Setting 1 Page/////Setting 1 Page/////Setting 1 Page/////Setting 1 
            FGRDParamDisplay();
            /////Setting 2 Page/////Setting 2 Page/////Setting 2 Page/////Setting 2 Page/////Setting 2 Page/////Setting 2 
            DriveControlParamDisplay();
            /////Setting 3 Page/////Setting 3 Page/////Setting 3 Page/////Setting 3 Page/////Setting 3 Page/////Setting 3 
            RegParamDisplay();

            ProtectParamDisplay();

            // DisplayParamDisplay runs last. Among other things, it forces the pin-debug setting
            // off and the speed-control value to 128, whatever the loaded file held.
            DisplayParamDisplay();

            return true;
        }
    }
}
