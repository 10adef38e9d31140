/*
 * Draws the duty-to-output curve for the motor parameter page, keeps related speed and PWM inputs
 * in order, turns typed RPM limits into a zoom choice and register integers, and runs a CRC verify
 * of the device. BeginDrawCurve reads bySpdLoop_En and byCurveSel from m_sMotorParamCfg to choose
 * the panels and one of three drawing methods; each method refills m_GraphChart and places it in
 * runningContentControl. The Enter handlers for the speed limits run their calculation first, then
 * redraw, then call CloseRPMCaculation. Many handlers write control choices straight into
 * m_sMotorParamCfg, and the text-change checks share isShowMessage and inLaunching.
 */
using System;




using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;

using System.Windows.Media;

using System.Windows.Media.Animation;




using System.Threading;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //FOR demo us
        public int currentShowModel = 0;
        /// <summary>
        /// Only DEMO_MODEL is defined, and currentShowModel is compared with its int value 1. The
        /// starting value 0 therefore leaves the demo view switching in BeginDrawCurve off until
        /// ChangeView sets it.
        /// </summary>
        public enum enumShowModel
        {
            DEMO_MODEL = 1
        }

        /// <summary>
        /// Shows the curve for the current settings. In demo mode it first swaps outputControl for
        /// runningContentControl and starts the AutoChangeView thread, but only while
        /// autoChangeViewThread is null, so repeated calls start it once. The panels and the
        /// drawing method then follow the config bytes. A bySpdLoop_En of 1 gives the closed-loop
        /// panels and DrawCloseCurve. Otherwise byCurveSel 1 draws DrawPWM98Curve and any other
        /// value draws DrawMultDotCurve. A float.Parse failure inside a drawing method is not
        /// caught here and propagates to the caller.
        /// </summary>
        private void BeginDrawCurve()
        {
            if (currentShowModel == (int)enumShowModel.DEMO_MODEL)
            {
                outputControl.Visibility = Visibility.Hidden;
                runningContentControl.Visibility = Visibility.Visible;
                // A false isShowRunningPoint records that runningContentControl, not
                // outputControl, is on screen. ChangeView reads this flag to decide which way to
                // toggle.
                isShowRunningPoint = false;
                // 3s 后自动切回转速曲线
                if (autoChangeViewThread == null)
                {
                    unOptionTime = System.DateTime.Now;
                    autoChangeViewThread = new Thread(AutoChangeView);
                    autoChangeViewThread.Start();
                }
            }

            // unOptionTime is refreshed on every call, not only in demo mode, so each redraw moves
            // this timestamp forward.
            unOptionTime = System.DateTime.Now;
            int enableVal = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En;
            int byCurvesel = m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel;
            
             // Both config bytes are read once above. With enableVal 1, byCurvesel is ignored for
             // the panels. With any other enableVal, byCurvesel 0 shows the open-speed panel and
             // any non-zero value collapses both speed panels.
             if (enableVal == 1)
            {
                speedCloseDisplayPanel.Visibility = Visibility.Hidden;
                speedCtrlCloseDisplayPanel.Visibility = Visibility.Visible;
                speedOpenDisplayPanel.Visibility = Visibility.Collapsed;
                pwmDisPlayPanel.Visibility = Visibility.Hidden;
                closeSelectionDisplayPanel.Visibility = Visibility.Visible;
            }
            else
            {
                pwmDisPlayPanel.Visibility = Visibility.Visible;
                closeSelectionDisplayPanel.Visibility = Visibility.Hidden;
                speedCtrlCloseDisplayPanel.Visibility = Visibility.Hidden;
                if (byCurvesel == 0)
                {
                    speedOpenDisplayPanel.Visibility = Visibility.Visible;
                    speedCloseDisplayPanel.Visibility = Visibility.Hidden;
                }
                else
                {
                    speedOpenDisplayPanel.Visibility = Visibility.Collapsed;
                    speedCloseDisplayPanel.Visibility = Visibility.Collapsed;
                }
            }

             // The curve choice repeats the enableVal test. The closed loop wins, and byCurvesel
             // is only consulted when enableVal is not 1.
             if (enableVal == 1)
            {
                 DrawCloseCurve();
            }
            else
             {
                 if (byCurvesel == 1)
                 {
                     DrawPWM98Curve();

                 }
                 else
                 {
                     DrawMultDotCurve();
                 }
             }
           
            }


        private void PrepareOutputPointCurve()
        {
        }
        /// <summary>
        /// Builds the closed-loop speed curve: a vertical rise at XON from 0 to the minimum speed,
        /// a flat run to XP, a line up to the maximum speed at 98% duty, and a last segment to
        /// 100%. Example: XON 10, XP 20, min 300, max 3000 and bySpd_100_En 1 give
        /// (10,0),(10,300),(20,300),(98,3000),(100,3300). Empty min or max boxes count as 0; other
        /// non-numeric text makes float.Parse throw.
        /// </summary>
        private void DrawCloseCurve()
        {
            
            string[] separator = textBlock_SpdMin.Text.Split();

            string getText = Spd_Min_TextBox.Text == "" ? "0":Spd_Min_TextBox.Text;
            
            float fSpeedMin = float.Parse(getText);
            
            // The zoom value's first space-separated token becomes the chart's wMaxSpeed. A value
            // whose first token is 4080 gives 4080, and an empty selection string keeps the
            // default 100.
            string comboxStr = comboBox_SpdZoom.SelectedValue.ToString();
            double comboxDigit = 100;
            if (comboxStr.Length != 0)
            {
                separator = comboxStr.Split();
                comboxDigit = Convert.ToDouble(separator[0]);
            }
            float fSpeedMax = float.Parse(Spd_Max_TextBox.Text == "" ? "0" : Spd_Max_TextBox.Text);
            float fPwmXON = float.Parse(textBlock_PwmXON.Text);
            float fPwmXP = float.Parse(textBlock_PwmXP.Text);
             byte b_speed100 = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En;
            m_GraphChart.mPointList.Clear();
            m_GraphChart.pointNumber = 4;
                m_GraphChart.mPointList.Add(fPwmXON, 0);
                m_GraphChart.mPointList.Add(fPwmXON, fSpeedMin);
                m_GraphChart.mPointList.Add(fPwmXP, fSpeedMin);
                m_GraphChart.mPointList.Add(98, fSpeedMax);
                // With bySpd_100_En at 1, the 100% point sits 10% above the maximum speed, e.g.
                // 3000 gives 3300. Otherwise the curve stays flat from 98% to 100%.
                if (b_speed100 == 1)
                {
                    m_GraphChart.mPointList.Add(100, fSpeedMax * 1.1f);
                }
                else
                {
                    m_GraphChart.mPointList.Add(100, fSpeedMax);
                }
                
                m_GraphChart.wMaxSpeed = (float)comboxDigit;
                m_GraphChart.XAsixTitle = "Duty(%)";
                m_GraphChart.yAsixTitle = "Speed(RPM)";
                runningContentControl.Content = m_GraphChart;
                m_GraphChart.UpdateChart();
        }

       
         /// <summary>
         /// Draws the 98% curve as three pieces. The solid list rises at XON to YON, runs to XP,
         /// then climbs to (98,98). The dash list is a vertical step at 98% from 98 to YMax, and
         /// the float list holds YMax flat to 100%. All three lists are cleared first so no part of
         /// an earlier drawing stays. Example: XON 5, XP 15, YON 20 and YMax 255 give solid
         /// (5,0),(5,20),(15,20),(98,98), dash (98,98)-(98,255) and float (98,255)-(100,255).
         /// </summary>
         private void DrawPWM98Curve()
        {
            float fPwmYON = float.Parse(textBlock_PwmYON.Text);
            float fPwmYMax = float.Parse(textBlock_PwmYMax.Text);
            float fPwmXON = float.Parse(textBlock_PwmXON.Text);
            float fPwmXP = float.Parse(textBlock_PwmXP.Text);
            m_GraphChart.mPointList.Clear();
             m_GraphChart.mPointDashList.Clear();
            m_GraphChart.mPointFloatList.Clear();
            m_GraphChart.pointNumber = 5;
            m_GraphChart.mPointList.Add(fPwmXON, 0);
            m_GraphChart.mPointList.Add(fPwmXON, fPwmYON);
            m_GraphChart.mPointList.Add(fPwmXP, fPwmYON);
            m_GraphChart.mPointList.Add(98, 98);
            m_GraphChart.mPointDashList.Add(98, 98);
            m_GraphChart.mPointDashList.Add(98, fPwmYMax);
            m_GraphChart.mPointFloatList.Add(98, fPwmYMax);
            m_GraphChart.mPointFloatList.Add(100, fPwmYMax);
            m_GraphChart.XAsixTitle = "Duty(%)";
             m_GraphChart.yAsixTitle = "OUTPUT";
            runningContentControl.Content = m_GraphChart;
             m_GraphChart.UpdateChart();

            
        }
         /// <summary>
         /// Draws the multi-point output curve. It starts with the XON/XP segment at YON, then
         /// passes through fixed duty points 50, 75 and 98 using the Y50, Y75 and YMax text values,
         /// and holds YMax to 100%. Example: XON 5, XP 15, YON 20, Y50 100, Y75 180 and YMax 255
         /// give (5,0),(5,20),(15,20),(50,100),(75,180),(98,255),(100,255).
         /// </summary>
         private void DrawMultDotCurve()
         {
             float fPwmYON = float.Parse(textBlock_PwmYON.Text);
             float fPwmYMax = float.Parse(textBlock_PwmYMax.Text);
             float fPwmXON = float.Parse(textBlock_PwmXON.Text);
             float fPwmXP = float.Parse(textBlock_PwmXP.Text);
             float fPwmY50 = float.Parse(textBlock_PwmY50.Text);
             float fPwmY75 = float.Parse(textBlock_PwmY75.Text);
             m_GraphChart.mPointList.Clear();
             m_GraphChart.pointNumber = 6;
             m_GraphChart.mPointList.Add(fPwmXON, 0);
             m_GraphChart.mPointList.Add(fPwmXON, fPwmYON);
             m_GraphChart.mPointList.Add(fPwmXP, fPwmYON);
             m_GraphChart.mPointList.Add(50, fPwmY50);
             m_GraphChart.mPointList.Add(75, fPwmY75);
             m_GraphChart.mPointList.Add(98, fPwmYMax);
             m_GraphChart.mPointList.Add(100, fPwmYMax);
             m_GraphChart.XAsixTitle = "Duty(%)";
             m_GraphChart.yAsixTitle = "OUTPUT";
             runningContentControl.Content = m_GraphChart;
             m_GraphChart.UpdateChart();
         }

        private void gridCurveMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }




        /// <summary>
        /// Enters demo mode and toggles between the two views on each call. A true
        /// isShowRunningPoint means outputControl is visible, so the call shows
        /// runningContentControl and clears the flag; a false flag does the reverse. Two calls in a
        /// row return to the starting view.
        /// </summary>
        public void ChangeView()
        {

            OutputDebugString("changing view!");
            currentShowModel = (int)enumShowModel.DEMO_MODEL;
            if (isShowRunningPoint)
            {
                outputControl.Visibility = Visibility.Hidden;
                runningContentControl.Visibility = Visibility.Visible;
                isShowRunningPoint = false;
            }
            else
            {
                outputControl.Visibility = Visibility.Visible;
                runningContentControl.Visibility = Visibility.Hidden;
                isShowRunningPoint = true;
            }

        }

        

        /// <summary>
        /// The selected index is stored as the config byte, so the combo item order is the value
        /// encoding. With no selection, SelectedIndex -1 becomes 255 under C#'s default unchecked
        /// cast.
        /// </summary>
        private void comboBox_Kpi_Sel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            m_sMotorParamCfg.m_sFGRDParamHwCfg.byKpiSelModel = (byte)comboBox_Kpi_Sel.SelectedIndex;


        }

        /// <summary>
        /// Uses the same index-as-value rule as the Kpi selection: the item order in
        /// comboBox_Speed_Pin defines bySpeedPin.
        /// </summary>
        private void comboBox_Speed_Pin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedPin = (byte)comboBox_Speed_Pin.SelectedIndex;

        }

        /// <summary>
        /// The ISD byte is inverted relative to the button names: the Dis button writes 1 and the
        /// En button below writes 0.
        /// </summary>
        private void radioBtn_PwmISDDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig = 1;

        }

        private void radioBtn_PwmISDEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig = 0;

        }



        /// <summary>
        /// Keeps XP from falling below XON while the user edits the XP box. Empty or non-integer
        /// text in either box is ignored. Nothing happens unless the XP box has focus, so values
        /// set from code are left alone. For XON up to 30 the new XP is XON+1, e.g. 20 gives 21.
        /// Above 30 it is half of XON plus one with integer division, e.g. 45 gives 23.
        /// </summary>
        private void textBox_PWMXP_TextChange(object sender, TextChangedEventArgs e)
        {
            TextBox txbox = sender as TextBox;
            string pwmOffValue = txbox.Text;
            string pwmOnValue = textBox_PwmXON.Text;
            
            if (pwmOffValue.Length == 0 || pwmOnValue.Length ==0)
            {
                return;            
            }

            int tbvalue, pwm_value;
            if (!int.TryParse(pwmOffValue, out tbvalue) || !int.TryParse(pwmOnValue, out pwm_value))
            {
                return;
            }
            int set_value = 0;
     
            if (tbvalue < pwm_value)
            {
                if (!(textBox_PwmXP.IsFocused))
                { 
                    return;
                }

                if (pwm_value <= 30)
                {
                    set_value = pwm_value + 1;
                }
                else
                {
                    set_value = (pwm_value / 2) +1;
                }

                textBox_PwmXP.Text = set_value.ToString();
                
            }

        }

        /// <summary>
        /// Keeps the minimum speed at or below the maximum. HandleSpd_MinDisplay turns the typed
        /// value into a display speed, which is compared with the first token of textBlock_SpdMax.
        /// If the minimum is larger and no launch is in progress, slider_SpdMin moves to one below
        /// slider_SpdMax; otherwise the slider takes the typed value. Non-numeric text, or a value
        /// above 255 that Byte.Parse rejects, throws inside the try and is dropped by the empty
        /// catch.
        /// </summary>
        private void textBox_SpdMin_TextChange(object sender, TextChangedEventArgs e)
        {

            try
            {

                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                
                if(int.Parse(tbvalue) < 0)
                {
                    return;
                }
                
                string comboxStr = Convert.ToString(comboBox_SpdZoom.SelectedValue);
                // Substring removes the last four characters of the zoom value, and the remaining
                // text is what the Handle helpers receive. A value shorter than four characters
                // throws into the empty catch.
                comboxStr = comboxStr.Substring(0, (comboxStr.Length - 4));
                double val_min = HandleSpd_MinDisplay(comboxStr, Byte.Parse(tbvalue));
                double val_Max = double.Parse(textBlock_SpdMax.Text.Split()[0]);
                if (val_Max < val_min && !inLaunching)
                {
                    if (isShowMessage)
                    {
                        // isShowMessage is cleared while the slider moves, so a re-entrant call in
                        // that window takes the else branch and returns without a second
                        // correction. The flag is set again before returning.
                        isShowMessage = false;
                        slider_SpdMin.Value = slider_SpdMax.Value - 1;

                        e.Handled = true;
                        isShowMessage = true;

                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                slider_SpdMin.Value = Convert.ToDouble(tbvalue);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Mirrors the minimum check for the maximum speed. Text of zero or one character is
        /// skipped, so a single digit is never applied while typing. When the value falls below the
        /// minimum and no launch runs, slider_SpdMax is put one above slider_SpdMin; otherwise the
        /// slider takes the typed value.
        /// </summary>
        private void textBox_SpdMax_TextChange(object sender, TextChangedEventArgs e)
        {

            try
            {
                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                if (tbvalue.Length <= 1)
                {
                    e.Handled = true;
                    return;
                }
                if (int.Parse(tbvalue) < 0)
                {
                    return;
                }
                string comboxStr = Convert.ToString(comboBox_SpdZoom.SelectedValue);
                comboxStr = comboxStr.Substring(0, (comboxStr.Length - 4));
                
                double val_max = HandleSpd_MaxDisplay(comboxStr, Byte.Parse(tbvalue));
                double val_min = double.Parse(textBlock_SpdMin.Text.Split()[0]);
                if (val_max < val_min && !inLaunching)
                {
                    if (isShowMessage)
                    {
                        isShowMessage = false;
                        slider_SpdMax.Value = slider_SpdMin.Value + 1;

                        e.Handled = true;
                        isShowMessage = true;

                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                slider_SpdMax.Value = Convert.ToDouble(tbvalue);
            }
            catch (Exception ex)
            {

            }
        }

       


        /// <summary>
        /// Checks that YMax stays at or above Y75. When it would fall below and no launch runs, the
        /// event is only marked handled: no slider moves and slider_PwmYMax keeps its old value.
        /// In-order values are copied to the slider, and parse failures are swallowed by the empty
        /// catch.
        /// </summary>
        private void textBox_PWMYMAX_TextChange(object sender, TextChangedEventArgs e)
        {
            try
            {

                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                
                 if(int.Parse(tbvalue) < 0)
                 {
                     return;
                 } 

                double val_pwm_ymax = HandlePwmY_MaxDisplay(Byte.Parse(tbvalue));
                double val_pwm_y75 = double.Parse(textBlock_PwmY75.Text);
                if (val_pwm_ymax < val_pwm_y75 && !inLaunching)
                {
                    if (isShowMessage)
                    {
                        isShowMessage = false;

                        e.Handled = true;
                        isShowMessage = true;

                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                slider_PwmYMax.Value = Convert.ToDouble(tbvalue);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps Y75 between Y50 and YMax by adjusting slider_PwmY75. The two conditions are tested
        /// separately, so one pass can apply both corrections. When Y75 is below Y50 and
        /// slider_PwmY50 is above 16, slider_PwmY75 becomes slider_PwmY50 minus 16, e.g. 40 gives
        /// 24. When Y75 is above YMax, the slider drops by one. In-order values go straight to the
        /// slider.
        /// </summary>
        private void textBox_PWMYM75_TextChange(object sender, TextChangedEventArgs e)
        {
            try
            {

                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                if (int.Parse(tbvalue) < 0)
                {
                    return;
                }
                double val_pwm_y75 = HandlePwmY_75Display(Byte.Parse(tbvalue));
                double val_pwm_ymax = double.Parse(textBlock_PwmYMax.Text);
                double val_pwm_y50 = double.Parse(textBlock_PwmY50.Text);
               
                if (((val_pwm_ymax < val_pwm_y75) || (val_pwm_y75 < val_pwm_y50)) && !inLaunching)
                {                   
                    if (isShowMessage)
                    {
                        isShowMessage = false;
                        if(val_pwm_y75 < val_pwm_y50)
                        {
                            if (slider_PwmY50.Value > 16)
                            {
                                slider_PwmY75.Value = slider_PwmY50.Value - 16;
                            }
                            
                        }
                        if(val_pwm_y75 > val_pwm_ymax)
                        {
                            slider_PwmY75.Value = slider_PwmY75.Value - 1;
                        }
                       
                        e.Handled = true;
                        isShowMessage = true;

                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                slider_PwmY75.Value = Convert.ToDouble(tbvalue);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps Y50 between YON and Y75 without the isShowMessage guard the other handlers use. If
        /// Y75 is below Y50 and slider_PwmY75 is 15 or less, slider_PwmY50 becomes slider_PwmY75
        /// plus 16. If YON is above Y50 and slider_PwmYON is above 16, textBox_PwmY50 is rewritten
        /// to that value minus 16, which raises this handler again through TextChanged. If
        /// slider_PwmYON is 16 or less, slider_PwmY50 is set one above it.
        /// </summary>
        private void textBox_PWMYM50_TextChange(object sender, TextChangedEventArgs e)
        {
            try
            {

                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                if (int.Parse(tbvalue) < 0)
                {
                    return;
                }
                double val_pwm_y50 = HandlePwmY_50Display(Byte.Parse(tbvalue));
                double val_pwm_yon = double.Parse(textBlock_PwmYON.Text);
                double val_pwm_y75 = double.Parse(textBlock_PwmY75.Text);
                
                if (((val_pwm_y75 < val_pwm_y50) || (val_pwm_y50 < val_pwm_yon)) && !inLaunching) 
                {
                    if (val_pwm_y75 < val_pwm_y50)
                    {
                        if (slider_PwmY75.Value <= 15)
                        {
                            slider_PwmY50.Value = slider_PwmY75.Value + 16;
                        }
                        
                    }
                    if (val_pwm_yon > val_pwm_y50)
                    {
                        
                          if (slider_PwmYON.Value > 16)
                          {
                             textBox_PwmY50.Text =( slider_PwmYON.Value - 16).ToString();
                          }
                          else
                          {
                              slider_PwmY50.Value = slider_PwmYON.Value + 1;
                          }
                          
                        }
                       
                    e.Handled = true;
                    return;
                }
                

                slider_PwmY50.Value = Convert.ToDouble(tbvalue);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps YON at or below Y50. When the typed YON gives a display value above Y50 and no
        /// launch runs, slider_PwmYON is set to the typed number minus one, e.g. 60 gives 59. Only
        /// this out-of-order case writes the slider.
        /// </summary>
        private void textBox_PWMYON_TextChange(object sender, TextChangedEventArgs e)
        {
            try
            {

                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                if (int.Parse(tbvalue) < 0)
                {
                    return;
                }
                double val_pwm_yon = HandlePwmXY_OnDisplay(Byte.Parse(tbvalue));
                double val_pwm_y50 = double.Parse(textBlock_PwmY50.Text);
                if (val_pwm_y50 < val_pwm_yon && !inLaunching)
                {
                    if (isShowMessage)
                    {
                        isShowMessage = false;
                        slider_PwmYON.Value = int.Parse(tbvalue) - 1;

                        e.Handled = true;
                        isShowMessage = true;

                        return;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Enter is marked handled, so ordinary handlers further up the element tree do not act on
        /// it; nothing else is done with the key.
        /// </summary>
        private void closeLoopCaculInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// On Enter, focus moves to mainGrid first, then both speed boxes are compared as integers;
        /// non-integer text ends the check. If max is below min and min is at most 127,
        /// slider_SpdMax goes to min+1, e.g. min 100 gives 101. If min is above 127, the slider
        /// only steps up by one from its current value.
        /// </summary>
        private void textBox_SpdMax_KeyDown(object sender, KeyEventArgs e)
        {

            if(e.Key == Key.Enter)
            {
                mainGrid.Focus();
                TextBox txbox = sender as TextBox;
                string tbvalue = txbox.Text;
                int val_max, val_min;
                if (!int.TryParse(tbvalue, out val_max) || !int.TryParse(textBox_SpdMin.Text, out val_min))
                {
                    return;
                }

                if (val_max < val_min)
                {
                    if (val_min <= 127)
                    {
                        slider_SpdMax.Value = val_min + 1;
                        
                    }
                    else
                    {
                        slider_SpdMax.Value = slider_SpdMax.Value + 1;
                    }

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Turns a maximum RPM into the register integer as trunc(max × byQ8 ÷ zoom index). It then
        /// tries one neighbour: one lower when the result is above 254, one higher otherwise.
        /// HandleSpd_MaxDisplay converts that neighbour back to a speed, and the neighbour is
        /// returned if 90% of that speed is still under the requested max. Example: a product of
        /// 117.6 gives iMaxSpeed 117 and neighbour 118; 118 is returned when 0.9 × display(118)
        /// &lt; max, otherwise 117.
        /// </summary>
        private int ReCaculationMaxSpdInt(int mMaxSpeed)
        {
            string comboxStr;
            comboxStr = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            comboxStr = comboxStr.Substring(0, (comboxStr.Length - 4));

            double dBquotiety = Convert.ToDouble(this.byQ8);
            double dbIndex = Convert.ToDouble(comboxStr);
            double dbMaxSpeed = Convert.ToDouble(mMaxSpeed);

            int iMaxSpeed = (int)((dbMaxSpeed * dBquotiety) / dbIndex);
            int iMaxSpeedNext = 0;
            if (iMaxSpeed > 254)
            {
                iMaxSpeedNext = iMaxSpeed - 1;
            }
            else
            {
                iMaxSpeedNext = iMaxSpeed + 1;
            }
            double dValue = HandleSpd_MaxDisplay(comboxStr, (byte)iMaxSpeedNext);
            if (dValue * 0.9 < mMaxSpeed)
                return iMaxSpeedNext;
            else
                return iMaxSpeed;
        }
        /// <summary>
        /// Turns a minimum RPM into the register integer with the same trunc(min × byQ8 ÷ zoom
        /// index) formula. A result of exactly 128 is lowered to 127, the ceiling
        /// Spd_Min_Cacul_Logic uses. Every other value, including ones above 128, is returned
        /// unchanged.
        /// </summary>
        private int ReCaculationMinSpdInt(int mMinSpeed)
        {
            string comboxStr;
            comboxStr = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            comboxStr = comboxStr.Substring(0, (comboxStr.Length - 4));

            double dbIndex = Convert.ToDouble(comboxStr);
            double dbMinSpeed = Convert.ToDouble(mMinSpeed);
            double dBquotiety = Convert.ToDouble(this.byQ8);

            int iMinSpeed = (int)((dbMinSpeed * dBquotiety) / dbIndex);
            int iReutrnSpeed; 
            if (iMinSpeed == 128)
            {
                iReutrnSpeed = iMinSpeed - 1;
            }
            else
            {
                iReutrnSpeed = iMinSpeed;
            }
            return iReutrnSpeed;
        }

        /// <summary>
        /// Enter commits the maximum speed in a fixed order. Focus leaves the box,
        /// Spd_Max_Cacul_Logic validates the value and picks the zoom, and the curve is redrawn
        /// from the updated text. CloseRPMCaculation runs last with g_spdInputValue.
        /// </summary>
        private void Spd_Max_TextBox_KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                mainGrid.Focus();
                Spd_Max_Cacul_Logic();

                e.Handled = true;
                BeginDrawCurve();
                CloseRPMCaculation(g_spdInputValue);
            }
        }

        /// <summary>
        /// Validates the typed maximum speed, picks the zoom index and stores the result; nothing
        /// happens while isOPenFile is set. Non-integer text in either speed box is replaced with
        /// the stored config value, and a max below min becomes min+1. The cap is 16320 when
        /// comboBox_JiDuiShu is at index 1 and 32640 otherwise. A value above the cap is clamped in
        /// the box, focus returns to the box, and the method exits before iSpeedMax is stored.
        /// </summary>
        private void Spd_Max_Cacul_Logic()
        {
            if (isOPenFile)
            {
                return;
            }
            // 输入的不是数字时恢复为当前的设置值
            int iTmpSpd;
            if (!int.TryParse(Spd_Max_TextBox.Text, out iTmpSpd))
            {
                Spd_Max_TextBox.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMax.ToString();
            }
            if (!int.TryParse(Spd_Min_TextBox.Text, out iTmpSpd))
            {
                Spd_Min_TextBox.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin.ToString();
            }
            if (System.Convert.ToInt32(Spd_Max_TextBox.Text) < System.Convert.ToInt32(Spd_Min_TextBox.Text))
            {
                Spd_Max_TextBox.Text = (System.Convert.ToInt32(Spd_Min_TextBox.Text) + 1).ToString();
            }
            int maxSp = System.Convert.ToInt32(Spd_Max_TextBox.Text);

                // Zoom bands double in size (255, 510, 1020 and up to 16320). Within each band, a
                // max above 90% of the band top takes the next lower index, e.g. 229.5 = 0.9 × 255
                // and 459 = 0.9 × 510. In this branch the lowest band ends at 67.5 with a split at
                // 60.75. Example: 4000 RPM gives index 1 here and 3000 gives index 2.
                if (comboBox_JiDuiShu.SelectedIndex == 1)
                {
                    if (maxSp > 16320)
                    {
                        Spd_Max_TextBox.Text = System.Convert.ToString(16320);
                        Spd_Max_TextBox.Focus();
                        return;
                    }


                    if (maxSp <= 67.50)
                    {
                        if (maxSp > 60.75)
                        {
                            comboBox_SpdZoom.SelectedIndex = 6; //selected 7
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 7; //selected 8
                        }
                    }
                    else if ((maxSp > 67.50) && (maxSp <= 255))
                    {
                        if (maxSp > 229.5)
                        {
                            comboBox_SpdZoom.SelectedIndex = 5;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 6;
                        }
                    }
                    else if ((maxSp > 255) && (maxSp <= 510))
                    {
                        if (maxSp > 459)
                        {
                            comboBox_SpdZoom.SelectedIndex = 4;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 5;
                        }
                    }
                    else if ((maxSp > 510) && (maxSp <= 1020))
                    {
                        if (maxSp > 918)
                        {
                            comboBox_SpdZoom.SelectedIndex = 3;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 4;
                        }
                    }
                    else if ((maxSp > 1020) && (maxSp <= 2040))
                    {
                        if (maxSp > 1836)
                        {
                            comboBox_SpdZoom.SelectedIndex = 2;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 3;
                        }
                    }
                    else if ((maxSp > 2040) && (maxSp <= 4080))
                    {
                        if (maxSp > 3672)
                        {
                            comboBox_SpdZoom.SelectedIndex = 1;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 2;
                        }
                    }
                    else if ((maxSp > 4080) && (maxSp <= 8160))
                    {
                        if (maxSp > 7344)
                        {
                            comboBox_SpdZoom.SelectedIndex = 0;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 1;
                        }
                    }
                    else if ((maxSp > 8160) && (maxSp <= 16320))
                    {
                        comboBox_SpdZoom.SelectedIndex = 0;
                    }
                
                }
                else
                {
                    // Uses the same band scheme with a 32640 cap and a lowest band up to 255. Each
                    // band above 255 maps to an index one higher than in the first branch, e.g.
                    // 4000 RPM gives index 2 and 3000 gives index 3.
                    if (maxSp > 32640)
                    {
                        Spd_Max_TextBox.Text = System.Convert.ToString(32640);
                        Spd_Max_TextBox.Focus();
                        return;
                    }

                    if (maxSp <= 255)
                    {
                        if (maxSp > 229.5)
                        {
                            comboBox_SpdZoom.SelectedIndex = 6;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 7;
                        }
                    }
                    else if ((maxSp > 255) && (maxSp <= 510))
                    {
                        if (maxSp > 459)
                        {
                            comboBox_SpdZoom.SelectedIndex = 5;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 6;
                        }
                    }
                    else if ((maxSp > 510) && (maxSp <= 1020))
                    {
                        if (maxSp > 918)
                        {
                            comboBox_SpdZoom.SelectedIndex = 4;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 5;
                        }
                    }
                    else if ((maxSp > 1020) && (maxSp <= 2040))
                    {
                        if (maxSp > 1836)
                        {
                            comboBox_SpdZoom.SelectedIndex = 3;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 4;
                        }
                    }
                    else if ((maxSp > 2040) && (maxSp <= 4080))
                    {
                        if (maxSp > 3672)
                        {
                            comboBox_SpdZoom.SelectedIndex = 2;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 3;
                        }
                    }
                    else if ((maxSp > 4080) && (maxSp <= 8160))
                    {
                        if (maxSp > 7344)
                        {
                            comboBox_SpdZoom.SelectedIndex = 1;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 2;
                        }
                    }
                    else if ((maxSp > 8160) && (maxSp <= 16320))
                    {
                        if (maxSp > 14688)
                        {
                            comboBox_SpdZoom.SelectedIndex = 0;
                        }
                        else
                        {
                            comboBox_SpdZoom.SelectedIndex = 1;
                        }
                    }
                    else if ((maxSp > 16320) && (maxSp <= 32640))
                    {
                        comboBox_SpdZoom.SelectedIndex = 0;
                    }
                }
                // maxSp already includes the min+1 correction, and it is stored only when it is
                // within the cap.
                m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMax = maxSp;
                // ReCaculationMaxSpdInt reads comboBox_SpdZoom.SelectedValue, so it must run after
                // the zoom index is set above; otherwise the register integer would use the
                // previous zoom.
                int intMaxSpd = ReCaculationMaxSpdInt(maxSp);
                spd_max_int.Text = intMaxSpd.ToString();
        }

        /// <summary>
        /// Uses the same Enter order as the maximum box: validate the minimum, redraw, then call
        /// CloseRPMCaculation with g_spdInputValue.
        /// </summary>
        private void Spd_Min_TextBox_KeyDown_Event(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                mainGrid.Focus();
                Spd_Min_Cacul_Logic();
                e.Handled = true;
                BeginDrawCurve();
                CloseRPMCaculation(g_spdInputValue);
            }
        }

        /// <summary>
        /// Validates the typed minimum speed and stores it with its register integer; nothing
        /// happens while isOPenFile is set. Non-integer text is restored from the config. The
        /// ceiling is the display speed of register value 127 at the current zoom. A minimum above
        /// the maximum is replaced by the display value of spd_max_int. That needs spd_max_int to
        /// hold an integer from 0 to 255 and Spd_Max_TextBox an integer, or Byte.Parse or
        /// Convert.ToInt32 throws. The ceiling check runs after the replacement and can lower the
        /// result further.
        /// </summary>
        private void Spd_Min_Cacul_Logic()
        {
            if (isOPenFile)
            {
                return;
            }
            int iTmpSpd;
            if (!int.TryParse(Spd_Min_TextBox.Text, out iTmpSpd))
            {
                Spd_Min_TextBox.Text = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin.ToString();
            }
            string listIndex = Convert.ToString(comboBox_SpdZoom.SelectedValue);
            listIndex = listIndex.Substring(0, (listIndex.Length - 4));
            double minSpeedLimitValue = HandleSpd_MinDisplay(listIndex,127);

            if (Convert.ToInt32(Spd_Max_TextBox.Text) < Convert.ToInt32(Spd_Min_TextBox.Text))
            {
                // The max's register integer is converted with the minimum scaling, and the int
                // cast drops any fraction.
                Spd_Min_TextBox.Text = Convert.ToString((int)HandleSpd_MinDisplay(listIndex, Byte.Parse(spd_max_int.Text)));
            }
            if (Convert.ToInt32(Spd_Min_TextBox.Text) > minSpeedLimitValue)
            {
                Spd_Min_TextBox.Text = Convert.ToString((int)minSpeedLimitValue);

            }
            int tmpMinSpd = Convert.ToInt32(Spd_Min_TextBox.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin = tmpMinSpd;

            // iSpeedMin holds the RPM from the text box, while spd_min_int shows the register
            // integer, where a computed 128 appears as 127.
            int intMinSpd = ReCaculationMinSpdInt(tmpMinSpd);
            spd_min_int.Text = intMinSpd.ToString();
        }

        private void radioBtn_AutoLeadSrc0(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc = 0;
        }

        private void radioBtn_AutoLeadSrc1(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc = 1;
        }

       

        /// <summary>
        /// The third range button stores 2, so the range value is zero-based by button order.
        /// </summary>
        private void radioBtn_AutoLeadRangeThrid_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 2;
        }

        /// <summary>
        /// The Hall inm pair is not inverted: the Dis button writes 0 and the En button writes 1,
        /// unlike the ISD pair above.
        /// </summary>
        public void radioBtn_HallInmDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl = 0;
        }

        public void radioBtn_HallInmEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl = 1;
        }


        /// <summary>
        /// Verifies the device contents against the code file's CRC. It needs btnRead enabled and a
        /// non-empty code file path, then suspends the read thread and stops the motor; a non-zero
        /// StopMotorFlow result ends the click without a message. The status bar is rebuilt,
        /// HandleVerifyFlow reads the device, and CompreCrcVal compares m_wTgtSrcVal with
        /// label_SrcCrc. m_wDownloadFlag ends as 0 after a read failure, 2 on a CRC mismatch and 1
        /// on a match. Only a match writes the elapsed time.
        /// </summary>
        private void btn_Verify_Click(object sender, RoutedEventArgs e)
       {
           // An enabled btnRead is the test for a connected device.
           if (btnRead.IsEnabled == false)
           {
               System.Windows.MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
               return;
           }
           // Only the emptiness of the path text is checked here.
           string sFilePath = textBox_CodeFile.Text;
           if (sFilePath.Length == 0)
           {
               System.Windows.MessageBox.Show("code file is empty, please generate or open first.");
               return;
           }

           int nResult = 0;


           OutputDebugString("38");

           SurspendReadThread();

           nResult = StopMotorFlow();
           if (nResult != 0)
           {
               return;
           }

           ClearWriteEfuseStatus();

           m_wDownloadFlag = 0;//重置烧写状态
          



           // Blocks the UI thread for 50 ms before the status bar is rebuilt.
           Thread.Sleep(50);

           #region statusBar1

           // The bar is rebuilt with six items in a fixed order: labels at 0 to 2, elapsed time at
           // 3, the message at 4 and the progress bar at 5. GetItemAt(3) and GetItemAt(5) below
           // and in ShowProcessBar depend on this order.
           statusBar1.Items.Clear();

           TextBlock devName = new TextBlock();
           devName.Text = "Device:";
           devName.Width = 50;
           devName.HorizontalAlignment = HorizontalAlignment.Left;
           statusBar1.Items.Add(devName);

           TextBlock devRtStatus = new TextBlock();
           devRtStatus.Text = "reading efuse...";
           devRtStatus.Width = 80;
           devRtStatus.HorizontalAlignment = HorizontalAlignment.Left;
           devRtStatus.VerticalAlignment = VerticalAlignment.Stretch;
           statusBar1.Items.Add(devRtStatus);

           TextBlock elapseTimeName = new TextBlock();
           elapseTimeName.Text = "Elaps Time:";
           elapseTimeName.Width = 80;
           statusBar1.Items.Add(elapseTimeName);

           TextBlock elapseTime = new TextBlock();
           elapseTime.Text = "00:00:00";
           elapseTime.Width = 80;
           statusBar1.Items.Add(elapseTime);

           TextBlock progressName = new TextBlock();
           progressName.Text = lblMessage.Content.ToString();
           progressName.Width = 80;
           statusBar1.Items.Add(progressName);


           ProgressBar pgbar = new ProgressBar();
           pgbar.Width = 480;
           pgbar.Height = 20;
           // The bar animates from 0 to 20 over one second. An animated Value overrides any
           // locally set one, so later code changes the bar only by starting new animations.
           Duration duration1 = new Duration(TimeSpan.FromSeconds(1));
           DoubleAnimation myAnimation1 = new DoubleAnimation(20, duration1);
           pgbar.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, myAnimation1);
           ToolTip tipPgBar1 = new ToolTip();
           tipPgBar1.Content = "reading: 20%";
           pgbar.ToolTip = tipPgBar1;
           statusBar1.Items.Add(pgbar);

            // Elapsed time is measured from here, after the status bar is built, to dtEndTime
            // after a matching CRC.
            dtBeginTime = System.DateTime.Now;


            // Item 5 is the bar just added, so this second animation replaces the first and runs
            // to 40 from whatever value the first had reached.
            ProgressBar pg2bar = (ProgressBar)statusBar1.Items.GetItemAt(5);
            Duration duration2 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation myAnimation2 = new DoubleAnimation(40, duration2);
            pg2bar.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, myAnimation2);
            ToolTip tipPgBar2 = new ToolTip();
            tipPgBar2.Content = "reading efs:60%";
            pg2bar.ToolTip = tipPgBar2;

            statusBar1.Items.Refresh();

            #endregion

            nResult = HandleVerifyFlow();
            // On a read failure the message is shown, ShowProcessBar takes the bar to 100, and
            // m_wDownloadFlag stays 0.
            if (nResult != 0)
            {
                System.Windows.MessageBox.Show("read efuse fail");
                ShowProcessBar();
                return;
            }

            // CompreCrcVal also writes m_wTgtSrcVal to label_TargetCrc, so the target label
            // updates on both a match and a mismatch.
            nResult = CompreCrcVal(m_wTgtSrcVal);
            if (nResult != 0)
            {
                m_wDownloadFlag = 2;
                ShowProcessBar();
                return;
            }

            m_wDownloadFlag = 1;
            Thread.Sleep(10);
            dtEndTime = System.DateTime.Now;

            System.TimeSpan diffTime = dtEndTime.Subtract(dtBeginTime);
            String strTimeValue = diffTime.ToString();
            // TimeSpan.ToString gives hh:mm:ss followed by seven fraction digits when there is a
            // fraction. Keeping the first 11 characters keeps hundredths, e.g. 00:00:02.3456789
            // becomes 00:00:02.34.
            String str = strTimeValue.Substring(0, 11);

            TextBlock tb = (TextBlock)statusBar1.Items.GetItemAt(3);
            tb.Text = str;
            statusBar1.Items.Refresh();
            //Update status bar
            ShowProcessBar();
            Thread.Sleep(100);
        }

        /// <summary>
        /// Finishes the progress bar by animating item 5 to 100 over one second and setting the
        /// completion tooltip. btn_Verify_Click calls it after a read failure, a CRC mismatch and a
        /// success, so the bar reaches 100 on each of those paths. Item 5 must be a ProgressBar, or
        /// the cast throws.
        /// </summary>
        private void ShowProcessBar()
        {
            ProgressBar pg2bar = (ProgressBar)statusBar1.Items.GetItemAt(5);
            Duration duration2 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation myAnimation2 = new DoubleAnimation(100, duration2);
            pg2bar.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, myAnimation2);
            ToolTip tipPgBar = new ToolTip();
            tipPgBar.Content = "100%, read efuse completely";
            pg2bar.ToolTip = tipPgBar;

            statusBar1.Items.Refresh();
        }

        /// <summary>
        /// Returns 0 when label_SrcCrc, read as hex, equals wCrcVal, and 1 otherwise.
        /// Convert.ToUInt16 with base 16 accepts an optional 0x prefix, and non-hex label text
        /// makes it throw. The target label gets wCrcVal as 0x plus four upper-case hex digits
        /// whatever the result, e.g. 0x00FF for 255.
        /// </summary>
        private int CompreCrcVal(ushort wCrcVal)
        {
            int nRstlt = 0;


            string SrcValueStringVal = label_SrcCrc.Content.ToString();

            ushort SrcCrcCode = Convert.ToUInt16(SrcValueStringVal, 16);

            if (SrcCrcCode == wCrcVal)
            {
                nRstlt = 0;
            }
            else
            {
                nRstlt = 1;
            }


            string sTemp = string.Format("0x{0:X4}", wCrcVal);
            label_TargetCrc.Content = sTemp;

            return nRstlt;
        }


        /// <summary>
        /// Checks the F9 register text when the box loses focus. The text is parsed as hexadecimal
        /// into a byte, so 00 to FF pass. Anything else throws, is caught, shows the message and
        /// restores the box from byF9 as two upper-case hex digits. Valid text stays in the box and
        /// is not written to the config here.
        /// </summary>
        public void text_0xF9_LostFocus(object sender, RoutedEventArgs e)
        {
            int nSign = 0;
            string getStr = text_0xF9.Text;
            try
            {

                byte id = Convert.ToByte(getStr, 16);
                if (id > 255)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    nSign = 1;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                nSign = 1;
            }
            if (nSign != 0)
            {

                text_0xF9.Text = m_sMotorParamCfg.m_sRegCfg.byF9.ToString("X2");
            }

        }


        /// <summary>
        /// Copies the slider into byAutoLeadSeep; the cast to byte drops the fraction, e.g. 12.7
        /// becomes 12. The text box echoes that byte, and the step label shows HandleAutoLeadStep
        /// of it.
        /// </summary>
        private void slider_AutoLead_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            byte autoLead = (byte)(slider.Value);
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep = autoLead;
            textBox_AutoLeadSeep.Text = autoLead.ToString();
            textBlock_auto_lead_step.Text = (HandleAutoLeadStep(autoLead)).ToString();
        }

        /// <summary>
        /// A standard wheel notch has Delta 120, so one notch moves the slider one step up or down.
        /// Integer division makes deltas below 120 add nothing. Convert.ToInt16 first rounds the
        /// current value to the nearest integer, with ties going to even.
        /// </summary>
        private void slider_AutoLead_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            slider_AutoLead.Value = System.Convert.ToInt16(slider_AutoLead.Value) + (e.Delta / 120);
        }


        /// <summary>
        /// Enter calls textBox_AutoLeadSeep_LostFocus directly with a null sender and args, so
        /// pressing Enter runs the same code as leaving the box.
        /// </summary>
        private void textBox_Auto_Lead_Keydown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                textBox_AutoLeadSeep_LostFocus(null, null);
        }
       
    }
}
