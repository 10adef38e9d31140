/*
 * Sets protection defaults in the shared motor configuration and shows those protection values,
 * plus the on/off test settings, on their page. Combo boxes take the stored byte as an item index.
 * Each protection flag is shown through a radio pair, and several "Dis" fields map value 0 to the
 * "enable" button.
 */
using System.Windows;
using System.Windows.Controls;


namespace Prod_FT1601Debugger
{
    /// <summary>
    /// 页面4的代码
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 参数第四部分初始化
        /// </summary>
        public int InitProtectDefaultConfig()
        {
            /* 0xC1[7] FaultRB: all retry */
            m_sMotorParamCfg.m_sProtectCfg.byFaultRB = 0;

            /* 0xC0[6] SlpDis :Active */
            m_sMotorParamCfg.m_sProtectCfg.bySlpDis = 1;

            /* 0xC0[3] LCP disable:Active */
            m_sMotorParamCfg.m_sProtectCfg.byLCPDis = 0;

            /* 0xD2[6] LCP_Sel: Latch mode */
            m_sMotorParamCfg.m_sProtectCfg.byLCPSel = 0;

            /* 0xC0[5] OCP disable : Active */
            m_sMotorParamCfg.m_sProtectCfg.byOcpDis = 0;

            /* 0xC0[2] OTP disable : Active */
            m_sMotorParamCfg.m_sProtectCfg.byOtpDis = 0;

            /* 0xC0[1] OVP disable: Active */
            m_sMotorParamCfg.m_sProtectCfg.byOvpDis = 0;

            /* 0xC0[4] Stall Det. Dis : Active */
            m_sMotorParamCfg.m_sProtectCfg.byStallDis = 0;

            /* 0xC1[5] Stall Thr: 111 default */
            m_sMotorParamCfg.m_sProtectCfg.byStallThr = 1;

            /* 0xC0[7] UVLO_Thr: 8V*/
            m_sMotorParamCfg.m_sProtectCfg.byUVLOThr = 0;

            // Always returns 0 after assigning every protection field above.
            return 0;
        }

        /// <summary>
        /// 设置第四部分的参数
        /// </summary>
        private void ProtectParamDisplay()
        {
            #region FaultRB

            // Three retry items, so byFaultRB must be 0, 1 or 2.
            comboBox_FaultRB.Items.Add((string)FindResource("Cfg_FaultRB0"));
            comboBox_FaultRB.Items.Add((string)FindResource("Cfg_FaultRB1"));
            comboBox_FaultRB.Items.Add((string)FindResource("Cfg_FaultRB2"));
            // The stored byte is used directly as the item position.
            comboBox_FaultRB.SelectedIndex = m_sMotorParamCfg.m_sProtectCfg.byFaultRB;
            #endregion


            #region LCPSel
            // Two LCP mode items.
            comboBox_LCPSel.Items.Add((string)FindResource("Cfg_LCPSel0"));
            comboBox_LCPSel.Items.Add((string)FindResource("Cfg_LCPSel1"));
            // byLCPSel selects index 0 or 1.
            comboBox_LCPSel.SelectedIndex = m_sMotorParamCfg.m_sProtectCfg.byLCPSel;
            #endregion


            #region radioBtn 赋值
            byte byTmp;
            // Disable flags are inverted for display: 0 means the protection is active, so the
            // "En" button is checked.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.bySlpDis;
            if (byTmp == 0)
                radioBtn_SlpEn.IsChecked = true;
            else
                radioBtn_SlpDis.IsChecked = true;

            // byLCPDis 0 checks the LCP enable button.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byLCPDis;
            if (byTmp == 0)
                radioBtn_LCPEn.IsChecked = true;
            else
                radioBtn_LCPDis.IsChecked = true;

            // Same inverted mapping for over-current.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byOcpDis;
            if (byTmp == 0)
                radioBtn_OcpEn.IsChecked = true;
            else
                radioBtn_OcpDis.IsChecked = true;

            // Same inverted mapping for over-temperature.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byOtpDis;
            if (byTmp == 0)
                radioBtn_OtpEn.IsChecked = true;
            else
                radioBtn_OtpDis.IsChecked = true;

            // Same inverted mapping for over-voltage.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byOvpDis;
            if (byTmp == 0)
                radioBtn_OvpEn.IsChecked = true;
            else
                radioBtn_OvpDis.IsChecked = true;

            // Same inverted mapping for stall detection.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byStallDis;
            if (byTmp == 0)
                radioBtn_StallEn.IsChecked = true;
            else
                radioBtn_StallDis.IsChecked = true;

            // Stall threshold is not inverted: 0 checks the "Dis" button.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byStallThr;
            if (byTmp == 0)
                radioBtn_StallThrDis.IsChecked = true;
            else
                radioBtn_StallThrEn.IsChecked = true;

            // UVLO threshold 0 checks the "En" button.
            byTmp = m_sMotorParamCfg.m_sProtectCfg.byUVLOThr;
            if (byTmp == 0)
                radioBtn_UVLOThrEn.IsChecked = true;
            else
                radioBtn_UVLOThrDis.IsChecked = true;
        
            // On/off test values are written straight into text boxes as decimal numbers.
            textBox_StartDuty.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty.ToString();
            textBox_StartDurationTime.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration.ToString();
            textBox_StopDuty.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty.ToString();
            textBox_StopDurationTime.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration.ToString();
            // The total cycle count is a wider field than the byte values above.
            textBox_TotalOnOffCnt.Text = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt.ToString();
            byTmp = m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch;
            // Any nonzero direction-switch value ticks the checkbox; only 0 clears it.
            if (byTmp != 0)
            {
                checkBox_DirSwitch.IsChecked = true;
            }
            else
            {
                checkBox_DirSwitch.IsChecked = false;
            }

            #endregion
        }
    }
}
