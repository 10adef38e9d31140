/*
 * Validates and stores what the operator types into the main window's motor-parameter fields, and
 * drives a few actions on the device and the chart. Most handlers follow one pattern: parse the
 * text, clamp it or fall back to a default, store it in a sub-struct of m_sMotorParamCfg, then
 * write the stored value back into the box so the display matches what was accepted. Register 0xF9
 * goes to the device over USB through DllInterface only after a device scan, a
 * communication-status check and a bus-type setup succeed. The test speed curve runs a background
 * thread that feeds random values to the chart through the UI Dispatcher, and both threads share
 * the isSpeedCurveRunning flag to stop it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Prod_FT1601Debugger {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window {

        /// <summary>
        /// Runs the commit logic of every input field directly, so values typed but not yet
        /// confirmed with Enter or by leaving the box are still normalized. Null sender and event
        /// arguments are passed, which text_0x85_LostFocus tolerates because it reads neither.
        /// </summary>
        private void AllInputFiledLostFocus()
        {
            Spd_Max_Cacul_Logic();
            Spd_Min_Cacul_Logic();
            textBox_AutoLeadSeep_LostFocus(null, null);
            text_0x85_LostFocus(null, null);

            textBox_PwmXON_KeyDown_Logic();
            textBox_PwmXP_KeyDown_Logic();
            textBox_PwmYMax_KeyDown_Logic();
            textBox_PwmYON_KeyDown_Logic();
            textBox_PwmY50_KeyDown_Logic();
            textBox_PwmY75_KeyDown_Logic();
        }

        /// <summary>
        /// 读寄存器操作
        /// </summary>
        /// <returns></returns>
        public int ReadRegister() {
            // The UI is refreshed whether or not the read succeeded, and the caller gets
            // ReadRegis's status code unchanged.
            int iRet = ReadRegis();
            RefreshUI();
            return iRet;
        }

        /// <summary>
        /// 当user.bin文件不存在时，创建该文件并将efuse的64个bit均初始化为为1
        /// </summary>
        /// <param name="strUserFilePath"></param>
        /// <returns></returns>
        public int LogEfuse2Bin(string strUserFilePath) {
            // Zeroes a 56-byte buffer and copies it into the first 56 bytes of
            // m_byAdminREfuseBitArr, which must hold at least 56 bytes or Array.Copy throws. The
            // bytes handed to WriteEfuse2Bin are therefore all zero.
            byte[] byTemporaryREfuseBitArr = new byte[56];
            int forCount = 0;
            for (; forCount < 56; forCount++) {
                byTemporaryREfuseBitArr[forCount] = 0x00;
            }
            System.Array.Copy(byTemporaryREfuseBitArr, 0, m_byAdminREfuseBitArr, 0, 56);
            return WriteEfuse2Bin(true, m_byAdminREfuseBitArr, strUserFilePath);
        }

        /// <summary>
        /// 测试转速曲线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TestCurve(object sender, RoutedEventArgs e) {
            // Acts as a toggle: a second call stops the drawing, clears the shared flag, then
            // aborts and joins the worker. The early return keeps a new chart from being created
            // on that call.
            if (isSpeedCurveRunning) {
                m_outputChart.StopDrawingSpeedCurve();
                isSpeedCurveRunning = false;
                if (speedCurve.IsAlive) {
                    speedCurve.Abort();
                    speedCurve.Join();
                }
                return;           
            }
            isSpeedCurveRunning = true;
            // Disposes the previous chart before it is replaced. On the first run m_outputChart is
            // null and this is skipped.
            if (m_outputChart != null) {
                m_outputChart.Disposed();
            }
            speedStartTime = DateTime.Now;
            m_outputChart = new RunningSpeedCurve();
            outputControl.Content = m_outputChart;
            m_outputChart.StartDrawingSpeedCurve();
            // The chart's upper bound of 200000 matches the worker's rd.Next(200000), whose values
            // run from 0 to 199999.
            m_outputChart.OnSetCurveMaxValue(200000);
            // The worker runs on a separate single-threaded-apartment thread, so the UI thread
            // stays free to draw.
            speedCurve = new System.Threading.Thread(AddRandomNumber);
            speedCurve.SetApartmentState(System.Threading.ApartmentState.STA);
            speedCurve.Start();            
        }

        /// <summary>
        /// 测试绘制转速曲线执行函数
        /// </summary>
        private void AddRandomNumber() {
            // Produces one random speed every 200 ms. Dispatcher.Invoke blocks the worker until
            // the UI thread has applied SetSpeed, because the chart must be touched on the UI
            // thread. The flag is checked only after the sleep, so a stop takes effect at the end
            // of the current cycle.
            Random rd = new Random();
            while (true) {
                int num = rd.Next(200000);
                Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() => {
                    m_outputChart.SetSpeed(num);
                }));
                System.Threading.Thread.Sleep(200);
                if (!isSpeedCurveRunning) {
                    return;
                }
            }
        }

        #region callback of input filed   ////////////////////////////////////////////////////
        /// <summary>
        /// Reads the field as hexadecimal. For example, "1A" parses to 26 and is left as typed.
        /// "1G" throws a format error and "100" overflows a byte, and both show the message and
        /// restore the box from by85 as two hex digits. An accepted value is not copied into
        /// m_sMotorParamCfg here.
        /// </summary>
        public void text_0x85_LostFocus(object sender, RoutedEventArgs e) {
            int result = 0;
            string _0x85 = text_0x85.Text;

            try {
                byte _0x85_Byte = Convert.ToByte(_0x85, 16);
                if (_0x85_Byte > 255) {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    result = 1;
                }
            } catch (Exception) {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                result = 1;
            }

            if (result != 0) {
                text_0x85.Text = m_sMotorParamCfg.m_sRegCfg.by85.ToString("X2");
            }
        }

        /// <summary>
        /// Checking the box hands control to the raw hex field and disables the HallHos slider,
        /// text box and label. Unchecking it reverses all four.
        /// </summary>
        public void checkBox_0x85_Checked(object sender, RoutedEventArgs e) {
            text_0x85.IsEnabled = true;
            slider_HallHos.IsEnabled = false;
            textBox_HallHos.IsEnabled = false;
            label_HallHos.IsEnabled = false;
        }

        public void checkBox_0x85_Unchecked(object sender, RoutedEventArgs e) {
            text_0x85.IsEnabled = false;
            slider_HallHos.IsEnabled = true;
            textBox_HallHos.IsEnabled = true;
            label_HallHos.IsEnabled = true;
        }

        /// <summary>
        /// Runs the same hex validation as the 0x85 field, but only when Return is pressed, and
        /// restores byF9 on bad input.
        /// </summary>
        private void text_0xF9_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                int result = 0;
                string _0xF9 = text_0xF9.Text;

                try {
                    byte _0xF9_Byte = Convert.ToByte(_0xF9, 16);
                    if (_0xF9_Byte > 255) {
                        System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                        result = 1;
                    }
                } catch (Exception) {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    result = 1;
                }

                if (result != 0) {
                    text_0xF9.Text = m_sMotorParamCfg.m_sRegCfg.byF9.ToString("X2");
                }
            }
        }

        /// <summary>
        /// Marking the event handled stops the click from bubbling to parent elements.
        /// </summary>
        public void btn_write_F9_Click(object sender, RoutedEventArgs e) {
            Write_F9Reg();
            e.Handled = true;
        }

        /// <summary>
        /// The order of steps matters. First a USB scan, then a silent return when
        /// m_byCommunicationStatus is 0x01. Next the bus is set to type eOPTEXTI2C with access
        /// eOPTI2C08B, then the text is parsed, and only then is the register written. Any failure
        /// returns before the pass-through call, so nothing partial reaches the device.
        /// </summary>
        private void Write_F9Reg() {
            DllInterface.S_PreReg regCfg = new DllInterface.S_PreReg();
            // Both arrays are allocated at the fixed MAX_REG_NUM length the struct expects. Only
            // index 0 is filled, and byRegisterNum tells the DLL how many entries count.
            regCfg.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            regCfg.adwRegVal = new uint[DllInterface.MAX_REG_NUM];
            int usbStatus = ScanI2CAddrDevID();
            if (usbStatus != 0) {
                System.Windows.MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                return;
            }
            if (m_byCommunicationStatus == 0x01) {
                return;
            }
            byte optType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;
            byte accType = (byte)DllInterface.E_OptMem.eOPTI2C08B;

            bool setStatus = DllInterface.DLL_GPLB32SetOptType(optType, accType);

            if (setStatus == false) {
                System.Windows.MessageBox.Show("Config error!");
                return;
            }

            // The text is parsed again here rather than trusting the KeyDown check, so a value
            // typed without pressing Return is still validated before it is sent.
            string _0xF9Text = text_0xF9.Text;
            byte _0xF9Hex = 0;
            try {
                _0xF9Hex = Convert.ToByte(_0xF9Text, 16);

                if (_0xF9Hex > 0xff) {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                    return;
                }
            } catch (Exception) {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 255.");
                return;
            }

            // Sends a single pair, with register address 0xF9 and the parsed byte as its value.
            regCfg.byRegisterNum = 0x01;
            regCfg.adwRegAdd[0] = 0xF9;
            regCfg.adwRegVal[0] = _0xF9Hex;
            usbStatus = DllInterface.DLL_FT8215CmdPassThrough(1, ref regCfg);
            if (usbStatus != 0) {
                System.Windows.MessageBox.Show("Write 0xF9 Error!");
                return;
            }
        }

        #endregion callback of input filed   ////////////////////////////////////////////////////

        /// <summary>
        /// clear statusbar and display idle.
        /// </summary>
        private void ClearStatusBar() {
            // Rebuilds the status bar from nothing in a fixed order. The items are: a "Device:"
            // label and the "Pause..." text, an "Elaps Time:" label and "00:00:00", a 12-pixel
            // blue ellipse, and "IDLE". Each text block has a fixed width so the items line up.
            statusBar1.Items.Clear();
            TextBlock deviceLabel = new TextBlock();
            deviceLabel.Text = "Device:";
            deviceLabel.Width = 50;
            statusBar1.Items.Add(deviceLabel);
            TextBlock devInfo = new TextBlock();
            devInfo.Text = "Pause...";
            devInfo.Width = 70;
            statusBar1.Items.Add(devInfo);
            TextBlock timeLabel = new TextBlock();
            timeLabel.Text = "Elaps Time:";
            timeLabel.Width = 80;
            statusBar1.Items.Add(timeLabel);
            TextBlock timeInfo = new TextBlock();
            timeInfo.Text = "00:00:00";
            timeInfo.Width = 80;
            statusBar1.Items.Add(timeInfo);
            Ellipse ell = new Ellipse();
            ell.HorizontalAlignment = HorizontalAlignment.Right;
            ell.VerticalAlignment = VerticalAlignment.Center;
            ell.Width = 12;
            ell.Height = 12;
            ell.Fill = System.Windows.Media.Brushes.Blue;
            da.AutoReverse = false;
            statusBar1.Items.Add(ell);
            TextBlock statusInfo = new TextBlock();
            statusInfo.Text = "IDLE";
            statusBar1.Items.Add(statusInfo);
        }

        #region end yaxis max  and yaxis min  //////////////////////////////////////////////////

        /// <summary>
        /// 转速曲线显示的最大的最大值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void yaxis_max_KeyDown(object sender, KeyEventArgs e) {
            // Return and losing focus share yaxis_max_logic. Marking the key handled stops Return
            // from reaching other handlers.
            if (e.Key == Key.Return) {
                yaxis_max_logic();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clamps the chart's upper bound to 1–20000 and falls back to 8000 when the text is not a
        /// number. For example, "50000" becomes 20000 and "abc" becomes 8000. The clamped value is
        /// written back to the box. Nothing happens while no chart exists, and the text is then
        /// left as typed.
        /// </summary>
        private void yaxis_max_logic() {
            if (m_outputChart != null) {
                double value;
                if (double.TryParse(yaxis_max.Text, out value)) {
                    if (value > 20000) {
                        value = 20000;
                    } else if (value < 1) {
                        value = 1;
                    }
                } else {
                    value = 8000;   //限制座椅沙发的最大转速为8000
                }

                yaxis_max.Text = value.ToString();
                m_outputChart.OnSetCurveMaxValue(value);
            }
        }

        /// <summary>
        /// 转速曲线显示的最小值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void yaxis_min_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                yaxis_min_logic();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the lower side is clamped: negative or unparsable text becomes 0. Nothing checks
        /// this bound against the current maximum.
        /// </summary>
        private void yaxis_min_logic() {
            if (m_outputChart != null) {
                double value;
                if (double.TryParse(yaxis_min.Text, out value)) {
                    if (value < 0) {
                        value = 0;
                    }
                } else {
                    value = 0;          //限制座椅沙发的最小值设置为0
                }

                yaxis_min.Text = value.ToString();
                m_outputChart.OnSetCurveMinValue(value);
            }
        }

        private void yaxis_max_LostFocus(object sender, RoutedEventArgs e) {
            yaxis_max_logic();
        }

        private void yaxis_min_LostFocus(object sender, RoutedEventArgs e) {
            yaxis_min_logic();
        }
        #endregion end yaxis max  and yaxis min  //////////////////////////////////////////////////

        #region  New 20170822 OnOff_Test start ///////////////////////////////////////////////
        private void checkBox_EnNewOnOffTest_Click(object sender, RoutedEventArgs e) {
            // The nullable IsChecked is compared with true, so an indeterminate state counts as
            // unchecked.
            bool isSelected = checkBox_EnNewOnOffTest.IsChecked == true;
            if (isSelected) {
                m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn = 0x01;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn = 0x00;
            }
            InitOnOffConfig(isSelected);
        }

        /// <summary>
        /// The five parameter boxes follow the checkbox. When a device is found and the test is
        /// enabled, only the on/off test button is active and Debug and StartBw are disabled. In
        /// every other case the test button is off, and Debug and StartBw follow m_bFindDev. The
        /// method always returns true.
        /// </summary>
        private bool InitOnOffConfig(bool bChecked) {
            textBox_StartDuty.IsEnabled = bChecked;
            textBox_StopDuty.IsEnabled = bChecked;
            textBox_StartDurationTime.IsEnabled = bChecked;
            textBox_StopDurationTime.IsEnabled = bChecked;
            textBox_TotalOnOffCnt.IsEnabled = bChecked;

            if (m_bFindDev == true && bChecked == true) {
                btn_OnOffTest.IsEnabled = true;
                btnDebug.IsEnabled = false;
                btnStartBw.IsEnabled = false;
            } else {
                btn_OnOffTest.IsEnabled = false;
                if (m_bFindDev == true) {
                    btnDebug.IsEnabled = true;
                    btnStartBw.IsEnabled = true;
                } else {
                    btnDebug.IsEnabled = m_bFindDev;
                    btnStartBw.IsEnabled = m_bFindDev;
                }
            }
            return true;
        }

        private void checkBox_DirSwitch_Checked(object sender, RoutedEventArgs e) {
            // Stores the direction-switch choice as 0x01 or 0x00 in the on/off test config.
            bool bChecked = (checkBox_DirSwitch.IsChecked == true);
            if (bChecked) {
                m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch = 0x01;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch = 0x00;
            }
        }

        /// <summary>
        /// byte.TryParse accepts 0–255 only. Values above 100 become 100, and unparsable text, such
        /// as "-5" or "300", also becomes 100. For example, "150" is stored and shown as 100.
        /// </summary>
        private void textBox_StartDuty_LostFocus(object sender, RoutedEventArgs e) {
            byte byValueText;
            if (byte.TryParse(textBox_StartDuty.Text, out byValueText)) {
                if (byValueText > 100 || byValueText < 0) {
                    byValueText = 100;
                }
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = byValueText;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = 100;
            }
            textBox_StartDuty.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty.ToString();
        }

        /// <summary>
        /// Any value from 0 to 255 is kept. Text that does not parse as a byte, such as "300" or
        /// "", is stored as 5.
        /// </summary>
        private void textBox_StartDurationTime_LostFocus(object sender, RoutedEventArgs e) {
            byte byValueText;
            if (byte.TryParse(textBox_StartDurationTime.Text, out byValueText)) {
                if (byValueText < 0) {
                    byValueText = 5;
                }
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = byValueText;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = 5;
            }
            textBox_StartDurationTime.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration.ToString();
        }

        /// <summary>
        /// Out-of-range duty falls to 0 rather than 100. For example, "150" and "x" are both stored
        /// as 0.
        /// </summary>
        private void textBox_StopDuty_LostFocus(object sender, RoutedEventArgs e) {
            byte byValueText;
            if (byte.TryParse(textBox_StopDuty.Text, out byValueText)) {
                if (byValueText > 100 || byValueText < 0) {
                    byValueText = 0;
                }
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = byValueText;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = 0;
            }
            textBox_StopDuty.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty.ToString();
        }

        /// <summary>
        /// Uses the same rule as the start duration: 0–255 is kept and anything else is stored as
        /// 5.
        /// </summary>
        private void textBox_StopDurationTime_LostFocus(object sender, RoutedEventArgs e) {
            byte byValueText;
            if (byte.TryParse(textBox_StopDurationTime.Text, out byValueText)) {
                if (byValueText < 0) {
                    byValueText = 5;
                }
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = byValueText;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = 5;
            }
            textBox_StopDurationTime.Text = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration.ToString();
        }

        /// <summary>
        /// The field is parsed as ushort, so 0–65535 is valid. Zero and unparsable text both become
        /// 500, and so does "70000", because it overflows the parse.
        /// </summary>
        private void textBox_TotalOnOffCnt_LostFocus(object sender, RoutedEventArgs e) {
            ushort byValueText;
            if (ushort.TryParse(textBox_TotalOnOffCnt.Text, out byValueText)) {
                if (byValueText <= 0) {
                    byValueText = 500;
                }
                m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = byValueText;
            } else {
                m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = 500;
            }
            textBox_TotalOnOffCnt.Text = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt.ToString();
        }
        #endregion  New 20170822 OnOff_Test end //////////////////////////////////////////////

        /// <summary>
        /// The two radio buttons store the hall-plate choice as 0 or 1. Only the Checked events are
        /// handled, since checking one radio button of a group clears the other.
        /// </summary>
        private void radioBtn_HallPlateDis_Checked(object sender, RoutedEventArgs e) {
            m_sMotorParamCfg.m_sHallCfg.iHallPlate = 0;
        }

        private void radioBtn_HallPlateEn_Checked(object sender, RoutedEventArgs e) {
            m_sMotorParamCfg.m_sHallCfg.iHallPlate = 1;
        }

        /// <summary>
        /// Moving focus to mainGrid first takes keyboard focus off the box. Then the minimum is
        /// recalculated, the curve is redrawn and CloseRPMCaculation is called with
        /// g_spdInputValue, in that order.
        /// </summary>
        private void Spd_Min_TextBox_LostFocus(object sender, RoutedEventArgs e) {
            mainGrid.Focus();
            Spd_Min_Cacul_Logic();
            BeginDrawCurve();
            CloseRPMCaculation(g_spdInputValue);
        }

        /// <summary>
        /// Same sequence as the minimum field, but it recalculates the maximum speed.
        /// </summary>
        private void Spd_Max_TextBox_LostFocus(object sender, RoutedEventArgs e) {
            mainGrid.Focus();
            Spd_Max_Cacul_Logic();
            BeginDrawCurve();
            CloseRPMCaculation(g_spdInputValue);
        }

        /// <summary>
        /// Keeps the two verify options mutually exclusive. The null check covers a Checked event
        /// raised while the window is still loading, before checkBox_Vertify_ccfg2 has been
        /// created.
        /// </summary>
        private void checkBox_Vertify_ccfg1_Checked(object sender, RoutedEventArgs e) {
            if (checkBox_Vertify_ccfg2 == null) {
                e.Handled = true;
                return;
            }
            checkBox_Vertify_ccfg2.IsChecked = false;

        }

        /// <summary>
        /// Clears the other option. Setting IsChecked to false raises Unchecked rather than
        /// Checked, so the two handlers do not call each other in a loop.
        /// </summary>
        private void checkBox_Vertify_ccfg2_Checked(object sender, RoutedEventArgs e) {
            checkBox_Vertify_ccfg1.IsChecked = false;
        }

    }
}
