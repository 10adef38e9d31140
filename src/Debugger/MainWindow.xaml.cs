using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.IO.Ports;
using System.Windows.Threading;


using System.Resources;
using System.Drawing;
using Microsoft.Win32;

using ZedGraph;

namespace Prod_FT1601Debugger {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window {
        #region Ä¬ÈÏ²ÎÊý³õÊ¼»¯º¯Êý

        public int InitDisplayDefaultConfig()
        {
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 0;

            m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode = 0x1FE;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed = 0x0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin = 0.0f;

            m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot = 0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus = 0x07;//¿¨Ä£Ê½
            return 0;
        }
        #endregion
        #region ¸÷²¿·Ö²ÎÊý³õÊ¼»¯Ïà¹Øº¯Êý
        private void DisplayParamDisplay()
        {
            string strDebugCfgItemName = "Cfg_DebugCH";
            string strItemKey = "";
            string strItemName = "";
            //³õÊ¼»¯UIÄÚÈÝ
            for (int i = 0; i < 5; i++)
            {
                //¾ßÌåÐÅºÅÍ¨µÀÃû³Æ
                strItemKey = strDebugCfgItemName + i.ToString();
                strItemName = (string)FindResource(strItemKey);
                comboBox_DebugConfig.Items.Add(strItemName);
            }
            comboBox_DebugConfig.SelectedIndex = 0;
            //ÅÐ¶ÏÊÇ·ñ´ò¿ª¹Ü½Åµ÷ÊÔ (Î´Ìí¼ÓÂß¼­½«ËùÓÐÅäÖÃÏî½øÐÐ¿ØÖÆ)
            byte byRet = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT;
            if (byRet == 0)
            {
                radioBtn_DebugCTDis.IsChecked = true;
            }
            else
            {
                radioBtn_DebugCTEn.IsChecked = true;
            }
            radioBtn_DebugCTDis.IsChecked = true;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 0x00;
            /*****Slider******/
            string strValPrefix = "";
            strValPrefix = "Cfg_Spdctrl";
            int iSpdctrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl;
            iSpdctrl = 0x80;//Ä¬ÈÏ²ÎÊýµÄÉèÖÃ
            InitSliderTicks(slider_Spdctrl, strValPrefix);
            InitSliderTicks(slider_Spdctrl_curve, strValPrefix);

            slider_Spdctrl.Value = iSpdctrl;
            textBox_Spdctrl.Text = System.Convert.ToString(iSpdctrl);
            if (radioBtn_SpdLoopDis.IsChecked == true)
            {
                text_Spdctrl.Text = (System.Convert.ToString(HandleSpdctrlDisplay(iSpdctrl)));
            }
            else
            {
                strItemName = System.Convert.ToString(comboBox_SpdZoom.SelectedValue);
                strItemName = strItemName.Substring(0, strItemName.Length - 4);  //È¥µô×îºóµÄµ¥Î»rpm
                text_Spdctrl.Text = System.Convert.ToString(HandleSpdctrlDisplay(strItemName, iSpdctrl));
                //ÐÞ¸Ä·ÑÈÞÊý£¬×¢ÊÍµô°´ÉÏÃæ±»±»µÄÆô¶¯£¬Æô¶¯²ÎÊýÀÏÊÇÊä³öÂúduty£¬ÐÞ¸Ä³É50%
                text_Spdctrl.Text = System.Convert.ToString(50);
            }
            textBox_SpdCode.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode);

            textBox_Speed.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed);

