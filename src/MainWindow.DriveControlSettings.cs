/*
 * Fills the drive-control and hall part of the shared m_sMotorParamCfg structure with defaults,
 * and copies that structure into the controls of its settings page. InitDriveControlDefaultConfig
 * only writes fields. DriveControlParamDisplay reads those fields back: it fills combo boxes with
 * localized strings from FindResource, checks radio buttons, and turns raw slider codes into
 * degree labels through helper conversions. The display method appends combo box items rather than
 * replacing them, and it writes some fields back into the structure while showing them. It shows
 * whatever the structure holds at call time, so the defaults or loaded values must be in place
 * first.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace Prod_FT1601Debugger
{
    /// <summary>
    /// FA1611Debugger主窗口
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 参数第二部分初始化
        /// </summary>
        public int InitDriveControlDefaultConfig()
        {
            /* Config2 Cfg_ModeSel [4:0] 模式选择 DRV_MODE=0 设置为 3 [00011] */
            m_sMotorParamCfg.m_sDriveControlCfg.byModeSel = 3;

            /* Config2 Cfg_RiseCfg [1:0] 输出相位上升沿驱动强度配置 */
            m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg = 2;

            /* Config2 Cfg_FallCfg [3:2] 输出相位下降沿驱动强度配置 */
            m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg = 2;


            
            /* Config3 Cfg_StaLeadLag[3:0] Start-up Advance time [0,22.5]deg */
            m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag = 0;

            /* Config3 Cfg_Sel [7]  驱动模式使能 */
            m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 0;

            /* Config5 Cfg_CLeadLag0[2:0]  LeadLag 0.5 deg/step [0,22.5]deg */
            m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0 = 0;

            /* Config5 Cfg_CLeadLag1[3]            n时刻增加时间 [0,7.5]deg */
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1 = 0;

            /* Config5 Cfg_CLeadLag2[4] */
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2 = 0;

            /* Config5 Cfg_CLeadLag3[5]n+2时刻所增加的提前时间 [0,7.5]deg */
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = 0;

            /* Config5 Cfg_LeadSrc[7]   基准时刻源 */
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc = 0;


            /* Config3 Cfg_ADvMingOn[6] AutoLead使能 */
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = 0;

            /* Config3 Cfg_ADvStageSel[7] AutoLead阶数配置 :默认为断开 */
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu = 0;

            /* Config3 Cfg_Auto_Lead[5:4] */
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 1;

            /* Config3 Cfg_Step[1:0]  AutoLead 单步 */
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep = 0;

            /* Config5 Cfg_Win[6] 识别区间时30度或者60度 */
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin = 0;

            /* 0xB9 Cfg_Hall_Ext[4] 使用外置霍尔信号 */
            m_sMotorParamCfg.m_sHallCfg.byHallExt = 0;

            /* 0xB9 Cfg_Hall_Inm[5] 内置霍尔对应相位选择 */
            m_sMotorParamCfg.m_sHallCfg.byHallInm = 0;

            /* Config7 Cfg_PhaseInv[3] 3 - Phase 0 for inductive and 1 for back-EMF (default)*/
            m_sMotorParamCfg.m_sHallCfg.byHallInv = 0;

            /* Config3 Cfg_HallHori[5:4]*/
            m_sMotorParamCfg.m_sHallCfg.iHallHori = 0;

            /* Config5 Cfg_HallHos[5:4] */
            m_sMotorParamCfg.m_sHallCfg.iHallHos = 0;

            /* Config5 Cfg_HallInmCtrl[0] 内置霍尔控制 */
            m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl = 0;
            
            // Always returns 0. Every field above is assigned without conditions, so a call resets
            // these groups to fixed values: ModeSel 3, rise and fall strength 2, AutoLead range 1,
            // and 0 for the rest.
            return 0;
        }  


        /// <summary>
        /// 第二部分的参数设置与显示
        /// </summary>
        private void DriveControlParamDisplay()
        {   
            // Raised while the controls are being filled and lowered on the last line of this
            // method. If an exception escapes before the end, it stays true.
            isOPenFile = true;

            /* Config2 Cfg_RiseCfg[1:0] */
            comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg0"));
            // Items are added in code order, so item index n is the resource Cfg_risecfgn and
            // matches the raw byRiseCfg value used as SelectedIndex below.
            comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg1"));
            comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg2"));
            // The strength list depends on AutoLead. With AutoLead off, all eight levels 0 to 7
            // are offered. With AutoLead on, only levels 0 to 2 are offered.
            if (m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn == 0)
            {
                comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg3"));
                comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg4"));
                comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg5"));
                comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg6"));
                comboBox_risecfg.Items.Add((string)FindResource("Cfg_risecfg7"));
            }
            else
            { 
                // With the list cut to three items, any stored level of 3 or more is clamped to 2
                // in the structure itself. For example, byRiseCfg 6 becomes 2, so SelectedIndex
                // stays inside the list.
                if(m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg>=3)
                {
                    m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg = 2;
                } 
            }
            // Must come after the item list is built and any clamp applied, because the raw byte
            // is used directly as the item index.
            comboBox_risecfg.SelectedIndex = m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg;

            /* Config2 Cfg_FallCfg[3:2] */
            comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg0"));
            comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg1"));
            comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg2"));
            // Same AutoLead-dependent list length as the rise strength: eight items when AutoLead
            // is off, three when it is on.
            if (m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn == 0)
            {
                comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg3"));
                comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg4"));
                comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg5"));
                comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg6"));
                comboBox_fallcfg.Items.Add((string)FindResource("Cfg_fallcfg7"));
            }
            else
            {
                // Clamps a stored fall level of 3 or more down to 2 when only three items exist.
                // This changes the structure, not just the display.
                if (m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg >= 3)
                {
                    m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg = 2;
                }                
            }
            // The raw byFallCfg byte selects the item by position, so item order here must match
            // the level numbering.
            comboBox_fallcfg.SelectedIndex = m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg;

            /* Config2 Cfg_ModeSel[4:0] */
            slider_ModelSel.Value = m_sMotorParamCfg.m_sDriveControlCfg.byModeSel;

            /* Config3 Cfg_Sel[7] */
            byte byTmp = m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode;
            radioBtn_DrvModeEn.IsChecked=true;
            m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 1;

            /* Config3 Cfg_ADvMingOn[6] AUTO Lead Mode:enable lead */
            byTmp = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn;
            // The raw byte is checked for zero only, so any nonzero value counts as enabled.
            if (byTmp == 0)
                radioBtn_AutoLeadDis.IsChecked = true;
            else
                radioBtn_AutoLeadEn.IsChecked = true;

            radioBtn_AutoLeadDis.IsChecked = true;
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = 0;

            radioBtn_AutoLeadEn.IsEnabled = false;
            /* Config5 Cfg_Win[6]  */
            byTmp = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin;
            // Zero checks the "disabled" button; any other value checks the "enabled" one.
            if (byTmp == 0)
                radioBtn_AutoLeadWinDis.IsChecked = true;
            else
                radioBtn_AutoLeadWinEn.IsChecked = true;

            /* Config3 Cfg_ADvStageSel[7]   AutoLead阶数配置*/
            byTmp = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu;
            // Same zero/nonzero test as the other AutoLead flags.
            if (byTmp == 0)
                radioBtn_AutoLeadAccurateDis.IsChecked = true;
            else
                radioBtn_AutoLeadAccurateEn.IsChecked = true;

            /* Config3 Cfg_Auto_Lead[5:4]   识别角度范围 */
            byTmp = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange;
            // Three-way mapping of the range code: 0 to the first button, 1 to the second, and any
            // other value, e.g. 2 or 3, to the third.
            if (byTmp == 0)
                radioBtn_AutoLeadRangeDis.IsChecked = true;
            else if (byTmp == 1)
                radioBtn_AutoLeadRangeEn.IsChecked = true;
            else
                radioBtn_AutoLeadRangeThrid.IsChecked = true;

            /* Config5 Cfg_LeadSrc[7]   Refernence cycle */
            byTmp = m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc;
            // Chooses between the two reference-source buttons; any nonzero value selects the
            // second.
            if (byTmp == 0)
            {
                radioBtn_AutoLeadSrcZero.IsChecked = true;
            }
            else
            {
                radioBtn_AutoLeadSrcOne.IsChecked = true;
            }

            /* 0xB9 Cfg_Hall_Inm[7] 内置霍尔信号模式配置*/
            byTmp = m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl;
            // A nonzero mHallInmCtrl checks the enable button.
            if (byTmp == 0)
            {
                radioBtn_HallInmDis.IsChecked = true;
            }
            else
            {
                radioBtn_HallInmEn.IsChecked = true;
            }

            /* 0xB9 Cfg_Hall_Plate[0] 内置霍尔信号模式配置*/
            byTmp = m_sMotorParamCfg.m_sHallCfg.iHallPlate;
            // iHallPlate is shown here but not assigned in InitDriveControlDefaultConfig, so it
            // keeps whatever value the structure already had.
            if (byTmp == 0)
            {
                radioBtn_HallPlateDis.IsChecked = true;
            }
            else
            {
                radioBtn_HallPlateEn.IsChecked = true;
            }

            /* Config3 Cfg_StaLeadLag[3:0] */
            string sTagN = "Cfg_StaLeadLag";
            // Each slider block follows one pattern. Ticks are set up from a resource tag, the
            // text box shows the raw code, and the text block shows the converted value.
            byte byAngle = m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag;
            // Tick setup is keyed by the tag string, so the tag must match the one this slider's
            // conversion expects.
            InitSliderTicks(slider_StaLeadLag, sTagN);
            // The text box holds the raw register code, not the angle.
            textBox_StaLeadLag.Text = Convert.ToString(byAngle);
            // The angle label comes from HandleStaLeadLagDisplay with a degree sign appended.
            textBlock_StaLeadLag.Text = Convert.ToString( HandleStaLeadLagDisplay(byAngle))+"°";

            /* Config3 Cfg_Step[1:0]      */
            sTagN = "Cfg_AutoLead";
            // AutoLead step code; its conversion below shows no unit suffix, unlike the angle
            // fields.
            byte Step = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep;
            InitSliderTicks(slider_AutoLead, sTagN);
            textBox_AutoLeadSeep.Text = Convert.ToString(Step);
            // The step label shows HandleAutoLeadStep's result for the raw code.
            textBlock_auto_lead_step.Text = Convert.ToString(HandleAutoLeadStep(Step));

            /* Config5 Cfg_CLeadLag0[2:0] */
            sTagN = "Cfg_leadlag";
            // LeadLag0 is read as an int and uses the LeadLag-specific tick initializer, unlike
            // the three byte lag fields that follow.
            int iLeadLag0 = m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0;
            InitSliderTicks_LeadLag(slider_LeadLag0, sTagN);
            textBox_LeadLag0.Text = Convert.ToString(iLeadLag0);
            // LeadLag0's converted angle is kept in a local because each later lag label builds on
            // it.
            double LeadLag0 = HandleLeadLag0Display(iLeadLag0);
            textBlock_LeadLag0.Text = Convert.ToString(LeadLag0) + "°";

            /* Config5 Cfg_leadlag1[3]*/
            sTagN = "Cfg_leadlag1";
            byte byLeadLag1 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1;
            InitSliderTicks(slider_LeadLag1, sTagN);
            textBox_LeadLag1.Text = Convert.ToString(byLeadLag1);
            // LeadLag1 to LeadLag3 share one conversion, HandleLeadLag123Display, for their
            // single-bit codes.
            double LeadLag1 = HandleLeadLag123Display(byLeadLag1);
            // The shown angles add up. LeadLag1's label is its own increment plus LeadLag0's
            // angle, so it shows the total lead at that point.
            LeadLag1 = LeadLag1 + LeadLag0;
            textBlock_LeadLag1.Text = Convert.ToString(LeadLag1) + "°";

            /* Config5 Cfg_leadlag2[4] */
            sTagN = "Cfg_leadlag1";
            byte byLeadLag2 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2;
            InitSliderTicks(slider_LeadLag2, sTagN);
            textBox_LeadLag2.Text = Convert.ToString(byLeadLag2);
            // The running sum continues: LeadLag2 label = increment2 + increment1 + LeadLag0
            // angle.
            double LeadLag2 = HandleLeadLag123Display(byLeadLag2);
            // Order matters here. LeadLag1 must already hold its summed value, otherwise this
            // label would drop LeadLag0.
            LeadLag2 = LeadLag2 + LeadLag1;
            textBlock_LeadLag2.Text = Convert.ToString(LeadLag2) + "°";

            /* Config5 Cfg_leadlag3[5] */
            sTagN = "Cfg_leadlag1";
            byte byLeadLag3 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3;
            InitSliderTicks(slider_LeadLag3, sTagN);
            textBox_LeadLag3.Text = Convert.ToString(byLeadLag3);
            // The last label is the full sum: increment3 + increment2 + increment1 + LeadLag0
            // angle.
            double LeadLag3 = HandleLeadLag123Display(byLeadLag3);
            LeadLag3 = LeadLag3 + LeadLag2;
            textBlock_LeadLag3.Text = Convert.ToString(LeadLag3) + "°";

            /* Config3 Cfg_Step[1:0] */
            textBox_AutoLeadSeep.Text = Convert.ToString(m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep);
            // The AutoLead slider is moved to the stored step only after its ticks were set up
            // above; the text box is rewritten with the same value.
            slider_AutoLead.Value = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep;

            //增加Setting3页面中autolead使能按钮的禁用与可用
            RiseFallItemsEnable(true);

            /* Config3 Cfg_ADvMingOn[6] AUTO Lead Mode:enable lead */
            if (m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn == 0)
                LeadLagEnable(true);
            else
                LeadLagEnable(false);


            /* 0xB9 */
            byTmp = 0;
            if (byTmp == 0)
                radioBtn_HallextDis.IsChecked = true;
            else
                radioBtn_HallextEn.IsChecked = true;

            /* Config7 Cfg_PhaseInv[3] Internal hall positive or negative*/
            byTmp = m_sMotorParamCfg.m_sHallCfg.byHallInv;
            if (byTmp == 0)
                radioBtn_HallInvDis.IsChecked = true;
            else
                radioBtn_HallInvEn.IsChecked = true;

            /* 0xB9 Cfg_HallSel[3] 内置霍尔信号a 或b */
            comboBox_HallInm.Items.Add((string)FindResource("Cfg_HallInm_0"));
            comboBox_HallInm.Items.Add((string)FindResource("Cfg_HallInm_1"));
            // The raw byHallInm byte picks one of the two items added just above, so it must be 0
            // or 1.
            comboBox_HallInm.SelectedIndex = m_sMotorParamCfg.m_sHallCfg.byHallInm;

            /* 0xB9 Cfg_HallHori[5:4] */
            sTagN = "Cfg_HallHori";
            // Hall horizontal and offset codes use the LeadLag tick initializer and show only the
            // raw code, with no converted label.
            int Avalue = m_sMotorParamCfg.m_sHallCfg.iHallHori;
            InitSliderTicks_LeadLag(slider_HallHori, sTagN);
            textBox_HallHori.Text = Convert.ToString(Avalue);

            /* 0xB9 Cfg_HallHos[5:4] */
            sTagN = "Cfg_HallHos";
            // Reuses the Avalue local for the second hall field.
            Avalue = m_sMotorParamCfg.m_sHallCfg.iHallHos;
            InitSliderTicks_LeadLag(slider_HallHos, sTagN);
            // Only the text box is filled; no separate converted label is produced for this field.
            textBox_HallHos.Text = Convert.ToString(Avalue);

            //尝试加入柔性启动限幅
            Spd_Min_TextBox.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin.ToString();
            // Both limits come from the FGRD group of the structure, not the drive-control group.
            Spd_Max_TextBox.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMax.ToString();

            //加入振动限幅
            try
            {
                // Max is computed before min. Any exception from either is swallowed, so the
                // method still reaches the line that lowers isOPenFile.
                Spd_Max_Cacul_Logic();
                Spd_Min_Cacul_Logic();
            }
            catch (System.Exception)
            {
            }

            // Lowered only when the whole fill sequence has finished.
            isOPenFile = false;
        }
    }
}
