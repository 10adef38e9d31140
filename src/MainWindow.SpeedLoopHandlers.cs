/*
 * Handles the speed-loop and drive-control settings of a motor parameter editor, and reads the
 * chip's configuration back over a USB-to-I2C adapter. Slider, combo box and radio handlers copy
 * each control's value into m_sMotorParamCfg, mirror it into paired text boxes and display labels,
 * and redraw the speed curve where the value shapes it. The LostFocus handlers check typed numbers
 * and put back either the stored config value or a XAML resource default when the input is bad.
 * IsPointInCurve and GetPointValueInCurve rebuild the piecewise curve from the label texts, so
 * they see whatever the handlers last wrote there. ReadRegis pulls raw register bytes through
 * DllInterface and unpacks their bit fields into the m_by* fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;// for DllImport using

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        // For SPD curve.
        /// <summary>
        /// Check whether the point is in current curve.
        /// </summary>

        public bool IsPointInCurve(double xMouse, double yMouse, int pointNumber)
        {
            // Tests the mouse position against curve 4, 5 or 6. It returns true when yMouse lies
            // inside a relative tolerance band around the curve value at xMouse. Every bound is
            // parsed again from the on-screen text on each call. A parse failure, a missing token
            // or any other exception reaches the catch and yields false, as does any other
            // pointNumber.
            try
            {
                // The flat part of each curve runs from dXON to dXP at the curve's minimum. The
                // rising part starts at dXP and ends at x = 98.
                double dXON = double.Parse(textBlock_PwmXON.Text);
                double dXP = double.Parse(textBlock_PwmXP.Text);
                double dYShift;
                switch (pointNumber)
                {
                    //Case PointPairList.Point4
                    case 4:
                        double dSpdMin = double.Parse(Spd_Min_TextBox.Text);
                        double dSpdMax = double.Parse(Spd_Max_TextBox.Text);
                        // The tolerance shrinks as the maximum speed grows: it is 5% below 255, 3%
                        // below 32640 (255 × 128), and 0 from 32640 upward.
                        if (dSpdMax < 255)
                            dYShift = 0.05;
                        else if (dSpdMax < 255 * 128)
                            dYShift = 0.03;
                        else
                            dYShift = 0;

                        // A hit needs yMouse*(1-s) < target < yMouse*(1+s). With target 100 and s
                        // = 0.03, this holds for yMouse between about 97.09 (100/1.03) and 103.09
                        // (100/0.97), so the band scales with the size of the target.
                        if (xMouse >= dXON && xMouse <= dXP && (yMouse * (1 - dYShift) < dSpdMin && yMouse * (1 + dYShift) > dSpdMin))
                            return true;
                        else if (xMouse > dXP && xMouse <= 98)
                        {
                            // Between dXP and 98, the target is what InterpolateCurveValue gives
                            // for xMouse on the segment from (dXP, dSpdMin) to (98, dSpdMax).
                            double dResult = InterpolateCurveValue(dXP, dSpdMin, 98, dSpdMax, xMouse);
                            if (yMouse * (1 - dYShift) < dResult && yMouse * (1 + dYShift) > dResult)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;


                    case 5:
                        // Split() with no arguments breaks the label text on whitespace, and only
                        // the first token is parsed, so any suffix after a space is ignored. An
                        // empty label gives one empty token, which makes Parse throw, and the
                        // method then returns false.
                        double dYMin = double.Parse(textBlock_PwmYON.Text.Split()[0]);
                        double dYMax = double.Parse(textBlock_PwmYMax.Text.Split()[0]);
                        // Curve 5 uses a fixed 3% band whatever its maximum is.
                        dYShift = 0.03;
                        if (xMouse >= dXON && xMouse <= dXP && (yMouse * (1 - dYShift) < dYMin && yMouse * (1 + dYShift) > dYMin))
                            return true;
                        else if (xMouse > dXP && xMouse <= 98)
                        {
                            double dResult = InterpolateCurveValue(dXP, dYMin, 98, dYMax, xMouse);
                            if (yMouse * (1 - dYShift) < dResult && yMouse * (1 + dYShift) > dResult)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;

                    case 6:
                        // Curve 6 has three rising segments that meet at the fixed x positions 50
                        // and 75, where it takes the values dY50 and dY75.
                        dYMin = double.Parse(textBlock_PwmYON.Text.Split()[0]);
                        dYMax = double.Parse(textBlock_PwmYMax.Text.Split()[0]);
                        double dY50 = double.Parse(textBlock_PwmY50.Text.Split()[0]);
                        double dY75 = double.Parse(textBlock_PwmY75.Text.Split()[0]);
                        dYShift = 0.03;
                        if (xMouse >= dXON && xMouse <= dXP && (yMouse * (1 - dYShift) < dYMin && yMouse * (1 + dYShift) > dYMin))
                            return true;
                        else if (xMouse > dXP && xMouse <= 50)
                        {
                            // For xMouse between dXP and 50, the target comes from the segment
                            // (dXP, dYMin) to (50, dY50).
                            double dResult = InterpolateCurveValue(dXP, dYMin, 50, dY50, xMouse);
                            if (yMouse * (1 - dYShift) < dResult && yMouse * (1 + dYShift) > dResult)
                                return true;
                            else
                                return false;
                        }
                        else if (xMouse > 50 && xMouse <= 75)
                        {
                            // Example: with dXP = 20 and xMouse = 60, the flat test and the first
                            // segment test fail, so the target comes from the segment (50, dY50)
                            // to (75, dY75).
                            double dResult = InterpolateCurveValue(50, dY50, 75, dY75, xMouse);
                            if (yMouse * (1 - dYShift) < dResult && yMouse * (1 + dYShift) > dResult)
                                return true;
                            else
                                return false;
                        }
                        else if (xMouse > 75 && xMouse <= 98)
                        {
                            // The last segment rises from dY75 at x = 75 to dYMax at x = 98.
                            double dResult = InterpolateCurveValue(75, dY75, 98, dYMax, xMouse);
                            if (yMouse * (1 - dYShift) < dResult && yMouse * (1 + dYShift) > dResult)
                                return true;
                            else
                                return false;
                        }
                        else
                            return false;
                    // Only point numbers 4, 5 and 6 have curves, so any other number never hits.
                    default:
                        return false;
                }


            }
            catch (Exception)
            {
                // Parse errors from any label or text box end here as "no hit" instead of reaching
                // the caller.
                return false;
            }


        }
        /// <summary>
        /// Get the value of specified point.
        /// </summary>
        public double GetPointValueInCurve(double xMouse, double yMouse, int pointNumber, bool isSelected)
        {
            // Returns the curve value at xMouse for curve pointNumber, using the same segments as
            // IsPointInCurve. It also defines the curve outside the drawn range: 0 left of dXON,
            // and the curve's maximum right of 98.
            try
            {
                double dXON = double.Parse(textBlock_PwmXON.Text);
                double dXP = double.Parse(textBlock_PwmXP.Text);
                double dYMin, dYMax;
                switch (pointNumber)
                {
                    //Case PointPairList.Point4
                    case 4:
                        double dSpdMin = double.Parse(Spd_Min_TextBox.Text);
                        double dSpdMax = double.Parse(Spd_Max_TextBox.Text);
                        // Example for curve 4 with dXON = 10 and dXP = 30: xMouse 20 returns
                        // dSpdMin, 5 returns 0, 99 returns dSpdMax, and 60 returns the
                        // interpolation between (30, dSpdMin) and (98, dSpdMax). A NaN xMouse
                        // fails every comparison and reaches the final 0.
                        if (xMouse >= dXON && xMouse <= dXP)
                            return dSpdMin;
                        else if (xMouse > dXP && xMouse <= 98)
                        {
                            return InterpolateCurveValue(dXP, dSpdMin, 98, dSpdMax, xMouse);
                        }
                        else if (xMouse < dXON)
                            return 0;
                        else if (xMouse > 98)
                            return dSpdMax;
                        else
                            return 0;

                    case 5:
                        // Uses the same first-token parsing as IsPointInCurve.
                        dYMin = double.Parse(textBlock_PwmYON.Text.Split()[0]);
                        dYMax = double.Parse(textBlock_PwmYMax.Text.Split()[0]);
                        if (xMouse >= dXON && xMouse <= dXP)
                            return dYMin;
                        else if (xMouse > dXP && xMouse <= 98)
                        {
                            return InterpolateCurveValue(dXP, dYMin, 98, dYMax, xMouse);
                        }
                        else if (xMouse < dXON)
                            return 0;
                        else if (xMouse > 98)
                            return dYMax;
                        else
                            return 0;

                    case 6:
                        dYMin = double.Parse(textBlock_PwmYON.Text.Split()[0]);
                        dYMax = double.Parse(textBlock_PwmYMax.Text.Split()[0]);
                        double dY50 = double.Parse(textBlock_PwmY50.Text.Split()[0]);
                        double dY75 = double.Parse(textBlock_PwmY75.Text.Split()[0]);
                        // The flat range is tested first, so where [dXON, dXP] overlaps a later
                        // segment, the minimum wins.
                        if (xMouse >= dXON && xMouse <= dXP)
                            return dYMin;
                        else if (xMouse > dXP && xMouse <= 50)
                        {
                            return InterpolateCurveValue(dXP, dYMin, 50, dY50, xMouse);
                        }
                        else if (xMouse > 50 && xMouse <= 75)
                        {
                            return InterpolateCurveValue(50, dY50, 75, dY75, xMouse);
                        }
                        else if (xMouse > 75 && xMouse <= 98)
                        {
                            return InterpolateCurveValue(75, dY75, 98, dYMax, xMouse);
                        }
                        else if (xMouse > 98)
                            return dYMax;
                        else if (xMouse < dXON)
                            return 0;
                        else
                            return 0;


                    // Unknown curve numbers and parse failures both give 0. A 0 result therefore
                    // does not by itself tell these cases apart from an x left of dXON.
                    default:
                        return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// slider_PwmXP_ValueChanged
        /// </summary>
        private void slider_PwmXP_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates the slider's double value, so 12.9 becomes 12.
            Slider slider = sender as Slider;
            byte byValue = (byte)slider.Value;
            // The config byte is updated first, so later code that reads m_sMotorParamCfg sees the
            // new XP.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P = byValue;
            this.textBox_PwmXP.Text = Convert.ToString(byValue);
            OutputDebugString("textBox_PwmXP.Text666:" + this.textBox_PwmXP.Text);
            // textBlock_PwmXP gets the converted display value, not the raw byte. IsPointInCurve
            // and GetPointValueInCurve parse this text as dXP, so the curve's break point moves
            // with it.
            this.textBlock_PwmXP.Text = Convert.ToString(HandlePwmXPDisplay(byValue));
            OutputDebugString("textBlock_PwmXP.Text666:" + this.textBlock_PwmXP.Text);
            // CompareX_XP and the redraw run only after both the text box and the label hold the
            // new value.
            CompareX_XP();
            BeginDrawCurve();

        }
        /// <summary>
        /// comboBox_SpdZoom_SelectionChanged
        /// </summary>
        private void comboBox_SpdZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null when nothing is selected, and then the handler skips every
            // update.
            if (comboBox_SpdZoom.SelectedValue != null)
            {
                // The zoom setting is stored as the list index, not as the displayed value.
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom = (byte)comboBox_SpdZoom.SelectedIndex;
                String strValue = Convert.ToString(comboBox_SpdZoom.SelectedValue);
                // The last four characters of the selected value's text are dropped, and the rest
                // is passed to the display helpers as the scale string. A text shorter than four
                // characters makes Substring throw.
                strValue = strValue.Substring(0, strValue.Length - 4);
                // The current slider positions are reused, so the RPM labels and the speed-control
                // text are recomputed under the new zoom without moving any slider.
                byte by_slider_SpdMin_Min = (byte)this.slider_SpdMin.Value;
                byte by_slider_SpdMin_Max = (byte)this.slider_SpdMax.Value;
                // The (int) cast truncates the helper's result before " RPM" is appended.
                this.textBlock_SpdMin.Text = Convert.ToString((int)HandleSpd_MinDisplay(strValue, by_slider_SpdMin_Min)) + " RPM";
                this.textBlock_SpdMax.Text = Convert.ToString((int)HandleSpd_MaxDisplay(strValue, by_slider_SpdMin_Max)) + " RPM";
                int iValue = (int)this.slider_Spdctrl.Value;
                this.text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(strValue, iValue));

            }

        }
        /// <summary>
        /// radioBtn_Spd100Dis_Checked
        /// </summary>
        private void radioBtn_Spd100Dis_Checked(object sender, RoutedEventArgs e)
        {
            // This handler stores 0 and the enable handler stores 1, and each then redraws, which
            // keeps the curve in step with the radio pair.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En = 0;
            BeginDrawCurve();

        }
        /// <summary>
        /// radioBtn_Spd100En_Checked
        /// </summary>
        private void radioBtn_Spd100En_Checked(object sender, RoutedEventArgs e)
        {

            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En = 1;
            BeginDrawCurve();

        }
        /// <summary>
        /// slider_SpdMin_ValueChanged
        /// </summary>
        private void slider_SpdMin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            Slider slider = sender as Slider;
            // Follows the same pattern as the XP slider: truncate to a byte, store it in the
            // config, then mirror it into the text box.
            byte bySpdMin = (byte)slider.Value;
            this.m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min = bySpdMin;
            this.textBox_SpdMin.Text = Convert.ToString(bySpdMin);
            // Reads the zoom text the same way as comboBox_SpdZoom_SelectionChanged, so the
            // minimum and maximum labels use the same scale.
            String strValue = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            strValue = strValue.Substring(0, strValue.Length - 4);
            this.textBlock_SpdMin.Text = Convert.ToString((int)HandleSpd_MinDisplay(strValue, bySpdMin)) + " RPM";
            BeginDrawCurve();

        }
        /// <summary>
        /// textBox_SpdMin_LostFocus
        /// </summary>
        private void textBox_SpdMin_LostFocus(object sender, RoutedEventArgs e)
        {
            // retValue is a local flag: 0 keeps the typed text, and 1 triggers the revert below.
            int retValue = 0;
            String str_Value = this.textBox_SpdMin.Text;
            try
            {
                // Non-numeric text, negative numbers and values above 65535 make Parse throw. The
                // catch shows the same message as the range check, so "-5", "abc" and "200" all
                // end as invalid.
                UInt16 u16_Value = UInt16.Parse(str_Value);
                // 127 is the largest value of the 7-bit minimum-speed field that ReadRegis
                // assembles from 2 bits of byte 7 and 5 bits of byte 8.
                if (u16_Value > 127)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    retValue = 1;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                retValue = 1;
            }
            if (retValue != 0)
            {
                // When m_byIsLoadDefault is 1, the value last stored in the config is put back.
                // Otherwise the string from the Cfg_SpdMinDef resource is used, and FindResource
                // throws if that key is missing.
                if (m_byIsLoadDefault == 1)
                {
                    this.textBox_SpdMin.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min.ToString();
                }
                else
                {
                    this.textBox_SpdMin.Text = (string)this.FindResource("Cfg_SpdMinDef");
                }
            }

        }
        /// <summary>
        /// slider_SpdMax_ValueChanged
        /// </summary>
        private void slider_SpdMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            Slider slider = sender as Slider;
            byte bySpdMax = (byte)slider.Value;
            this.m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max = bySpdMax;
            this.textBox_SpdMax.Text = Convert.ToString(bySpdMax);
            String strValue = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            strValue = strValue.Substring(0, strValue.Length - 4);
            this.textBlock_SpdMax.Text = Convert.ToString((int)HandleSpd_MaxDisplay(strValue, bySpdMax)) + " RPM";
            BeginDrawCurve();

        }
        /// <summary>
        /// textBox_SpdMax_LostFocus
        /// </summary>
        private void textBox_SpdMax_LostFocus(object sender, RoutedEventArgs e)
        {
            int retValue = 0;
            String str_Value = this.textBox_SpdMax.Text;
            try
            {
                UInt16 u16_Value = UInt16.Parse(str_Value);

                // 255 matches the 8-bit maximum-speed field that ReadRegis builds from 3 bits of
                // byte 8 and 5 bits of byte 9.
                if (u16_Value > 255)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    retValue = 1;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                retValue = 1;
            }
            if (retValue != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    this.textBox_SpdMax.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max.ToString();
                }
                else
                {
                    // Uses the same revert scheme as the minimum, with the Cfg_SpdMaxDef resource
                    // as the fallback.
                    this.textBox_SpdMax.Text = (string)this.FindResource("Cfg_SpdMaxDef");
                }
            }

        }
        // For Parameter Set 1
        /// <summary>
        /// comboBox_risecfg_SelectionChanged
        /// </summary>
        private void comboBox_risecfg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and the unchecked byte cast stores
            // that as 255.
            m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg = (byte)this.comboBox_risecfg.SelectedIndex;

        }
        /// <summary>
        /// comboBox_fallcfg_SelectionChanged
        /// </summary>
        private void comboBox_fallcfg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg = (byte)this.comboBox_fallcfg.SelectedIndex;

        }
        /// <summary>
        /// slider_StaLeadLag_ValueChanged
        /// </summary>
        private void slider_StaLeadLag_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            byte byValue = (byte)slider.Value;
            m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag = byValue;
            this.textBox_StaLeadLag.Text = Convert.ToString(byValue);
            // The degree label comes from HandleStaLeadLagDisplay, not from the raw step.
            this.textBlock_StaLeadLag.Text = Convert.ToString(HandleStaLeadLagDisplay(byValue)) + "°";

        }
        /// <summary>
        /// textBox_StaLeadLag_LostFocus
        /// </summary>
        private void textBox_StaLeadLag_LostFocus(object sender, RoutedEventArgs e)
        {
            int retValue = 0;
            String str_Value = this.textBox_StaLeadLag.Text;
            try
            {
                // byte.Parse already rejects anything outside 0–255, so the explicit check only
                // narrows the range to 0–16.
                byte b_Value = byte.Parse(str_Value);

                if (b_Value > 16)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 16.");
                    retValue = 1;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 16.");
                retValue = 1;
            }
            if (retValue != 0)
            {
                // The revert follows the same scheme, taking the drive-control config value or the
                // Cfg_StaLeadLagDef resource.
                if (m_byIsLoadDefault == 1)
                {
                    this.textBox_StaLeadLag.Text = m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag.ToString();
                }
                else
                {
                    this.textBox_StaLeadLag.Text = (string)this.FindResource("Cfg_StaLeadLagDef");
                }
            }

        }
        /// <summary>
        /// radioBtn_atmdDis_Checked
        /// </summary>
        private void radioBtn_atmdDis_Checked(object sender, RoutedEventArgs e)
        {
            // byAtmd holds only 0 or 1. Turning it off disables the rise/fall controls through
            // RiseFallItemsEnable, and the enable handler reverses this.
            m_sMotorParamCfg.m_sDriveControlCfg.byAtmd = 0;
            RiseFallItemsEnable(false);

        }
        /// <summary>
        /// radioBtn_atmdEn_Checked
        /// </summary>
        private void radioBtn_atmdEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAtmd = 1;
            RiseFallItemsEnable(true);

        }
        /// <summary>
        /// slider_Kp_ValueChanged
        /// </summary>
        private void slider_Kp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            int iValue = (int)slider.Value;
            // Kp is kept as an int, so 256, which the LostFocus check accepts, fits without
            // leaving the field's range.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp = iValue;
            this.textBox_Kp.Text = Convert.ToString(iValue);
            this.textBlock_Kp.Text = Convert.ToString(HandleKpDisplay(iValue));

        }
        /// <summary>
        /// textBox_Kp_LostFocus
        /// </summary>
        private void textBox_Kp_LostFocus(object sender, RoutedEventArgs e)
        {
            int retValue = 0;
            String str_Value = this.textBox_Kp.Text;
            try
            {
                UInt16 u16_Value = UInt16.Parse(str_Value);

                // Values from 0 to 256 inclusive are accepted.
                if (u16_Value > 256)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 256.");
                    retValue = 1;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 256.");
                retValue = 1;
            }
            if (retValue != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    this.textBox_Kp.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp.ToString();
                }
                else
                {
                    this.textBox_Kp.Text = (string)this.FindResource("Cfg_KpDef");
                }
            }

        }
        /// <summary>
        /// slider_Ki_ValueChanged
        /// </summary>
        private void slider_Ki_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            int iValue = (int)slider.Value;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi = iValue;
            this.textBox_Ki.Text = Convert.ToString(iValue);
            this.textBlock_Ki.Text = Convert.ToString(HandleKiDisplay(iValue));

        }
        /// <summary>
        /// textBox_Ki_LostFocus
        /// </summary>
        private void textBox_Ki_LostFocus(object sender, RoutedEventArgs e)
        {
            int retValue = 0;
            String str_Value = this.textBox_Ki.Text;
            try
            {
                UInt16 u16_Value = UInt16.Parse(str_Value);

                if (u16_Value > 256)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 256.");
                    retValue = 1;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 256.");
                retValue = 1;
            }
            if (retValue != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    this.textBox_Ki.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi.ToString();
                }
                else
                {
                    this.textBox_Ki.Text = (string)this.FindResource("Cfg_KiDef");
                }
            }

        }
        /// <summary>
        /// ReadRegis
        /// </summary>
        private int ReadRegis()
        {
            // Returns 0 on success and 2 when the adapter's bus or access type cannot be set. It
            // returns 1 after a failed read or status call, or when the status is still 1 after
            // the rescan.
            int retValue = 0;
            byte byAddr = 0;
            // The fault counter is reset and ClearStatusReg is called before any register is read.
            this.m_byFaultCnt = 0;
            // Every read below reuses this 64-byte buffer, so each unpack step must run right
            // after its own read, before the next call overwrites the bytes.
            DllInterface.S_ByteArrayDef s_ByteArry = new DllInterface.S_ByteArrayDef(); s_ByteArry.byStatusBuf = new byte[64];
            DllInterface.S_PreReg S_PreRegDefPage = new DllInterface.S_PreReg(); 
            S_PreRegDefPage.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            S_PreRegDefPage.adwRegVal = new uint[DllInterface.MAX_REG_NUM];
            ClearStatusReg();

            // The first serial number in arrDeviceSN is used. If the list is empty, a fixed
            // default device name is passed instead.
            int iDeviceCount = arrDeviceSN.Count;

            String sDeviceName;
            if (0 != iDeviceCount)
            {
                sDeviceName = arrDeviceSN.First();
            }
            else
            {
                sDeviceName = "Selmerel Device1";
            }
            // _sTotalStepCnt is set to 1 just before the test, so the block below runs on every
            // call.
            DllInterface._sTotalStepCnt = 1;
            if (0 < DllInterface._sTotalStepCnt)
            {
                // The first two reads use the external-I2C bus with 8-bit register access, chosen
                // through these DllInterface enum values.
                byte byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;
                byte byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
                bool bRet = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                // If the adapter rejects the mode, nothing is read and 2 is returned.
                if (!bRet)
                {
                    retValue = 2;
                    return retValue;
                }
                UInt32 dwRegAdd = (UInt32)DllInterface.E_ID.E_ID_SPEEDCODE_HI;
                // Reads three bytes starting at E_ID_SPEEDCODE_HI. Byte 0 becomes m_iSpdCtrl, and
                // bit 1 of byte 2 becomes m_byPwmFPGA. A failed read leaves these fields unchanged
                // and does not stop the method, because the next read overwrites retValue.
                retValue = DllInterface.DLL_GPLB32DownloaderGetNandID(sDeviceName, dwRegAdd, ref s_ByteArry, 3);

                if (retValue == 0)
                {
                    m_iSpdCtrl = (byte)(s_ByteArry.byStatusBuf[0] & 0xff);
                    m_byPwmFPGA = (byte)((s_ByteArry.byStatusBuf[2] & 0x02) >> 1);
                }

                dwRegAdd = 0x0086;
                // Reads one byte at 0x0086 and splits it into single-bit flags: bit 1 to
                // m_bySlpDis, bit 2 to m_byOvpDis, bit 3 to m_byTSDDis, bit 4 to m_byOcpDis and
                // bit 5 to m_byUVLOThr.
                retValue = DllInterface.DLL_GPLB32DownloaderGetNandID(sDeviceName, dwRegAdd, ref s_ByteArry, 1);

                if (retValue == 0)
                {
                    m_bySlpDis = (byte)((s_ByteArry.byStatusBuf[0] & 0x02) >> 1);
                    m_byOcpDis = (byte)((s_ByteArry.byStatusBuf[0] & 0x10) >> 4);
                    m_byTSDDis = (byte)((s_ByteArry.byStatusBuf[0] & 0x08) >> 3);
                    m_byOvpDis = (byte)((s_ByteArry.byStatusBuf[0] & 0x04) >> 2);
                    m_byUVLOThr = (byte)((s_ByteArry.byStatusBuf[0] & 0x20) >> 5);

                }

                // The access mode is switched to these raw values before the block read. As with
                // the first switch, a failure returns 2.
                byOptType = 0x04;
                byAccType = 0x13;
                bRet = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                if (!bRet)
                {
                    retValue = 2;
                    return retValue;
                }
                dwRegAdd = 0x0087;
                // Each pass reads 11 bytes from 0x0087 and unpacks them. A further pass happens
                // only while the communication status reads 1, as handled at the end of the loop.
                for (int times = 0; times < 3; times++)
                {
                    retValue = DllInterface.DLL_GPLB32DownloaderGetNandID(sDeviceName, dwRegAdd, ref s_ByteArry, 11);

                    // A failed block read restores the read thread, shows the error and returns 1.
                    // The message closes itself after AUTO_EXIT_MSG_BOX_TIME when
                    // m_isExitMsgBoxAuto is set; otherwise it is a modal box.
                    if (retValue != 0)
                    {
                        RestoreReadThread();
                        if (m_isExitMsgBoxAuto)
                            MessageBoxTimeoutA((IntPtr)0, "usb communication fail.", "", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                        else
                            System.Windows.MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                        retValue = 1;
                        break;
                    }

                    // Each field is masked out and shifted down to bit 0. For example, m_byFaultRB
                    // takes bits 5–6 of byte 1 (mask 0x60), giving 0–3.
                    m_byBemfHysAdj = (byte)(s_ByteArry.byStatusBuf[0] & 0x3);
                    m_byLCPDis = (byte)((s_ByteArry.byStatusBuf[0] & 0x4) >> 2);
                    m_byLCPSel = (byte)((s_ByteArry.byStatusBuf[0] & 0x8) >> 3);
                    m_byHallInv = (byte)((s_ByteArry.byStatusBuf[0] & 0x10) >> 4);
                    m_bySpeedMod = (byte)((s_ByteArry.byStatusBuf[0] & 0x20) >> 5);
                    m_bySpdLoop = (byte)((s_ByteArry.byStatusBuf[0] & 0x40) >> 6);
                    m_byQuickSta = (byte)((s_ByteArry.byStatusBuf[0] & 0x80) >> 7);
                    m_byPwmOFF = (byte)(s_ByteArry.byStatusBuf[1] & 0x1);
                    m_byCurveSel = (byte)((s_ByteArry.byStatusBuf[1] & 0x2) >> 1);
                    m_byFGRDSel = (byte)((s_ByteArry.byStatusBuf[1] & 0x1c) >> 2);
                    m_byFaultRB = (byte)((s_ByteArry.byStatusBuf[1] & 0x60) >> 5);
                    // Fields that cross a byte boundary are built from two parts. m_byDutyStep
                    // takes bit 7 of byte 1 as its bit 0 and bit 0 of byte 2 as its bit 1, so
                    // bytes 0x80 and 0x01 give 1 | 2 = 3.
                    m_byDutyStep = (byte)((s_ByteArry.byStatusBuf[1] & 0x80) >> 7);
                    m_byDutyStep |= (byte)((s_ByteArry.byStatusBuf[2] & 0x01) << 1);
                    m_bySTADutySel = (byte)((s_ByteArry.byStatusBuf[2] & 0x2) >> 1);
                    m_byStallDis = (byte)((s_ByteArry.byStatusBuf[2] & 0x4) >> 2);
                    m_byAutoLeadEn = (byte)((s_ByteArry.byStatusBuf[2] & 0x8) >> 3);
                    m_byModeSel = (byte)((s_ByteArry.byStatusBuf[2] & 0x30) >> 4);
                    m_byIsdSel = (byte)((s_ByteArry.byStatusBuf[2] & 0x40) >> 6);
                    // m_byStaLeadLag is 5 bits: bit 7 of byte 2, plus the low nibble of byte 3
                    // shifted up one. Byte 2 = 0x80 and byte 3 = 0x05 give 1 | 10 = 11.
                    m_byStaLeadLag = (byte)((s_ByteArry.byStatusBuf[2] & 0x80) >> 7);
                    m_byStaLeadLag |= (byte)((s_ByteArry.byStatusBuf[3] & 0x0f) << 1);
                    m_byRiseCfg = (byte)((s_ByteArry.byStatusBuf[3] & 0x70) >> 4);
                    // m_byFallCfg is 3 bits: bit 7 of byte 3, plus bits 0–1 of byte 4 shifted up
                    // one.
                    m_byFallCfg = (byte)((s_ByteArry.byStatusBuf[3] & 0x80) >> 7);
                    // Byte 4 is saved because its upper bits mean different fields depending on
                    // m_byAutoLeadEn, which was read from byte 2 above.
                    byte byBf_Temp = (byte)(s_ByteArry.byStatusBuf[4] & 0xff);
                    m_byFallCfg |= (byte)((s_ByteArry.byStatusBuf[4] & 0x03) << 1);
                    // With auto lead off, bits 2–7 of byte 4 and all of byte 5 hold the four lead
                    // selections and bit 0 of m_byPwmXOn. With it on, bits 2–7 of byte 4 and bits
                    // 0–3 of byte 5 hold the auto-lead fields instead.
                    if (m_byAutoLeadEn == 0)
                    {
                        m_byLeadSel0 = (byte)((s_ByteArry.byStatusBuf[4] & 0x3c) >> 2);
                        m_byLeadSel1 = (byte)((s_ByteArry.byStatusBuf[4] & 0xc0) >> 6);
                        m_byLeadSel1 |= (byte)((s_ByteArry.byStatusBuf[5] & 0x01) << 2);
                        m_byLeadSel2 = (byte)((s_ByteArry.byStatusBuf[5] & 0x0e) >> 1);
                        m_byLeadSel3 = (byte)((s_ByteArry.byStatusBuf[5] & 0x70) >> 4);
                        m_byPwmXOn = (byte)((s_ByteArry.byStatusBuf[5] & 0x80) >> 7);
                    }
                    else
                    {
                        m_byAutoLeadAcc = (byte)((byBf_Temp & 0x80) >> 7);
                        m_byAutoLeadStep = (byte)((byBf_Temp & 0x7c) >> 2);
                        m_byAutoLeadSrc = (byte)((s_ByteArry.byStatusBuf[5] & 0x2) >> 1);
                        m_byAutoLeadRange = (byte)((s_ByteArry.byStatusBuf[5] & 0xC) >> 2);
                        m_byAutoLeadWin = (byte)(s_ByteArry.byStatusBuf[5] & 0x01);
                    }
                    byBf_Temp = (byte)(s_ByteArry.byStatusBuf[6] & 0xff);
                    // Bits 0–4 of byte 6 become bits 1–5 of m_byPwmXOn, ORed onto whatever bit 0
                    // holds.
                    m_byPwmXOn |= (byte)((byBf_Temp & 0x1f) << 1);
                    // Bits 5–7 of byte 6 are the low three bits of m_byXP.
                    m_byXP = (byte)((byBf_Temp & 0xe0) >> 5);
                    // m_bySpdLoop, bit 6 of byte 0, selects the layout of bytes 7–10: the
                    // PWM-curve fields when it is 0, and the speed-loop fields otherwise.
                    if (m_bySpdLoop == 0)
                    {
                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[7] & 0xff);
                        // m_byXP gets bits 3–4 from byte 7, which makes it 5 bits wide (0–31).
                        m_byXP |= (byte)((byBf_Temp & 0x03) << 3);
                        m_byPwmYOn = (byte)((byBf_Temp & 0x7c) >> 2);
                        m_byPwmY50 = (byte)((byBf_Temp & 0x80) >> 7);

                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[8] & 0xff);
                        // m_byPwmY50 and m_byPwmY75 are 5 bits each. They are joined the same way,
                        // across bytes 7–8 and bytes 8–9.
                        m_byPwmY50 |= (byte)((byBf_Temp & 0x0f) << 1);
                        m_byPwmY75 = (byte)((byBf_Temp & 0xf0) >> 4);

                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[9] & 0xff);
                        m_byPwmY75 |= (byte)((byBf_Temp & 0x01) << 4);
                        // m_byPwmYMax is 4 bits, taken from bits 1–4 of byte 9.
                        m_byPwmYMax = (byte)((byBf_Temp & 0x1e) >> 1);
                        m_bySlaveId = (byte)((byBf_Temp & 0x60) >> 5);
                        m_bySpeedPu = (byte)((byBf_Temp & 0x80) >> 7);

                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[10] & 0xff);
                        m_bySpeedPl = (byte)(byBf_Temp & 0x01);
                        m_byDrvMode = (byte)((byBf_Temp & 0x02) >> 1);
                        m_byKpiSel = (byte)((byBf_Temp & 0x0C) >> 2);
                    }
                    else
                    {
                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[7] & 0xff);
                        // In speed-loop mode, only bytes 7–9 are unpacked, and byte 10 is not
                        // read.
                        m_bySpdZoom = (byte)((byBf_Temp & 0x1c) >> 2);
                        m_bySpd100 = (byte)((byBf_Temp & 0x20) >> 5);
                        m_bySpdMin = (byte)((byBf_Temp & 0xc0) >> 6);
                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[8] & 0xff);
                        // m_bySpdMin is 7 bits: bits 6–7 of byte 7, plus bits 0–4 of byte 8
                        // shifted up two. Its largest value, 127, is the limit that
                        // textBox_SpdMin_LostFocus enforces.
                        m_bySpdMin |= (byte)((byBf_Temp & 0x1f) << 2);
                        m_bySpdMax = (byte)((byBf_Temp & 0xe0) >> 5);
                        byBf_Temp = (byte)(s_ByteArry.byStatusBuf[9] & 0xff);
                        // m_bySpdMax is 8 bits: bits 5–7 of byte 8, plus bits 0–4 of byte 9
                        // shifted up three. Bytes 0xFF and 0x1F give 7 | 248 = 255.
                        m_bySpdMax |= (byte)((byBf_Temp & 0x1f) << 3);

                    }

                    // The status is reset before each check, so the tests below reflect only what
                    // GetCommStatusCmd and ScanI2CAddrDevID leave in it, not a value from an
                    // earlier pass.
                    m_byCommunicationStatus = 0;
                    S_PreRegDefPage.byRegisterNum = 2;
                    S_PreRegDefPage.adwRegVal[0] = 0;
                    S_PreRegDefPage.adwRegVal[1] = 1;

                    // A failed status command ends the read with 1, after the same restore and
                    // message steps as a failed block read.
                    retValue = GetCommStatusCmd();
                    if (retValue != 0)
                    {
                        RestoreReadThread();
                        OutputDebugString("While--ret!=0--2\r\n");
                        if (m_isExitMsgBoxAuto)
                            MessageBoxTimeoutA((IntPtr)0, "usb communication fail.", "", 0, 0 , AUTO_EXIT_MSG_BOX_TIME);
                        else
                            System.Windows.MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                        retValue = 1;
                        break;
                    }
                    // A status of 1 keeps the loop going. On the first pass the loop simply reads
                    // again; on the second it first rescans the I2C address and device ID.
                    if (m_byCommunicationStatus == 1)
                    {
                        if(times == 1)
                        {
                            // If the rescan call fails, or the status is still 1 after it, the
                            // method stops with 1. Otherwise the third pass reads the registers
                            // again.
                            retValue = ScanI2CAddrDevID();
                            if (retValue != 0)
                            {
                                if (m_isExitMsgBoxAuto)
                                    MessageBoxTimeoutA((IntPtr)0, "usb communication fail.", "", 0, 0 , AUTO_EXIT_MSG_BOX_TIME);
                                else
                                    System.Windows.MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                                retValue = 1;
                                break;
                            }
                            if (m_byCommunicationStatus == 1)
                            {
                                retValue = 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Any status other than 1 ends the loop, and retValue is 0 at this point.
                        break;
                    }
                }
            }

            // After three full passes, the value is that of the last successful GetCommStatusCmd,
            // which is 0.
            return retValue;




        }
    }
}
