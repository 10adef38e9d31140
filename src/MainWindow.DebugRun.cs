/*
 * Drives a debug run of the motor-driver devices listed in m_DevList and an optional repeated
 * on/off test. ExecuteDebugOpt first has InitParamBeforeDebug fill the shared 23-entry table
 * sPreReg. For each device it then sets the I2C address, copies slices of sPreReg into sPreCcfgReg
 * and sends them through DLL_FT8215CmdPassThrough, checks the link with GetCommStatus, reports
 * progress in a rebuilt status bar and starts the background worker. Every pass-through call is
 * preceded by DLL_GPLB32SetOptType, and sPreCcfgReg's count and arrays are rewritten before each
 * call because the calls share that one structure. For the on/off test, DispatcherThread polls
 * m_bStartFlag and m_bStopFlag, the tick handlers flip those flags, and the done count is shown
 * through UpdateCnt on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
          /// <summary>
          /// Returns 0 on success. It returns 1 when parameter setup fails, when a device is not
          /// ready or when the link stays in status 1. It returns 2 when setting the access type
          /// fails or when clearing bit 0 of register 0x04 fails. Pass-through and status errors
          /// are returned as received. A `break` leaves the device loop with the current i32Ret,
          /// which is returned at the end, while a `return` inside the loop skips any remaining
          /// devices.
          /// </summary>
          private int ExecuteDebugOpt()
		{	uint tmp = 0;
			int i32Ret = 1;
			bool bRetBl=false;
			// Must run first, because every later write copies its addresses and values out of
			// sPreReg, which this call fills.
			i32Ret = InitParamBeforeDebug();
			if (0 != i32Ret) return i32Ret;
			Ellipse ellipse1;
			{
			
            // The bar is rebuilt on each run, and the order of Add calls fixes the indexes: two
            // labels, the time label and value, the ellipse, "Running..." and the progress bar at
            // index 6, which the later GetItemAt(6) calls depend on.
            statusBar1.Items.Clear();
			
            TextBlock textBlock1 = new TextBlock();
            textBlock1.Text = "Device:";
            textBlock1.Width = 50;
            textBlock1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
           
            statusBar1.Items.Add(textBlock1);
			
            TextBlock textBlock2 = new TextBlock();
            textBlock2.Text = "Debugging...";
            textBlock2.Width = 80;
            textBlock2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            textBlock2.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            statusBar1.Items.Add(textBlock2);
			
            TextBlock textBlock3 = new TextBlock();
            textBlock3.Text = "Elaps Time:";
            textBlock3.Width = 80;
            statusBar1.Items.Add(textBlock3);

            TextBlock textBlock4 = new TextBlock();
            textBlock4.Text = "00:00:00";
            textBlock4.Width = 80;
            statusBar1.Items.Add(textBlock4);
			
			
            ellipse1 = new Ellipse();
            ellipse1.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            ellipse1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            ellipse1.Width = 12;
            ellipse1.Height = 12;
            ellipse1.Fill = System.Windows.Media.Brushes.YellowGreen;
            statusBar1.Items.Add(ellipse1);
			
            TextBlock textBlock5 = new TextBlock();
            textBlock5.Text = "Running...";
            textBlock5.Width = 80;
            statusBar1.Items.Add(textBlock5);
            
			ProgressBar progressBar1 = new ProgressBar();
            progressBar1.Width = 480;
            progressBar1.Height = 20;
            // With only a target value given, the animation runs from the bar's current value (0
            // for a new bar) to 20 in one second.
            progressBar1.BeginAnimation(ProgressBar.ValueProperty, new DoubleAnimation(20.0, new Duration(TimeSpan.FromSeconds(1.0))));
            ToolTip toolTip = new ToolTip();
            toolTip.Content = "downloading: 20%";
            progressBar1.ToolTip = toolTip;
            statusBar1.Items.Add(progressBar1);

			
			}
			// With a zero fault byte, GetFaultStringByIndex only resets the indicators to gray and
			// leaves the builder empty, so the box reads "0x00".
			m_byFaultStatus = 0;
			this.textBox_FaultStatus.Text = "0x" + m_byFaultStatus.ToString("X2");
			StringBuilder stringBuilderFault;
		    stringBuilderFault = new System.Text.StringBuilder();
            stringBuilderFault.Capacity = 30;
           
            GetFaultStringByIndex(stringBuilderFault, m_byFaultStatus);
			SurspendReadThread();
            
    		int i;
			i32OptVal = 0;
			// Each device in turn gets its own address set, register writes and link check; any
			// failure stops the loop for every device after it.
			for (i = 0; i < m_DevList.Count; i++)
			{
				String strDevSN = m_DevList.ElementAt(i).m_strDevSN;
			
				// A device that ended an earlier task is moved back to ready, and any other
				// non-ready state aborts the whole run with 1.
				if(m_DevList.ElementAt(i).DevWorkState == CDevListItemData.WORKER_STATE.WS_ENDEDTASK)
					m_DevList.ElementAt(i).DevWorkState = CDevListItemData.WORKER_STATE.WS_READY;
				if (m_DevList.ElementAt(i).DevWorkState != CDevListItemData.WORKER_STATE.WS_READY) return 1;

				m_dwOkFailFlag = 0;
				dtBeginTime = DateTime.Now;
				// Writes the address typed in textBox_SetI2CAddr to the device; a nonzero result
				// leaves the loop and is returned.
				i32Ret = SetCurrentDevID();
				if (i32Ret != 0)
				{
					break;
				}
				//keep reading, reserved 
				sPreCcfgReg.byRegisterNum = 1;
				// Entry 12 holds address 0x04 in the table InitParamBeforeDebug builds, so this
				// one-register write sends 0x04's value first.
				sPreCcfgReg.adwRegAdd[0] = sPreReg.adwRegAdd[12];
				sPreCcfgReg.adwRegVal[0] = sPreReg.adwRegVal[12];
				unsafe
				{
					Byte byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C, byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
					bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
					if (!bRetBl)
					{
						i32Ret = 2;
						break;
					}
					// In this code, mode 1 is used where the values were prepared beforehand, and
					// mode 0 where adwRegVal is read back and used after the call.
					i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
					if(i32Ret!=0)
					{
						break;
					}
					
						byOptType = 4; byAccType = 19;
						bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
						if (!bRetBl)
						{
							i32Ret = 2;
							break;
						}
                    int K;
				    // Up to three link checks are made. Status 0 leaves the loop at once. On the
				    // second pass (K == 1) an address scan runs, and if status is still 1 after
				    // the scan the method returns 1. For example, status 1 at K = 0 and status 1
				    // again after the scan at K = 1 gives a return of 1.
				    for (K = 0; K < 3; K++)
                    {
                        // Once stopFlags is set, only entry 11 (address 0x02) is resent; otherwise
                        // the first eleven entries, addresses 0x87 upward, are written.
                        if (stopFlags)
                        {
                            sPreCcfgReg_1.byRegisterNum = 1;
                            sPreCcfgReg_1.adwRegAdd[0] = sPreReg.adwRegAdd[11];
                            sPreCcfgReg_1.adwRegVal[0] = sPreReg.adwRegVal[11];
                            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg_1);
                        }
                        else
                        {
                            sPreReg.byRegisterNum = 11;
                            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreReg);
                        }
				        // OR-ing keeps any nonzero code from either the write or the status query,
				        // so one test catches both, although the combined value may mix the two
				        // codes' bits.
				        i32Ret |= GetCommStatus();
					    if (0 != i32Ret)
					    {   
							string strName = "usb communication fail";
					        // When m_isExitMsgBoxAuto is set, the native box closes by itself
					        // after AUTO_EXIT_MSG_BOX_TIME instead of waiting for the user.
					        if (m_isExitMsgBoxAuto)
					        {
								MessageBoxTimeoutA( (IntPtr)0, strName,"EDO",0,0,AUTO_EXIT_MSG_BOX_TIME);
					        }
					        else
					        {
						        MessageBox.Show(strName, "EDO");
					        }
						    // Setting m_bCanceled also stops the on/off cycle, since the tick
						    // handlers and DispatcherThread check it before going on.
						    if (m_bIsFaultStop) 
							    m_bCanceled = true;
						    return i32Ret;
					    }
					    if (1 == m_byCommunicationStatus)
					    {
                            if (K == 1)
                            {
                                i32Ret = ScanI2CAddrDevID();
                                if (0 != i32Ret)
                                {
                                    string strName = "usb communication fail";
                                    if (m_isExitMsgBoxAuto)
                                    {
                                        MessageBoxTimeoutA((IntPtr)0, strName, "EDO Scan", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                                    }
                                    else
                                    {
                                        MessageBox.Show(strName, "EDO Scan");
                                    }
                                    if (m_bIsFaultStop)
                                        m_bCanceled = true;
                                    return i32Ret;
                                }
                                if (1 == m_byCommunicationStatus)
                                {
                                    return 1;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                        
					}
					// Reached after all three passes or after an early break, so a status still at
					// 1 here means the link never came up.
					if (1 == m_byCommunicationStatus)
					{
						return 1;
					}
					{
                    // Progress moves to 70% only after the link check has passed.
                    ProgressBar progressBar1 = (ProgressBar)(statusBar1.Items.GetItemAt(6));
                    progressBar1.BeginAnimation(ProgressBar.ValueProperty, new DoubleAnimation(70.0, new Duration(TimeSpan.FromSeconds(1.0))));
                    ToolTip toolTip = new ToolTip();
                    toolTip.Content = "downloading:70%";
                    progressBar1.ToolTip = toolTip;
                    statusBar1.Items.Refresh();
				    }
					// Writes entries 11 and 12 (addresses 0x02 and 0x04) in one call; index_0x4 is
					// not read anywhere after it is set.
					if (!stopFlags)
					{
                        sPreCcfgReg.byRegisterNum = 2;
                        sPreReg.byRegisterNum = 23;
                        byte index_0x4 = 0;
                        for (K = 0; K < sPreCcfgReg.byRegisterNum; K++)
                        {
                            sPreCcfgReg.adwRegAdd[K] = sPreReg.adwRegAdd[11 + K];
                            sPreCcfgReg.adwRegVal[K] = sPreReg.adwRegVal[11 + K];
                        }
                        byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C; byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
                        bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                        if (!bRetBl)
                        {
                            i32Ret = 2;
                            break;
                        }
                        // While the background worker from an earlier run is still busy,
                        // _sTotalStepCnt is zeroed and the thread waits 10 ms before the same
                        // write.
                        if (!bw.IsBusy)
			            {
                            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
                        }
                        else
                        {
                            DllInterface._sTotalStepCnt = 0;
                            System.Threading.Thread.Sleep(10);
                            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
                        }
                      
					    if (i32Ret != 0)
					    {
						    break;
					    }
					}
					{
                    ProgressBar progressBar1 = (ProgressBar)(statusBar1.Items.GetItemAt(6));
                    progressBar1.BeginAnimation(ProgressBar.ValueProperty, new DoubleAnimation(90.0, new Duration(TimeSpan.FromSeconds(1.0))));
                    ToolTip toolTip = new ToolTip();
                    toolTip.Content = "downloading:90%";
                    progressBar1.ToolTip = toolTip;
                    statusBar1.Items.Refresh();
				    }
					// The access type is switched again before the block writes below, and a
					// failure leaves the device loop with 2.
					byOptType = 19; byAccType = 19;
					bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
					if (!bRetBl)
					{
							i32Ret = 2;
							break;
					}
					if (!stopFlags)
					{
						//torque switch, F2 DPWM2 EN: Activate the frequency doubling feature	for Q2，config the f2
                        sPreCcfgReg.byRegisterNum = 7;
                        sPreReg.byRegisterNum = 23;
                        for (K = 0; K < sPreCcfgReg.byRegisterNum; K++)
                        {
                            sPreCcfgReg.adwRegAdd[K] = sPreReg.adwRegAdd[13 + K];
                            sPreCcfgReg.adwRegVal[K] = sPreReg.adwRegVal[13 + K];
                        }
					    i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
					    if (i32Ret != 0)
					    {
						    break;
						    }
                        // Read-modify-write of register 0x84: bit 5 is cleared with 0xDF, then
                        // iHallPlate is shifted into bit 5. For example, a read of 0xFF with
                        // iHallPlate 0 gives 0xDF, and with 1 gives 0xFF. A value of 2 would land
                        // in bit 6 instead.
                        if (radioBtn_StallDis.IsChecked == true)
					    {
						    sPreCcfgReg.byRegisterNum = 1;
	                        sPreCcfgReg.adwRegAdd[0] = (uint)(0x84);
						    i32Ret = DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreCcfgReg);
						    if (i32Ret != 0)
						    {
							    break;
						    }
						    byte valArray = (byte)(sPreCcfgReg.adwRegVal[0] & 0xDF);
                            valArray |= (byte)(m_sMotorParamCfg.m_sHallCfg.iHallPlate << 0x05);

                            sPreCcfgReg.adwRegVal[0] = valArray;                       
						    i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
						    if (i32Ret != 0)
						    {
							    break;
						    }
					    }

					    // Reads the current values at the addresses of entries 20 and 21 (0x85 and
					    // 0x86), so the merge below can keep device bits alongside the table
					    // values.
					    sPreCcfgReg.byRegisterNum = 2;
					    sPreCcfgReg.adwRegAdd[0] = sPreReg.adwRegAdd[20];
					    sPreCcfgReg.adwRegAdd[1] = sPreReg.adwRegAdd[21];
						i32Ret = DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreCcfgReg);
						if (i32Ret != 0)
						{
							break;
						}
						// In InnerMode with bEnHallWrite, 0x85 comes from text_0x85 when its box
						// is ticked, or else from the table, and 0x86 comes straight from the
						// table. Without bEnHallWrite, 0x85 is the table OR the read value, and
						// 0x86 takes the table's bits 1 to 7 plus the device's bit 0. For example,
						// table 0x12 and read 0x05 give 0x13.
						if (InnerMode)  
					    {
                            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.bEnHallWrite)
					        {
							
							    if (checkBox_0x85.IsChecked == true)
							    {
								    string strtmp = text_0x85.Text;
								    // The text is parsed as hexadecimal; empty or non-hex text, or
								    // a value above FF, makes Convert.ToByte throw out of this
								    // method.
								    tmp = Convert.ToByte(strtmp, 0x10);
								    sPreCcfgReg.adwRegVal[0] = tmp;
							    }
							    else
							    {
								    sPreCcfgReg.adwRegVal[0] = sPreReg.adwRegVal[20];
							    }
						    }
						    else
						    {
							    sPreCcfgReg.adwRegVal[0] = (uint)((sPreReg.adwRegVal[20]) | sPreCcfgReg.adwRegVal[0]);
						    }

						    if (!m_sMotorParamCfg.m_sFGRDParamHwCfg.bEnHallWrite)
                            {
                                sPreCcfgReg.adwRegVal[1] = (uint)(((sPreReg.adwRegVal[21]) & 0xFE) | (sPreCcfgReg.adwRegVal[1] & 0x01));//追加0x85 bit0 的原值，以便实现兼容。
						    }
						    else
						    {
							    sPreCcfgReg.adwRegVal[1] = (uint)(sPreReg.adwRegVal[21]);
						    }
					    }
					    else
					    {
						    // Outside InnerMode, 0x86 has bit 3 of the read value cleared before
						    // the table is OR-ed in, so bit 3 comes from the table alone. For
						    // example, read 0x0C and table 0x01 give 0x04 | 0x01 = 0x05.
						    sPreCcfgReg.adwRegVal[0] = (uint)((sPreReg.adwRegVal[20])|sPreCcfgReg.adwRegVal[0]);

						    //fg bit
                            sPreCcfgReg.adwRegVal[1] &= 0xF7;
						    sPreCcfgReg.adwRegVal[1] = (uint)((sPreReg.adwRegVal[21]) | sPreCcfgReg.adwRegVal[1]);
					    }
					   
					    // Stores the merged values back into sPreReg, so entries 20 and 21 hold
					    // what was actually sent.
					    sPreReg.adwRegVal[20] = sPreCcfgReg.adwRegVal[0];
					    sPreReg.adwRegVal[21] = sPreCcfgReg.adwRegVal[1];
					    
					    i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
					    if (i32Ret != 0)
					    {
						    break;
						    }

					}


					// When bySpeedMod is not 1, register 0x04 is read and written back with bit 0
					// set; (x & ~1) | 1 equals x | 1, so 0x10 becomes 0x11. If setting the access
					// type fails, i32Ret is 2 and no read or write is made.
					byte bytetmp=1;
					byte speedType = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod;
					if(speedType != 1)
					{
						sPreCcfgReg.byRegisterNum = 1;
						sPreCcfgReg.adwRegAdd[0] = (uint)(0x4);
						sPreCcfgReg.adwRegVal[0] = 0;	
						bytetmp = 0;
						
						byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C; byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
						bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
						i32Ret = bRetBl ? DllInterface.DLL_FT8215CmdPassThrough(0, ref sPreCcfgReg) : 2;
						bytetmp = (byte)(sPreCcfgReg.adwRegVal[0]);
						sPreCcfgReg.adwRegVal[0] = (uint)((bytetmp & (~1)) | 1);
						// The write is sent only if the read succeeded; any failure in this step
						// shows a warning and returns 2 at once.
						if (i32Ret == 0)
							i32Ret = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
						
						if (i32Ret != 0)
						{
                            MessageBox.Show("clear override fail..", "Warring", MessageBoxButton.OK);
							return 2;
						}
					}

					{
                    ProgressBar progressBar1 = (ProgressBar)(statusBar1.Items.GetItemAt(6));
                    progressBar1.BeginAnimation(ProgressBar.ValueProperty, new DoubleAnimation(100.0, new Duration(TimeSpan.FromSeconds(1.0))));
                    ToolTip toolTip = new ToolTip();
                    toolTip.Content = "100%, write register completely";
                    progressBar1.ToolTip = toolTip;
                    statusBar1.Items.Refresh();
				    }

					// The worker is started with i32OptVal (0 here) only when it is idle, so a run
					// that is still going is not started twice.
					m_byFaultStatus = 0;
				    DllInterface._sTotalStepCnt = 1;
					if (!bw.IsBusy)
					{
						 timer.Start();
                    	 bw.RunWorkerAsync(i32OptVal);
					}

                            // Both animations fade opacity from 1 to 0 in 0.5 s and reverse
                            // forever, giving one blink per second. Only the status LED storyboard
                            // is begun here, and it is controllable and replaces any animation
                            // already running on StatusLed.
                            da = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(.5)));
                            da.Name = "ani";
                            da.AutoReverse = true;
                            da.RepeatBehavior = RepeatBehavior.Forever;
                            myStoryboard = new Storyboard();
							myStoryboard.Children.Add(da);
                            Storyboard.SetTargetProperty(da, new PropertyPath(Ellipse.OpacityProperty));

                            daStatusLed = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(.5)));
                            daStatusLed.Name = "ani";
                            daStatusLed.AutoReverse = true;
                            daStatusLed.RepeatBehavior = RepeatBehavior.Forever;
                            myStaustStoryboard = new Storyboard();
                            myStaustStoryboard.Children.Add(daStatusLed);
                            Storyboard.SetTargetName(daStatusLed, StatusLed.Name);
                            Storyboard.SetTargetProperty(daStatusLed, new PropertyPath(Ellipse.OpacityProperty));
                            myStaustStoryboard.Begin(StatusLed, HandoffBehavior.SnapshotAndReplace, true);
				}
			}
			return i32Ret;
		}
		/// <summary>
		/// Queries the link through GetCommStatusCmd. When the status is 0, it shows the slave ID
		/// the device reported as "0x" plus two hex digits, for example 0x5A gives "0x5A".
		/// SetCurrentDevID can parse that text back, since base-16 Convert.ToByte accepts the 0x
		/// prefix.
		/// </summary>
		private int GetCommStatus()
		{
			int i32Ret = 0;
			m_byCommunicationStatus = 0;
			i32Ret = GetCommStatusCmd();
			if (0 != i32Ret)
			{
				return i32Ret;
			}

			if (0 == m_byCommunicationStatus)// i2c ok,
			{
                byte i2cAddrDevID = m_bySlaveId;	
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = (byte)((i2cAddrDevID) & 0xff);
				string tmpStr = string.Format("0x{0:X2}", m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId); 
				textBox_SetI2CAddr.Text = tmpStr;
			}
			return i32Ret;
		}
		/// <summary>
		/// Uses a private S_PreReg with its own MAX_REG_NUM arrays, so the shared tables are left
		/// untouched. After the mode-3 call, slot 0 of the reply is the slave ID and slot 1 is the
		/// communication status. On a failed call the status stays at the 0 set above, so callers
		/// must test the return code first.
		/// </summary>
		private int GetCommStatusCmd() 
		{	
			int i32Ret = 0;
			m_byCommunicationStatus = 0;
			DllInterface.S_PreReg sSetParam1;
            sSetParam1 = new DllInterface.S_PreReg();
            sSetParam1.adwRegAdd = new uint[DllInterface.MAX_REG_NUM]; 
            sSetParam1.adwRegVal = new uint[DllInterface.MAX_REG_NUM]; 
			sSetParam1.byRegisterNum = 2;
			byte byOptType = 4, byAccType = 5;
			bool bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
			if (!bRetBl)
			{
				i32Ret = 2;
				return i32Ret;
			}
			sSetParam1.adwRegVal[0] = 4;
			sSetParam1.adwRegVal[1] = 1;
            i32Ret = DllInterface.DLL_FT8215CmdPassThrough(3, ref sSetParam1);
			if (i32Ret != 0)
			{
				return i32Ret;
			}

			m_bySlaveId = (byte)sSetParam1.adwRegVal[0];
			m_byCommunicationStatus = (byte)(sSetParam1.adwRegVal[1]);
			return i32Ret;
		}
		/// <summary>
		/// Returns 1 if CalculateEfuseParam rejects the UI values, and 0 otherwise. It maps the 23
		/// entries to these addresses: 0-10 to 0x87+K, 11 to 0x02, 12 to 0x04, 13-19 to 0xE0-0xE6,
		/// 20-21 to 0x85-0x86 and 22 to 0xF9. Each value comes from m_byEfuseArr at the same index.
		/// </summary>
		private int InitParamBeforeDebug()
		{
            //check if config correct
			ConverUIToParam();
			if (!CalculateEfuseParam()) return 1;
			int K = 0;  
			
			sPreReg.byRegisterNum = 23;
			byte adwRegAdd = 0x00;
			// InnerMode always forces the first branch, so every entry including 13-19 and 22 is
			// filled.
			if (InnerMode) {
				isTestBuildEFuse = false;
			}
			for (K = 0; K < sPreReg.byRegisterNum; K++)
			{
				// In the other branch, entries 13-19 and 22 are skipped, so they keep whatever
				// address and value an earlier call left.
				if (!isTestBuildEFuse) // 不烧录Efuse
				{
					if (K <= 10)
					{
						sPreReg.adwRegAdd[K] = (uint)((0x87) + K); //0x87-0x90
						sPreReg.adwRegVal[K] = m_byEfuseArr[K];
						
					}
					else
					{
						switch (K) {
							case 0x0B:
								adwRegAdd = 0x02;
								sPreReg.adwRegAdd[K] = adwRegAdd;
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							case 0x0C:  //0x04
								// K is always 12 in this case, so the offset is 0 and the address
								// is exactly 0x04.
								int index_0x4 = K - 0x0C;
								sPreReg.adwRegAdd[K] = (uint)(0x04 + index_0x4);
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							case 20: 	//0x85
							case 21:    //0x86
								int index_0x85 = K - 20;
								sPreReg.adwRegAdd[K] =(uint)( 0x85 + index_0x85);
                                sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							case 22:   //0xF9
								adwRegAdd = 0xF9;
								sPreReg.adwRegAdd[K] = adwRegAdd;
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							default:  //0xE0-0xE6
								int tmp = K - 13;
								sPreReg.adwRegAdd[K] = (uint)((0xE0) + tmp);  
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
						}
					}
				}
				else //烧值
				{
					if (K <= 10)
					{
						sPreReg.adwRegAdd[K] = (uint)((0x87) + K); //0x87-0x90
						sPreReg.adwRegVal[K] = m_byEfuseArr[K];						
					}
					else
					{
						switch (K) {
							case 0x0B:
								adwRegAdd = 0x02;
								sPreReg.adwRegAdd[K] = adwRegAdd;
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							case 0x0C:  //0x04
								int index_0x4 = K - 0x0C;
								sPreReg.adwRegAdd[K] = (uint)(0x04 + index_0x4);
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							case 20: 	//0x85
							case 21:    //0x86
								int index_0x85 = K - 20;
								sPreReg.adwRegAdd[K] = (uint)(0x85 + index_0x85);
								sPreReg.adwRegVal[K] = m_byEfuseArr[K];
								break;
							case 22:   //0xF9
								continue;
							default:
								break;						
						}
				   }
				}
			}
            OutputDebugString("sPreReg.adwRegVal[21]_777:" + sPreReg.adwRegVal[21]);
			return 0;
		}
		/// <summary>
		/// Returns 1 if the address text is not a valid hex byte (for example "5A" or "0x5A" both
		/// give 0x5A), and 2 if setting the access type fails. Otherwise it returns the mode-4
		/// pass-through result. The request carries the address for 0x36 and the value 5 for 0x37.
		/// </summary>
		private int SetCurrentDevID()
		{   //Set I2C Slave Address EFUSE 设置
			int i32Ret = 0;
			DllInterface.S_PreReg sSetParam1;
            sSetParam1 = new DllInterface.S_PreReg();
            sSetParam1.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sSetParam1.adwRegVal = new uint[DllInterface.MAX_REG_NUM];
			sSetParam1.byRegisterNum = 2;
			//,register init
			sSetParam1.adwRegAdd[0] = 0x36;
			string i2cAddrDevID = this.textBox_SetI2CAddr.Text;	
            Byte i2cAddr;
            try
            {
                i2cAddr = Convert.ToByte(i2cAddrDevID, 0x10);//十六进制
            }
            catch (Exception)
            {
                MessageBox.Show("invalid I2C address.", "Warring", MessageBoxButton.OK);
                return 1;
            }
			sSetParam1.adwRegVal[0] = i2cAddr;
			sSetParam1.adwRegAdd[1] = 0x37;
			sSetParam1.adwRegVal[1] = 5;
			byte byOptType = 4, byAccType = 5;
			bool bRetBl = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
			if (!bRetBl)
			{
				i32Ret = 2;
				return i32Ret;
			}
			i32Ret = DllInterface.DLL_FT8215CmdPassThrough(4, ref sSetParam1);	
			return i32Ret;
		}

		/// <summary>
		/// Masks the index to its low three bits, so each of the 8 possible values has a name; for
		/// example 0x0E becomes 6, "RUNNING". The builder's old content is replaced rather than
		/// appended to, and the result is always true.
		/// </summary>
		private bool GetMotorStatusByIndex(StringBuilder  strBuildTmp, byte byIndex) 
		{
			string strBefore = strBuildTmp.ToString();

			string strMotorStatusIn = strBuildTmp.ToString();
			byIndex &= 0x07;
			switch (byIndex)
			{
				case 0:strMotorStatusIn = "IDLE"; 
					break;
				case 1:strMotorStatusIn = "INITIAL"; 
					break;
				case 2:strMotorStatusIn = "ISD"; 
					break;
				case 3:strMotorStatusIn = "LOCATE";
					break;
				case 4:strMotorStatusIn = "WAIT"; 
					break;
				case 5:strMotorStatusIn = "START"; 
					break;
				case 6:strMotorStatusIn = "RUNNING"; 
					break;
				case 7:strMotorStatusIn = "FAULT"; 
					break;
			}
			int iLenSelected = strBefore.Length;
			if(iLenSelected>0)
				strBuildTmp.Remove(0, iLenSelected);
			strBuildTmp.Append(strMotorStatusIn);
			return true;
		}
		/// <summary>
		/// Resets all seven fault indicators to gray; GetFaultStringByIndex relies on this before
		/// it marks the active ones red.
		/// </summary>
		private void InitStautsDisplay()
		{
			ellipse_LCPV.Fill = Brushes.LightGray;
            ellipse_LCPU.Fill = Brushes.LightGray;
            ellipse_Stall0.Fill = Brushes.LightGray;
            ellipse_UVLO.Fill = Brushes.LightGray;

            ellipse_OVP.Fill = Brushes.LightGray;
            ellipse_TSD0.Fill = Brushes.LightGray;
            ellipse_OCP.Fill = Brushes.LightGray;
		}
		private void InitStautsDisplay2()
		{
		}

		/// <summary>
		/// Checks bits 0 to 6. Each set bit appends its name to the builder with no separator and
		/// turns its indicator red, and bit 7 is ignored. For example, 0x05 appends "OCPOVP" and
		/// lights OCP and OVP. An index of 0 returns after the reset with nothing appended.
		/// </summary>
		private bool GetFaultStringByIndex(StringBuilder strBuildTmp, byte byIndex) 
		{
            string strBefore = strBuildTmp.ToString();
			int k=0;
			byte tmp = 0;
			 InitStautsDisplay();
			 if (byIndex == 0) return true;
			 for (k = 0; k < 7; k++)
            {
                tmp = (byte)((byIndex) & (byte)(1 << k));
                OutputDebugString("byVal:" + tmp);
                if (tmp > 0)
                {
                    switch (k)
                    {
                        case 0: strBefore += "OCP"; 
							strBuildTmp.Append("OCP");
                            ellipse_OCP.Fill = Brushes.Red;
                            break;
                        case 1: strBefore += "TSD"; strBuildTmp.Append("TSD");
                            ellipse_TSD0.Fill = Brushes.Red;
                            break;
                        case 2: strBefore += "OVP"; strBuildTmp.Append("OVP");
                            ellipse_OVP.Fill = Brushes.Red;
                            break;
                        case 3: strBefore += "UVLO"; strBuildTmp.Append("UVLO");
                            ellipse_UVLO.Fill = Brushes.Red;
                            break;
                        case 4: strBefore += "Stall"; strBuildTmp.Append("Stall");
                            ellipse_Stall0.Fill = Brushes.Red;
                            break;
                        case 5: strBefore += "LCPU"; strBuildTmp.Append("LCPU");
                            ellipse_LCPU.Fill = Brushes.Red;
                            break;
                        case 6: strBefore += "LCPV"; strBuildTmp.Append("LCPV");
                            ellipse_LCPV.Fill = Brushes.Red;
                            break;
                    }
                }
            }
            return true;
        }
		/// <summary>
		/// Stops the speed chart and sets stopFlags before stopping, so a later ExecuteDebugOpt
		/// sends only entry 11 in its link loop and skips the block writes.
		/// </summary>
		private void btnStartBw_Click(object sender, RoutedEventArgs e)
		{
			if (m_outputChart != null)
			{
				m_outputChart.StopDrawingSpeedCurve();
			}
				
			stopFlags = true;
			StopDebuging();
		}
		/// <summary>
		/// Sets the stop state and breakTheThread first, then aborts CollectPointThread and waits
		/// for it to end before ExecuteStopOperation runs.
		/// </summary>
		private void StopDebuging()
		{
			m_eBtnOptType = MainWindow.E_BtnOptType.eBtn_OPT_STOP;
			breakTheThread = true;
			if (null != CollectPointThread)
			{
				CollectPointThread.Abort();
				CollectPointThread.Join();
			}
			ExecuteStopOperation();
		}
	 
		
		/// <summary>
		/// The bCtrlShow flag sets whether the on/off test checkbox is enabled. When the test is
		/// enabled in the config (byOnOffTestEn == 1), btnStartBw is set opposite to bCtrlShow and
		/// btnDebug follows it. It always returns true.
		/// </summary>
		bool HandleOnoffDisplay(bool bCtrlShow)
        {
            if (this.checkBox_EnNewOnOffTest.IsChecked == true)
            {
                 InitOnOffConfig(bCtrlShow);
            }
            this.checkBox_EnNewOnOffTest.IsEnabled = bCtrlShow;
            byte bEn_onoff = m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn;
            if (bEn_onoff == 1)
            {
                this.btnStartBw.IsEnabled = !bCtrlShow;
                this.btnDebug.IsEnabled = bCtrlShow;
            }
            return true;
        }

		  /// <summary>
		  /// Ends the on phase by setting the speed to the stop duty, cancelling the worker and,
		  /// unless canceled, rerunning the debug operation. Clearing m_bStartFlag then lets
		  /// DispatcherThread leave its on-wait loop.
		  /// </summary>
		  private void timer_OnTick(object sender, EventArgs e) 
		  {
             //repeat the the driver config
			byte ctrl;
			ctrl = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
			m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = ctrl;
			CancelBackWorker();
			
			if (!m_bCanceled)
				ExecuteDebugOperation();
			m_bStartFlag = false;
			m_bStopFlag = true;
			OutputDebugString("start");
		  }
		  /// <summary>
		  /// Ends the off phase by setting the start duty and rerunning the debug operation, unless
		  /// the test was canceled or the executed count has reached the total. Clearing
		  /// m_bStopFlag releases DispatcherThread's off-wait loop.
		  /// </summary>
		  private void timer_OffTick(object sender, EventArgs e)
		  {
             //repeat the the driver config
			byte ctrl;
			ctrl = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
			m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = ctrl;
			bw.CancelAsync();
			if (!m_bCanceled && m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt != m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt)
				ExecuteDebugOperation();
			m_bStartFlag = true;
			m_bStopFlag = false;
			OutputDebugString("stop");	

            OutputDebugString(this.textBox_DoneCnt.Text);

		  }

          /// <summary>
          /// Runs on the UI thread. When the count reaches the total or the test is marked
          /// finished, it re-enables the setup controls, disables btnDebug and sends the stop duty
          /// once more, so the motor is left stopped.
          /// </summary>
          private void UpdateCnt()
          {
              ushort executenCnt = m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt;

              if (executenCnt == m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt || m_bFinishedTest)
              {    //recover status
                  bool dispatchTrue = true;
                  HandleOnoffDisplay(dispatchTrue);
                  btnDebug.IsEnabled = !dispatchTrue;

                  {//set ctrl to zero， and make it stop first
                      byte ctrl = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
                      m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = ctrl;
                      ExecuteDebugOperation();
                  }

              }
              textBox_DoneCnt.Text = executenCnt.ToString();
          }
		  /// <summary>
		  /// Loops forever on a worker thread. Each cycle records k + 1 as the executed count,
		  /// starts OnTimer once and spins until m_bStartFlag clears, then starts OffTimer and
		  /// spins until m_bStopFlag clears. It then posts UpdateCnt and sleeps 100 ms. With
		  /// wTotalSetCnt 3 the count shows 1, 2, 3, then k equals 3 and the test is marked
		  /// finished.
		  /// </summary>
		  public void DispatcherThread()  
		  {
              while (true)
              {
                  byte OnOffTGL = 0;//0:onstate, 1:off_state
                  byte off_cnt = 0;
                  // Re-read on each outer pass. A total of 0 skips the cycle loop and marks the
                  // test finished at once, and once finished each pass breaks immediately and
                  // sleeps 100 ms.
                  ushort cycle_cnt = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt;
                  int k;
                  for (k = 0; k < cycle_cnt; k++)
                  {
                      if (m_bFinishedTest || m_bCanceled)
                      {
                          break;
                      }

                      OutputDebugString("begin onoff..\r\n");  //run on  
                      // This wait spins without sleeping; OnOffTGL makes sure the timer is started
                      // only on the first pass.
                      while (true)
                      {
                          //start
                          m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt = (ushort)(k + 1);
                          if (OnOffTGL == 0)
                          {
                              OnOffTGL = 1;
                              OnTimer.Start();
                              off_cnt = 0;
                          }
                          if (!m_bStartFlag)// whether stop
                          {
                              //stop ontimer
                              OnTimer.Stop();
                              break;
                          }
                      }

                      if (m_bFinishedTest || m_bCanceled)
                      {
                          break;
                      }

                      //stop the motor
                      while (true)
                      {
                          if (off_cnt == 0)
                          {
                              off_cnt = 1;
                              OffTimer.Start();
                              OnOffTGL = 0;
                          }
                          if (!m_bStopFlag)// whether start
                          {
                              //stop off time
                              OffTimer.Stop();
                              break;
                          }
                      }
                      // The text box belongs to the UI thread, so the update is queued on its
                      // dispatcher without waiting for it to run.
                      textBox_DoneCnt.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateCnt));  //delegate use action of the UpdateCnt
                      Thread.Sleep(100);

                  }

                  if (cycle_cnt == k)
                  {
                      m_bFinishedTest = true;
                      OutputDebugString("finished\r\n");
                  }
                  Thread.Sleep(100);
              }
		  }

        /// <summary>
        /// Unchecks and locks keep-reading before the test, then opens the on/off test display only
        /// when the new on/off test option is checked.
        /// </summary>
        private void btn_OnOffTest_Click(object sender, RoutedEventArgs e)
        {
            checkBox_keepreading.IsChecked = false;
            checkBox_keepreading.IsEnabled = false;

            if (this.checkBox_EnNewOnOffTest.IsChecked == true)
                btn_OnOffTest_Display_Click(sender, e);          
        }
    }
}