            textBox_Pwmfin.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin);
            textBox_Pwmfin1.Text = System.Convert.ToString(0);
            textBox_MotorStatus.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus);

            textBox_boot.Text = System.Convert.ToString(m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot);
        }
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
            ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î ////////±£Áô×Ö¶Î
            m_byHallExt = 0x00;
            m_byBoot = 0x00;
            m_byDebugCfg = 0x00;
            m_byDebugCT = 0x00;
            //////ÄÚ²¿×Ö¶Î£º0x28BY7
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
        private void DisablePwnOnItems(bool blret)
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
        ///   ¿ØÖÆG1ÏîµÄnableÓëflase
        /// </summary>
        /// <param name="blret">
        /// true:¿ªÆôG1G2
        /// flase:¹Ø±ÕG1G2
        /// </param>
        private void G1G2Enable(bool blret)
        {
            label_CurveSEL.IsEnabled = blret;
            radioBtn_CurveSELDis.IsEnabled = blret;
            radioBtn_CurveSELEn.IsEnabled = blret;

            label_PwmY_On.IsEnabled = blret;
            slider_PwmYON.IsEnabled = blret;
            textBox_PwmYON.IsEnabled = blret;
            textBlock_PwmYON.IsEnabled = blret;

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
        ///  ¿ØÖÆG3G4ÏîµÄnableÓëflase
        /// </summary>
        /// <param name="blret">
        /// true:¿ªÆôG3G4
        /// flase:¹Ø±ÕG3G4
        /// </param>
        private void G3G4Enable(bool blret)
        {
            label_risecfg.IsEnabled = blret;
            comboBox_risecfg.IsEnabled = blret;
            label_fallcfg.IsEnabled = blret;
            comboBox_fallcfg.IsEnabled = blret;

            label_StaLeadLag.IsEnabled = blret;
            slider_StaLeadLag.IsEnabled = blret;
            textBox_StaLeadLag.IsEnabled = blret;
            textBlock_StaLeadLag.IsEnabled = blret;
        }
        private void G5Enable(bool blret)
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
        /// ´¿Ç¶²ÎÊýÉèÖÃ´¿Ç¶²ÎÊýÉèÖÃ´¿Ç¶²ÎÊýÉèÖÃ´¿Ç¶²ÎÊýÉèÖÃ´¿Ç¶²ÎÊýÉèÖÃ´¿Ç¶²ÎÊýÉèÖÃ´¿Ç¶²ÎÊýÉèÖÃ
        ///     ¿ØÖÆÎ´¿ØÖÆ¿ØÖÆÎ´¿ØÖÆ
        ///     ¿ØÖÆÎ´¿ØÖÆ
        ///     ¿ØÖÆÎ´¿ØÖÆ
        ///     ¿ØÖÆÎ´¿ØÖÆ
        ///     ¿ØÖÆÎ´¿ØÖÆ
        ///     ¿ØÖÆÎ´¿ØÖÆ
        ///     ¿ØÖÆÎ´¿ØÖÆ 
        /// </summary>
        /// <param name="blret"></param>
        private void LeadLagEnable(bool blret)
        {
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
        /// ÏòSlider¿Ø¼þÖÐÌí¼ÓÖ¸¶¨µÄÍ¨µÀ(½ö»áÔÚ²ÎÊý¶ÁÈ¡µÄÊ±ºò²Å»áÌí¼Ó)
        /// </summary>
        /// <param name="slider">Slider¿Ø¼þÃû³Æ</param>
        /// <param name="strValPrefix">resource key prefix of the tick values</param>
        public void InitSliderTicks(Slider slider, string strValPrefix)
        {
            slider.Ticks = null;
            double dMin = 0;
            double dMax = 0;
            double dValue = 0;

            UInt16 usIterator = 0x00; //×ÊÔ´ÎÄ¼þµÄÒýÓÃ±äÁ¿
            UInt16 usCount;           //»¬¶¯Ìõ¿É»¬¶¯µÄ¿Ì¶ÈµÄ¸öÊý
            DoubleCollection dcDoubleCollection = new DoubleCollection();
            //»ñÈ¡¿Ì¶ÈµÄ×ÜÊý
            //×¢Òâ£ºÕâÀïÊÇ»á·¢ÉúÔ½½çµÄ!
            //    ÏÂÃæÔÚÇóusIterator×îºó³õÖµµÄÊ±ºò»á³öÏÖÒ»¸ö-1µÄÔ½½ç
            //
            string strItemName = strValPrefix + "Cnt";
            string strItemValue = (string)FindResource(strItemName);
            usCount = UInt16.Parse(strItemValue);
            //»ñÈ¡×îÐ¡¿Ì¶È(¡°×îÐ¡¡±»¬¶¯Ìõ¿Ì¶È)
            usIterator = 0x00;
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMin = Double.Parse(strItemValue);
            //»ñÈ¡×îÐ¡¿Ì¶È(¡°×î´ó¡±»¬¶¯Ìõ¿Ì¶È)
            usIterator = (UInt16)(usCount - 1);
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMax = Double.Parse(strItemValue);
            //ÉèÖÃ»¬¶¯ÌõµÄ·¶Î§£ºÓÉ×îÐ¡¿Ì¶È(¡°°×µã¡±»¬¶¯Ìõ¿Ì¶È)ºÍ×î´ó¿Ì¶È(¡°×î´ó¡±»¬¶¯Ìõ¿Ì¶È)¹¹³É
            //ÉèÖÃ½ø¶ÈÌõõû
            slider.Minimum = dMin;
            slider.Maximum = dMax;
            //»ñÈ¡ÿÒ»¸ö¿Ì¶ÈµÄÖµ,·ÅÈë¼¯ºÏÖÐ
            for (usIterator = 0x00; usIterator < usCount; usIterator++)
            {
                strItemValue = System.Convert.ToString(usIterator);
                dcDoubleCollection.Add(Double.Parse(strItemValue));
            }
            //¼ÓÈë¿Ì¶È
            slider.Ticks = dcDoubleCollection;
            //ÏÔÊ¾ÑÕÉ«ÉèÖÃ
            slider.Foreground = System.Windows.Media.Brushes.Red;
        }
        /// <summary>
        /// ÏòSlider¿Ø¼þÖÐÌí¼ÓÖ¸¶¨µÄÍ¨µÀ(½ö»áÔÚ²ÎÊý¶ÁÈ¡µÄÊ±ºò²Å»áÌí¼Ó)
        /// </summary>
        /// <param name="slider">Slider¿Ø¼þÃû³Æ</param>
        /// <param name="strValPrefix">resource key prefix of the tick values</param>
        // ÌØÊâÓÃÓÚexcel»¬¶¯Ìõµ÷ÊÔ£¡£¡£¡£¡£¡£¡£¡£¡£¡£¡£¡£¡£¡£¡
        public void InitSliderTicks_LeadLag(Slider slider, string strValPrefix)
        {
            slider.Ticks = null;
            double dMin = 0;
            double dMax = 0;
            double dValue = 0;

            UInt16 usIterator = 0x00; //×ÊÔ´ÎÄ¼þµÄÒýÓÃ±äÁ¿
            UInt16 usCount;           //»¬¶¯Ìõ¿É»¬¶¯µÄ¿Ì¶ÈµÄ¸öÊý
            DoubleCollection dcDoubleCollection = new DoubleCollection();
            //»ñÈ¡¿Ì¶ÈµÄ×ÜÊý
            //×¢Òâ£ºÕâÀïÊÇ»á·¢ÉúÔ½½çµÄ!
            //    ÏÂÃæÔÚÇóusIterator×îºó³õÖµµÄÊ±ºò»á³öÏÖÒ»¸ö-1µÄÔ½½ç
            //
            string strItemName = strValPrefix + "Cnt";
            string strItemValue = (string)FindResource(strItemName);
            usCount = UInt16.Parse(strItemValue);
            //»ñÈ¡×îÐ¡¿Ì¶È(¡°×îÐ¡¡±»¬¶¯Ìõ¿Ì¶È)
            usIterator = 0x00;
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMin = Double.Parse(strItemValue);
            //»ñÈ¡×îÐ¡¿Ì¶È(¡°×î´ó¡±»¬¶¯Ìõ¿Ì¶È)
            usIterator = (UInt16)(usCount - 1);
            strItemName = strValPrefix + usIterator;
            strItemValue = (string)FindResource(strItemName);
            dMax = Double.Parse(strItemValue);
            //ÉèÖÃ»¬¶¯ÌõµÄ·¶Î§£ºÓÉ×îÐ¡¿Ì¶È(¡°°×µã¡±»¬¶¯Ìõ¿Ì¶È)ºÍ×î´ó¿Ì¶È(¡°×î´ó¡±»¬¶¯Ìõ¿Ì¶È)¹¹³É
            //ÉèÖÃ½ø¶ÈÌõõû
            slider.Minimum = dMin;
            slider.Maximum = dMax;
            //»ñÈ¡ÿÒ»¸ö¿Ì¶ÈµÄÖµ,·ÅÈë¼¯ºÏÖÐ
            int iStart = Convert.ToInt32(dMin);

            for (int i = iStart; i < usCount; i++)
            {
                strItemValue = Convert.ToString(i);
                dcDoubleCollection.Add(Double.Parse(strItemValue));
            }
            //¼ÓÈë¿Ì¶È
            slider.Ticks = dcDoubleCollection;
            //ÏÔÊ¾ÑÕÉ«ÉèÖÃ
            slider.Foreground = System.Windows.Media.Brushes.Red;
        }
        #endregion
        #region Ö¡½âÎöº¯Êý¼°ÓÃÓÚ¼ÆËãµÄ×öºÃµÄFunction
        /// <summary>
        /// SPD_MIN ÏÔÊ¾µÄº¯Êý¼ÆËã
        /// SPD_MIN£¨Rpm£© = SPD_MIN_SEL * SPD_MIN / 256
        /// </summary>
        /// <param name="strSpdZoom">¡°¹¤×÷ËÙ¶È·¶Î§ÉèÖÃ¡±µÄ¡°SPD_MIN_SEL¡±µÄÑ¡Ôñ(º¬µ¥Î»)</param>
        /// <param name="bySpdMin">¡°¹¤×÷ËÙ¶È·¶Î§ÉèÖÃ¡±µÄ¡°SPD_MIN¡±µ÷ÕûÖµ</param>
        /// <returns>·µ»Ø¡°¹¤×÷ËÙ¶È·¶Î§ÉèÖÃ¡±µÄ¡°SPD_MIN¡±µÄÏÔÊ¾Öµ£¬ºóÐø¼ÓÉÏ¡°SPD_MIN¡±µÄ¼ÆËã(Á½Î»Ð¡Êý)</returns>
        private double HandleSpd_MinDisplay(string strSpdZoom, byte bySpdMin)
        {
            double dSpdZoom = System.Convert.ToDouble(strSpdZoom);//·¢¶¯»ú×î´óËÙ¶È
            double dSpdMin = System.Convert.ToDouble(bySpdMin);
            double dSpd_min_sel = System.Convert.ToDouble(byQ8);  //D-5 ½øÖÆ×ª»»ÖÐ¼äÊý¾Ý,byQ8×îºóÒ»¸öÖµÎª0£¬ÒìÐÎ¸ôÏÎÌÀ
            double dRet = dSpdZoom * dSpdMin / dSpd_min_sel;

            dRet = Math.Round(dRet, 2);
            return dRet;
        }
        /// <summary>
        /// SPD_MAXÏÔÊ¾º¯Êý¼ÆËã
        /// SPD_MAX£¨Rpm£©= SPD_MIN_SEL * SPD_MAX / 256
        /// </summary>
        /// <param name="strSpdZoom">¡°¹¤×÷ËÙ¶È·¶Î§ÉèÖÃ¡±µÄ¡°SPD_MIN_SEL¡±µÄÑ¡Ôñ</param>
        /// <param name="bySpdMax">¡°¹¤×÷ËÙ¶È·¶Î§ÉèÖÃ¡±µÄ¡°SPD_MAX¡±µ÷ÕûÖµ</param>
        /// <returns>·µ»Ø¡°¹¤×÷ËÙ¶È·¶Î§ÉèÖÃ¡±µÄ¡°SPD_MAX¡±µÄÏÔÊ¾Öµ£¬ºóÐø¼ÓÉÏ¡°SPD_MAX¡±µÄ¼ÆËã(Á½Î»Ð¡Êý)</returns>
        private double HandleSpd_MaxDisplay(string strSpdZoom, byte bySpdMax)
        {
            double dSpd_min_sel = System.Convert.ToDouble(byQ8);  //D-5 ½øÖÆ×ª»»ÖÐ¼äÊý¾Ý
            double dSpdZoom = System.Convert.ToDouble(strSpdZoom);      //·¢¶¯»ú×î´óËÙ¶È
            double dSpdMax = System.Convert.ToDouble(bySpdMax);
            double dRet = dSpdZoom * dSpdMax / dSpd_min_sel;

            dRet = Math.Round(dRet, 2);
            return dRet;
        }
        /// <summary>
        /// "PWM ¿ª¹Ø¿ØÖÆ²ÎÊý"ÖÐµÄ¡°pwm_x_on¡±Ö¡º¯Êý£ºÊý¾Ý=MCU_FREQ(Hz)*0.5*zhanke duty (255)/255
        /// PWM_X_ON (%) duty (255) x 100/255
        /// </summary>
        /// <param name="byOnValue"></param>
        /// <returns></returns>
        private double HandlePwmXY_OnDisplay(byte byOnValue)
        {
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byOnValue * 0.5 / dValue1;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM ¿ª¹Ø¿ØÖÆ²ÎÊý"ÖÐµÄ¡°X_on¡±Ö¡º¯Êý£º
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
        /// "PWM ¿ª¹Ø¿ØÖÆ²ÎÊý"ÖÐµÄ¡°Y_50¡±Ö¡º¯Êý£º0.25 * 0.5 * fMCU_FREQ / 255 * duty (255).
        /// </summary>
        /// <param name="byPwmY_50"></param>
        /// <returns></returns>
        private double HandlePwmY_50Display(byte byPwmY_50)
        {
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byPwmY_50 * 0.5 / dValue1 + 0.25;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM ¿ª¹Ø¿ØÖÆ²ÎÊý"ÖÐµÄ¡°Y_75¡±Ö¡º¯Êý£º0.5 * 0.5 * MCU_FREQ / 255 * duty (255).
        /// </summary>
        /// <param name="byPwmY_75"></param>
        /// <returns></returns>
        private double HandlePwmY_75Display(byte byPwmY_75)
        {
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byPwmY_75 * 0.5 / dValue1 + 0.5;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "PWM ¿ª¹Ø¿ØÖÆ²ÎÊý"ÖÐµÄ¡°Y_MAX¡±Ö¡º¯Êý£º1 - (PWM_Y_MAX * MCU_FREQ / 255 * duty (100) / 100 - 0.5) * 0.5
        /// PWM_Y_MAX (%)  float PARAM_PWM_Y_MAX = 0.75 + (255 - PWM_Y_MAX) * 0.25 / 255
        /// </summary>
        /// <param name="byPwmY_Max"></param>
        /// <returns></returns>
        private double HandlePwmY_MaxDisplay(byte byPwmY_Max)
        {
            double dValue1 = System.Convert.ToDouble(byQ4);
            double dValue2 = System.Convert.ToDouble(byPwmY_Max);
            double dZhanke = (1 - dValue2 / dValue1) * 0.25 + 0.75;
            dZhanke = Math.Round((dZhanke * 100), 2);

            return dZhanke;
        }
        /// <summary>
        /// "Spdctrl Settings" ¡°Spd_ctrlº¯Êý¡±º¯Êý£ºÊý¾Ý=KI_SEL*Spd_ctrl(128)/128
        ///   ADC_DUTY%=ADC_VALUE/256
        ///   PWM_DUTY_INPUT[15:0]=({8'd0,ADC_VALUE[7:0]}*16'd512-512)
        /// </summary>
        /// <param name="iSpdctrl">RAM:0x420</param>
        /// <returns></returns>
        private double HandleSpdctrlDisplay(int iSpdctrl)
        {
            double dValue1 = System.Convert.ToDouble(byQ8);
            double dZhanke = (iSpdctrl * 100d) / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        private double HandleSpdctrlDisplay(string strSpdZoom, int iSpdctrl)
        {
            double dValue1 = System.Convert.ToDouble(byQ8);
            double dValue2 = System.Convert.ToDouble(strSpdZoom);
            double dValue3 = System.Convert.ToDouble(iSpdctrl);
            double dZhanke = dValue2 * dValue3 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        //ÒÑÑéÖ¤
        private double HandlePwmXPDisplay(byte byPwmXP)
        {
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byPwmXP * 50 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        /// <summary>
        /// STA_LEAD_LAG;  º¯Êý : D-5 = STA_LEAD_LAG * (MCU_FREQ/2048)
        /// </summary>
        /// <param name="byStaLeadLag"></param>
        /// <returns></returns>
        private double HandleStaLeadLagDisplay(byte byStaLeadLag)
        {
            double dValue1 = System.Convert.ToDouble(byQ5);
            double dZhanke = byStaLeadLag * 45 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        private byte HandleAutoLeadStep(byte byAutoLeadStep)
        {
            return (byte)(byAutoLeadStep * 4 + 1);
        }
        private double HandleRiseCfgDisplay(byte byRiseCfg)
        {
            double dValue1 = System.Convert.ToDouble(byQ6);
            double dZhanke = byRiseCfg * 45 / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
        private double HandleLeadLagDisplay(int iLeadLag)
        {
            double dValue1 = System.Convert.ToDouble(byQ7);
            double dZhanke = iLeadLag * 180d / dValue1;
            dZhanke = Math.Round(dZhanke, 2);

            return dZhanke;
        }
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
        /// "PID¡±º¯Êý£ºD-6 = KP * KPI_SEL / 256
        ///              Kp±íÊ¾Í¬±ÈÇóµÄ¹¦ÄÜ 
        /// </summary>
        /// <param name="iKp"></param>
        /// <returns></returns>
        private double HandleKpDisplay(int iKp)
        {
            double dValue1 = System.Convert.ToDouble(byQ8);
            double dZhanke = iKp * 8d / dValue1;
            dZhanke = Math.Round(dZhanke, 5);

            return dZhanke;
        }
        /// <summary>
        /// "PID¡±º¯Êý£ºD-6 = Ki * KI_SEL (0x8F) / 256
        ///              Ki±íÊ¾»ý·ÖÇóµÄ¹¦ÄÜ 
        /// </summary>
        /// <param name="iKi"></param>
        /// <returns></returns>
        private double HandleKiDisplay(int iKi)
        {
            double dValue1 = System.Convert.ToDouble(iKi);
            double dValue2 = System.Convert.ToDouble(byQ8);
            double dZhanke = dValue1 / dValue2;
            dZhanke = Math.Round(dZhanke, 5);

            return dZhanke;
        }
        #endregion


        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            int iRet = 0;
            OpenFileDialog  ofd = new OpenFileDialog();  //ÓÃÓÚÅÐ¶Ï¶Ô»°¿òµÄµ÷ÓÃ½á¹û
            ofd.InitialDirectory = System.Environment.CurrentDirectory + "\\UserConfigFile";
            ofd.Filter = "pfd files(*.Pfd,*.pfd)|*.Pfd;*.pfd|All files (*.*)|*.*";
            ofd.FilterIndex = 1;//ÉèÖÃÄ¬ÈÏµÄfilter
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == true)
            {
                ClearUIContent(); //½øÐÐUIÄÚÈÝµÄÇå³ýÁÐ±í
                iRet = 0;
                iRet = OpenSpecifyConfig(ofd.FileName);

                if (iRet != 0)
                {
                    MessageBox.Show("Failed to load file", "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                mainWindow.Title = WindowTitle + " pfd:" + ofd.FileName;
                UpdateUserConfigToUI(); //Íê³ÉÁËÏà¹ØÅäÖÃ²ÎÊýÅäÖÃµÄÏÔÊ¾

                checkBox_SimulateComm.IsChecked = false;
                if (commonConfigSetting.m_byLogEn == 1)
                {
                    checkBox_SimulateComm.IsChecked = true;
                }
                Spd_Max_Cacul_Logic(); //ËÙ¶È×î´ó»¬¶¯Ìõ Öµ¼ÆËãË¢ÐÂ
                Spd_Min_Cacul_Logic(); //ËÙ¶È×îÐ¡»¬¶¯Ìõ Öµ¼ÆËãË¢ÐÂ
                BeginDrawCurve();
            }
        }
        /// <summary>
        /// ÔÚÐÂÄ¿±êÅäÖÃ¸ø¸³ÖµÇ°£¬¶ÔÔÓÎÐÅäÖÃÄÚÈÝ½øÐÐÇå³ýµÄ
        /// </summary>
        /// <returns></returns>
        private bool ClearUIContent()
        {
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

            byte bySlaveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            string strSlaveId = String.Format("0x{0:X2}", bySlaveId);

            return true;
        }
        private bool UpdateUserConfigToUI()
        {
            m_byIsLoadDefault = 0x01;
            /////Setting 1 Page/////Setting 1 Page/////Setting 1 Page/////Setting 1 Page/////Setting 1 Page/////Setting 1 
            FGRDParamDisplay();
            /////Setting 2 Page/////Setting 2 Page/////Setting 2 Page/////Setting 2 Page/////Setting 2 Page/////Setting 2 
            DriveControlParamDisplay();
            /////Setting 3 Page/////Setting 3 Page/////Setting 3 Page/////Setting 3 Page/////Setting 3 Page/////Setting 3 
            RegParamDisplay();

            ProtectParamDisplay();

            DisplayParamDisplay();

            return true;
        }
    }
}
