using System.Windows;
using System.Windows.Controls;
namespace Prod_FT1601Debugger
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 参数第三部分初始化
        /// </summary>
        public int InitRegDefaultConfig()
        {
            /* Config3 Cfg_? AutoLead Counter Reset:default : active*/
            m_sMotorParamCfg.m_sRegCfg.byE1 = 0x00;

            /* Config7 Cfg_? Abnormal Detection for Standstill/Safe Start:defalut:active */
            m_sMotorParamCfg.m_sRegCfg.byE2 = 0x00;      

            /* Config7 Cfg_PhaseInv Inductive or back-EMF:default :back-EMF */
            m_sMotorParamCfg.m_sRegCfg.byE3 = 0x00;

            /* Config7 Cfg_? Motor type:defalut :0 */
            m_sMotorParamCfg.m_sRegCfg.byE4 = 0x00;

            /* Config9 Cfg_MaxType Maxmum type: defalut :0 */
            m_sMotorParamCfg.m_sRegCfg.byE5 = 0x00;

            /* Config9 Cfg_? Synchronization: time between the last switching event in one period and the time the synchronization starts: default */
            m_sMotorParamCfg.m_sRegCfg.byE6 = 0x20;

            /* Config9 Cfg_? Acceleration TQ : default */
            m_sMotorParamCfg.m_sRegCfg.byF9 = 0x00;

            /* Config5 Cfg_SoftStartEn softStart */
            m_sMotorParamCfg.m_sRegCfg.by85 = 0x00;

            // Always returns 0, so callers cannot detect a failure from this method.
            return 0;
        }     

        /// <summary>
        /// 设置第三部分的参数
        /// </summary>
        private void RegParamDisplay()
        {
            #region 寄存器方式配置

            // Each register is shown as "0x" plus two lowercase hex digits, e.g. 5 shows as 0x05
            // and 171 as 0xab.
            byte byReg;
            byReg = m_sMotorParamCfg.m_sRegCfg.byE1;
            text_0xE1.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.byE2;
            text_0xE2.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.byE3;
            text_0xE3.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.byE4;
            text_0xE4.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.byE5;
            text_0xE5.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.byE6;
            text_0xE6.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.byF9;
            text_0xF9.Text = "0x" + byReg.ToString("x2");

            byReg = m_sMotorParamCfg.m_sRegCfg.by85;
            text_0x85.Text = "0x" + byReg.ToString("x2");

            #endregion
        }      
    }
}
