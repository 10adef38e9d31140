/*
 * Copies the FGRD and speed-loop part of the shared motor configuration into its settings page.
 * Combo boxes are filled with localized resource strings, and the stored raw byte is used as the
 * item index. Radio button pairs are set from zero or nonzero flags. Slider fields show the raw
 * code in a text box and a converted value in a text block, through per-field conversion helpers.
 * The method ends by enabling or disabling the open-loop and Y50/Y75 groups, based on radio
 * buttons it checked itself, so that step must stay last.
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
        //第一部分初始化
        private void FGRDParamDisplay()
        {

            /* FGRD位置选择 */
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD0"));
            // Items are appended in resource order, so the item index equals the stored byFGRD_Sel
            // code.
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD1"));
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD2"));
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD3"));
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD4"));
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD5"));
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD6"));
            comboBox_FGRD.Items.Add((string)FindResource("Cfg_FGRD7"));
            // Must follow the eight Add calls: the raw code is used directly as the item index.
            comboBox_FGRD.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel;

            /* Duty_Step选择*/
            comboBox_DutyStep.Items.Add((string)FindResource("Cfg_DutyStep0"));
            // Four duty-step items, indexes 0 to 3, matching the codes byDutyStep can select.
            comboBox_DutyStep.Items.Add((string)FindResource("Cfg_DutyStep1"));
            comboBox_DutyStep.Items.Add((string)FindResource("Cfg_DutyStep2"));
            comboBox_DutyStep.Items.Add((string)FindResource("Cfg_DutyStep3"));
            // Selects the item whose position equals byDutyStep.
            comboBox_DutyStep.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep;

            /* 极对数选择 */
            comboBox_JiDuiShu.Items.Add((string)FindResource("Cfg_JiDuiShu0"));
            // Two choices, so byJiDuiShu selects index 0 or 1.
            comboBox_JiDuiShu.Items.Add((string)FindResource("Cfg_JiDuiShu1"));
            // Must be set before the speed zoom list below, which reads this combo box's
            // SelectedIndex to decide its contents.
            comboBox_JiDuiShu.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.byJiDuiShu;

            
            /* BEMF hysteresis */
            comboBox_BemfHysAdj.Items.Add((string)FindResource("Cfg_BemfHysAdj0"));
            // Four hysteresis items, indexes 0 to 3.
            comboBox_BemfHysAdj.Items.Add((string)FindResource("Cfg_BemfHysAdj1"));
            comboBox_BemfHysAdj.Items.Add((string)FindResource("Cfg_BemfHysAdj2"));
            comboBox_BemfHysAdj.Items.Add((string)FindResource("Cfg_BemfHysAdj3"));     
            // byBemfHysAdj is used directly as the position in the list.
            comboBox_BemfHysAdj.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj;

            /* Kpi_Sel */
            comboBox_Kpi_Sel.Items.Add((string)FindResource("Cfg_KpiSel0"));
            // Four Kpi items; byKpiSelModel picks one by position.
            comboBox_Kpi_Sel.Items.Add((string)FindResource("Cfg_KpiSel1"));
            comboBox_Kpi_Sel.Items.Add((string)FindResource("Cfg_KpiSel2"));
            comboBox_Kpi_Sel.Items.Add((string)FindResource("Cfg_KpiSel3"));
            // Selects the item at position byKpiSelModel.
            comboBox_Kpi_Sel.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.byKpiSelModel;

            /* Speed_Pin */
            comboBox_Speed_Pin.Items.Add((string)FindResource("Cfg_PinSel0"));
            // Four speed-pin items; bySpeedPin selects by position.
            comboBox_Speed_Pin.Items.Add((string)FindResource("Cfg_PinSel1"));
            comboBox_Speed_Pin.Items.Add((string)FindResource("Cfg_PinSel2"));
            comboBox_Speed_Pin.Items.Add((string)FindResource("Cfg_PinSel3"));
            // Selects the item at position bySpeedPin.
            comboBox_Speed_Pin.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedPin;

            /* 转速倍率 */
            if (comboBox_SpdZoom.Items.Count == 0)
            {
                // The zoom list depends on the JiDuiShu choice. Index 0 gets resources 0 to 7; any
                // other choice gets 1 to 8. The same stored index therefore shows a label shifted
                // by one, e.g. bySpd_Zoom 2 shows Cfg_SpdZoom2 or Cfg_SpdZoom3.
                if (comboBox_JiDuiShu.SelectedIndex == 0)
                {
                    // First list: eight labels starting at resource 0.
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom0"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom1"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom2"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom3"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom4"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom5"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom6"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom7"));
                }
                else
                {
                    // Second list: eight labels starting at resource 1, so every index is one
                    // label higher than in the first list.
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom1"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom2"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom3"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom4"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom5"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom6"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom7"));
                    comboBox_SpdZoom.Items.Add((string)FindResource("Cfg_SpdZoom8"));
                }
            }
            // Runs whether or not the list was just built. If the list already had items, it keeps
            // them even if JiDuiShu has since changed.
            comboBox_SpdZoom.SelectedIndex = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom;

            /* 速度闭环使能 */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod == 0)
                radioBtn_SpeedModDis.IsChecked = true;
            else
                radioBtn_SpeedModEn.IsChecked = true;

            /* PwmFPGA使能 */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En == 0)
                radioBtn_PwmFPGADis.IsChecked = true;
            else
                radioBtn_PwmFPGAEn.IsChecked = true;
            
            /* QuickSTA 使能 */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En == 0)
                radioBtn_QuickSTADis.IsChecked = true;
            else
                radioBtn_QuickSTAEn.IsChecked = true;

            /* spdloop 使能 */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En == 0)
                radioBtn_SpdLoopDis.IsChecked = true;
            else
                radioBtn_SpdLoopEn.IsChecked = true;

            /* curve_sel */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel == 0)
                radioBtn_CurveSELDis.IsChecked = true;
            else
                radioBtn_CurveSELEn.IsChecked = true;

            /* pwmoffisd */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis == 1)
                radioBtn_PwmOFFDis.IsChecked = true;
            else
                radioBtn_PwmOFFEn.IsChecked = true;

            /* spd_100_en */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En == 0)
                radioBtn_Spd100Dis.IsChecked = true;
            else
                radioBtn_Spd100En.IsChecked = true;

            /* isdconfig */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig == 0)
                radioBtn_PwmISDEn.IsChecked = true;
            else
                radioBtn_PwmISDDis.IsChecked = true;

            /*StatDutySel */
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel == 0)
                radioBtn_STADutySelDis.IsChecked = true;
            else
                radioBtn_STADutySelEn.IsChecked = true;

            /* Pwm_Y_75 0x01C8[6:0]*/
            string sTagN = "Cfg_PwmY75";
            // Each PWM block sets up the ticks, moves the slider to the raw byte, shows that byte
            // in the text box, and shows the converted value in the text block.
            byte byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75;
            InitSliderTicks(slider_PwmY75, sTagN); 
            // Slider set after tick setup so the value is placed against the configured ticks.
            slider_PwmY75.Value = byValue;
            textBox_PwmY75.Text = Convert.ToString(byValue);
            // Converted through HandlePwmY_75Display; no unit is appended.
            textBlock_PwmY75.Text = Convert.ToString(HandlePwmY_75Display(byValue));

            /* Pwm_Y_50 0x01C8[14:8]*/
            sTagN = "Cfg_PwmY50";
            // Reuses byValue and sTagN from the previous block.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50;
            InitSliderTicks(slider_PwmY50, sTagN); 
            slider_PwmY50.Value = byValue;
            textBox_PwmY50.Text = Convert.ToString(byValue);
            // Uses HandlePwmY_50Display for the label.
            textBlock_PwmY50.Text = Convert.ToString(HandlePwmY_50Display(byValue));

            /* Pwm_Y_ON 0x01C9[5:0]*/
            sTagN = "Cfg_PwmYON";
            // Pwm_Y_ON code, shown through the shared X/Y conversion.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On;
            InitSliderTicks(slider_PwmYON, sTagN); 
            slider_PwmYON.Value = byValue;
            textBox_PwmYON.Text = Convert.ToString(byValue);
            // HandlePwmXY_OnDisplay converts the raw code for the label.
            textBlock_PwmYON.Text = Convert.ToString(HandlePwmXY_OnDisplay(byValue));

            /* Pwm_Y_Max 0x01C9[14:8]*/
            sTagN = "Cfg_PwmYMax";
            // Pwm_Y_Max code.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max;
            InitSliderTicks(slider_PwmYMax, sTagN); 
            slider_PwmYMax.Value = byValue;
            textBox_PwmYMax.Text = Convert.ToString(byValue);
            // Label comes from HandlePwmY_MaxDisplay.
            textBlock_PwmYMax.Text = Convert.ToString(HandlePwmY_MaxDisplay(byValue));

            /* Pwm_X_P 0x011D[30:24] */
            sTagN = "Cfg_PwmXP";
            // Pwm_X_P code.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P;
            InitSliderTicks(slider_PwmXP, sTagN);
            slider_PwmXP.Value = byValue;
            textBox_PwmXP.Text = Convert.ToString(byValue);
            // Label comes from HandlePwmXPDisplay.
            textBlock_PwmXP.Text = Convert.ToString(HandlePwmXPDisplay(byValue));

            /* Pwm_XM_On  0x011F[22:16]*/
            sTagN = "Cfg_PwmXON";
            // Pwm_X_On code.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On;
            InitSliderTicks(slider_PwmXON, sTagN); 
            slider_PwmXON.Value = byValue;
            textBox_PwmXON.Text = Convert.ToString(byValue);
            // Label comes from HandlePwmX_OnDisplay.
            textBlock_PwmXON.Text = Convert.ToString(HandlePwmX_OnDisplay(byValue));

            /* Spd_Min   0x011E[15:8]  */
            sTagN = "Cfg_SpdMin";
            // For the speed limits, only ticks, text box and RPM label are set here; the slider
            // value is not assigned in this method.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min;
            InitSliderTicks(slider_SpdMin, sTagN); 
            textBox_SpdMin.Text = Convert.ToString(byValue);
            // The speed-zoom selection feeds the RPM conversion. SelectedValue is turned into a
            // string, and Convert.ToString gives an empty string when nothing is selected.
            string sRP = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            // Drops the last four characters of the zoom label and passes the rest on. Fewer than
            // four characters makes Substring throw; e.g. a 9-character label keeps its first 5.
            sRP = sRP.Substring(0, sRP.Length - 4);        
            // The (int) cast drops any fraction before " RPM" is appended, e.g. 1499.7 becomes
            // 1499.
            textBlock_SpdMin.Text = Convert.ToString((int)HandleSpd_MinDisplay(sRP, byValue)) + " RPM";

            /* Spd_Max  0x011E[23:16]  */
            sTagN = "Cfg_SpdMax";
            // Speed maximum code, converted with the same zoom prefix computed for the minimum.
            byValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max;
            InitSliderTicks(slider_SpdMax, sTagN); 
            textBox_SpdMax.Text = Convert.ToString(byValue);
            // Reuses sRP, so both limits are scaled by the same zoom selection.
            textBlock_SpdMax.Text = Convert.ToString((int)HandleSpd_MaxDisplay(sRP, byValue)) + " RPM";

            /* Spd_Kp  0x011B[15:0]  */
            sTagN = "Cfg_Kp";
            // Kp is held as an int rather than a byte, so it uses iValue.
            int iValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp;
            InitSliderTicks(slider_Kp, sTagN);
            textBox_Kp.Text = Convert.ToString(iValue);
            // Label comes from HandleKpDisplay for the raw gain.
            textBlock_Kp.Text = Convert.ToString(HandleKpDisplay(iValue));


            /* Spd_Ki  0x011C[15:0] */
            sTagN = "Cfg_Ki";
            // Ki follows the same int path as Kp.
            iValue = m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi;
            InitSliderTicks(slider_Ki, sTagN);
            textBox_Ki.Text = Convert.ToString(iValue);
            // Label comes from HandleKiDisplay.
            textBlock_Ki.Text = Convert.ToString(HandleKiDisplay(iValue));

            // Relies on the speed-loop radio buttons checked earlier in this method. The (bool)
            // cast needs IsChecked to be non-null.
            if ((bool)radioBtn_SpdLoopDis.IsChecked)
            {
                // Open-loop items are enabled only while the speed loop is disabled.
                OpenLoopItemsEnable(true);
                // Within open loop, curve selection decides whether the Y50/Y75 controls can be
                // edited.
                if ((bool)radioBtn_CurveSELEn.IsChecked)
                {
                    // With curve selection on, the Y50/Y75 items are disabled.
                    PwmY50Y75ItemsEnable(false);
                }
                else
                {
                    // With curve selection off, the Y50/Y75 items are editable.
                    PwmY50Y75ItemsEnable(true);
                }
            }
            else
            {
                // With the speed loop enabled, the open-loop group is disabled and the Y50/Y75
                // state is left as it was.
                OpenLoopItemsEnable(false);
            }
        }
    }
} 
