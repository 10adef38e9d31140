/*
 * Holds the main window of a motor-driver debugging tool: startup, loading and saving its
 * configuration, navigation, and shutdown. The constructor builds the chart, config parser, status
 * bar, register and efuse buffers and timers without starting any timer, then enumerates devices.
 * Window_Loaded builds the navigation tree, loads either the saved configuration or built-in
 * defaults into m_sMotorParamCfg, creates the background worker, and hides some controls. Choosing
 * a tree node picks a tab by the node's display name. On close, worker threads and timers are
 * stopped, and the current settings are saved to a fixed file whose path is remembered for the
 * next launch.
 */
#pragma warning disable 1591
namespace Prod_FT1601Debugger
{
    //必须添加
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Diagnostics;
    using System.Windows.Threading;
    using System.Threading;
    using static DllInterface;
    //必须嵌入ZedGraph.dll，这是一个图表控件
    using ZedGraph;

    public partial class MainWindow : Window
    {
        // 设备SN号列表
        List<string> arrDeviceSN = new List<string>();
        /// <summary>
        /// Second serial-number list, kept apart from arrDeviceSN.
        /// </summary>
        List<string> arrPulloutDeviceSN = new List<string>();

        //设备列表
        public List<CDevListItemData> m_DevList = new List<CDevListItemData>();

        //保存端口到设备映射表
        List<S_DevMapInfo> arrPortMapInfo = new List<S_DevMapInfo>();

        //需要UI预置的寄存器，一次下载完成
        S_PreReg sPreReg;
        /// <summary>
        /// Register download buffers; the constructor gives each MAX_REG_NUM address slots and
        /// MAX_REG_NUM value slots.
        /// </summary>
        S_PreReg sPreCcfgReg;
        S_PreReg sPreCcfgReg_1 = new S_PreReg();
        int i32ReadPass = 0;

        /// <summary>
        /// Both status bytes start at zero and are reset again in the constructor.
        /// </summary>
        byte m_byMotorStatus = 0;
        byte m_byFaultStatus = 0;
        //Efuse读出和读入数据存储
        public byte[] m_byEfuseArr = new byte[128];
        public byte[] m_byREfuseArr = new byte[128];
        /// <summary>
        /// Per-entry efuse arrays sized by MAX_EFUSE_NUM; the constructor clears all three.
        /// </summary>
        public byte[] m_byWEfuseBitArr = new byte[DllInterface.MAX_EFUSE_NUM];
        public byte[] m_byREfuseBitArr = new byte[DllInterface.MAX_EFUSE_NUM];
        public byte[] m_byAdminREfuseBitArr = new byte[DllInterface.MAX_EFUSE_NUM];

        /// <summary>
        /// Set to true at the very end of Window_Closing, just before the application shuts down.
        /// </summary>
        bool m_isWindowClosing = false;
        ushort wBinCrc = 0;

        private bool isOPenFile = false;
        private bool isTestBuildEFuse = false;
        private bool stopFlags =false;

        /// <summary>
        /// Copied into mainWindow.Title in Window_Loaded.
        /// </summary>
        string WindowTitle = "FA1611Debugger V1.0.8";
        public bool InnerMode = false;


        /// <summary>
        /// Updated by the tree selection handler with the quoted Name of the previously selected
        /// and newly selected node.
        /// </summary>
        public TextBlock txtOldItem = new TextBlock();
        public TextBlock txtNewItem = new TextBlock();
        /// <summary>
        /// Working copies of single configuration fields, byte or int wide, all starting at zero.
        /// </summary>
        byte m_bySetI2CAddr = 0;
        byte m_byFGRDSel = 0;
        byte m_byHallInv = 0;
        byte m_byBemfHysAdj = 0;
        byte m_bySTADutySel = 0;
        byte m_bySpeedMod = 0;
        byte m_byPwmFPGA = 0;
        byte m_byQuickSta = 0;
        byte m_bySpdLoop = 0;
        byte m_bySpdZoom = 0;
        byte m_bySpd100 = 0;
        byte m_bySpdMin = 0;
        byte m_bySpdMax = 0;
        int m_iKp = 0;
        int m_iKi = 0;
        byte m_byDutyStep = 0;
        byte m_byCurveSel = 0;
        byte m_byPwmOFF = 0;

        byte m_byPwmYOn = 0;
        byte m_byPwmXOn = 0;

        byte m_byPwmY50 = 0;
        byte m_byPwmY75 = 0;
        byte m_byPwmYMax = 0;

        byte m_byXP = 0;
        byte m_byModeSel = 0;
         byte m_byHallInm = 0;
         byte m_byLeadLag = 0;
        byte m_byRiseCfg = 0;
        byte m_byFallCfg = 0;
        byte m_byStaLeadLag = 0;
        byte m_byAutoLeadEn = 0;
        byte m_byAutoLeadAcc = 0;
        byte m_byAutoLeadRange = 0;
        byte m_byAutoLeadStep = 0;
        byte m_byAutoLeadSrc = 0;
        byte m_byAutoLeadWin = 0;

        byte m_byFaultRB = 0;
        byte m_bySlpDis = 0;
        byte m_byLCPDis = 0;
        byte m_byLCPSel = 0;
        byte m_byOcpDis = 0;
        byte m_byTSDDis = 0;
        byte m_byOvpDis = 0;
        byte m_byUVLOThr = 0;
        byte m_byStallDis = 0;
        byte m_byStallThr = 0;
        int m_iSpdCtrl = 0;
        ushort m_wSpdCode = 0;
        ushort m_wPwmFin = 0;
        ushort m_wSpeed = 0;
        byte m_byE0 = 0;
        byte m_byE1 = 0;
        byte m_byE2 = 0;
        byte m_byE3 = 0;
        byte m_byE4 = 0;
        byte m_byE5 = 0;
        byte m_byE6 = 0;

        byte m_byHallExt = 0;
        byte m_byBoot = 0;
        byte m_byDebugCfg = 0;
        byte m_byDebugCT = 0;

        byte m_byLeadSel0 = 0;
        byte m_byLeadSel1 = 0;
        byte m_byLeadSel2 = 0;
        byte m_byLeadSel3 = 0;

        byte m_bySpeedPu = 0;
        byte m_bySpeedPl = 0;
        byte m_bySpeed100En = 0;
        byte m_byDrvMode = 0;
        byte m_byKpiSel = 0;
        byte m_byIsdSel = 0;

        /// <summary>
        /// Single-bit masks where byQn equals 1 shifted left by n; for example byQ3 = 0x08 =
        /// 1&lt;&lt;3 and byQ7 = 0x80 = 1&lt;&lt;7. byQ8 is an int because 0x100 = 256 does not fit
        /// in a byte.
        /// </summary>
        public byte byQ3 = 0x08;
        public byte byQ5 = 0x20;
        public byte byQ4 = 0x10;
        public byte byQ6 = 0x40;
        public byte byQ7 = 0x80;
        public int byQ8 = 0x100;

        bool onlyChangeValue = false;
        double g_spdInputValue = 0;

        //控制状态
        ushort m_wMotorFlag = 0;
        //实时通信状态
        byte m_byCommunicationStatus = 0;
        byte m_bySlaveId = 0;

        /// <summary>
        /// The constructor sets this to 1 just before its EnumDevice call at startup.
        /// </summary>
        int i32DevPlugFlag = 0;
        // 是否探测到设备插入
        bool m_bFindDev = false;

        //连接端口回调
        PFN_GPL32DownloaderCallback pfnStatusCallback = new PFN_GPL32DownloaderCallback(DllInterface._DeviceStatusCallback);

        // 开启调试的标识符
        byte m_byDebugFlag = 0; 

        //开始测试标识符
        bool m_bStartFlag = true;
        /// <summary>
        /// Test-run flags; Window_Closing sets m_bFinishedTest so that a suspended timeThread can
        /// run to its end.
        /// </summary>
        bool m_bStopFlag = false;
        bool m_bFinishedTest = false;
        bool m_bCanceled = false;
        bool m_bIsFaultStop = false;

        byte m_byFaultCnt = 0;
        byte m_byPreFaultCode = 0;

        //Flag to dicide whether to read data continuously.
        bool continueRead = true;

        /// <summary>
        /// 当前读取的故障状态标志
        /// </summary>
        private ushort m_wFailRealCnt = 0;

        /// <summary>
        /// Construction order matters: controls must exist before they are touched, and timers and
        /// the worker thread are only created here, never started.
        /// </summary>
        public MainWindow()
        {
            // Must come first, because InitUserControl and OnReleaseModelHiddenComponent below use
            // the named XAML controls.
            InitializeComponent();
            m_GraphChart = new GraphChart();
            InitControlEvent();

            // Created here so that SaveSpecifyConfig finds a parser and does not return its error
            // code 1.
            commonConfigSetting = new FileScriptParser();
            int i = 0;
            // Clears entries 0 through 63 of the 128-byte efuse buffer.
            for (i = 0; i < 64; ++i)
                m_byEfuseArr[i] = 0;

            // Icon paths are built from the process's current working directory, so they resolve
            // relative to wherever the program was started from.
            TAG_ICON = Environment.CurrentDirectory+"\\UIConfigFile\\Images\\Icon\\sample.ico";
            FOLDER_ICON = Environment.CurrentDirectory +"\\UIConfigFile\\Images\\Icon\\ft.ico";
            EDITABLE_ICON =Environment.CurrentDirectory+"\\UIConfigFile\\Images\\Icon\\favicon.ico";

            //for simplify, the following initial progress will be in Main Window's construction function
            InitUserControl();

            m_byMotorStatus = 0;
            m_byFaultStatus = 0;

            // The main preset block declares 32 registers, with MAX_REG_NUM slots available for
            // addresses and values.
            sPreReg.byRegisterNum = 32;
            sPreReg.adwRegAdd = new UInt32[DllInterface.MAX_REG_NUM];
            sPreReg.adwRegVal = new UInt32[DllInterface.MAX_REG_NUM];

            // This block gets its arrays but no register count here.
            sPreCcfgReg.adwRegAdd = new UInt32[DllInterface.MAX_REG_NUM];
            sPreCcfgReg.adwRegVal = new UInt32[DllInterface.MAX_REG_NUM];

        
            sPreCcfgReg_1.adwRegAdd = new UInt32[DllInterface.MAX_REG_NUM];
            sPreCcfgReg_1.adwRegVal = new UInt32[DllInterface.MAX_REG_NUM];

            for (i = 0; i < DllInterface.MAX_EFUSE_NUM; ++i)
            {
                m_byWEfuseBitArr[i] = 0;
                m_byREfuseBitArr[i] = 0;
                m_byAdminREfuseBitArr[i] = 0;
            }
            
            // DispatcherTimer ticks run on the UI thread, so timer_Tick can update controls
            // directly; this timer ticks every 200 ms.
            timer = new DispatcherTimer();
            // 设置间隔时间
            timer.Interval = TimeSpan.FromMilliseconds(200);
            //每次Ticks计时到后会触发这个方法
            timer.Tick += new EventHandler(timer_Tick);

            // A faster 50 ms timer that drives Downloadtimer_Tick.
            Downloadtimer = new DispatcherTimer();
            // 设置间隔时间
            Downloadtimer.Interval = TimeSpan.FromMilliseconds(50);
            //每次Ticks计时到后会触发这个方法
            Downloadtimer.Tick += new EventHandler(Downloadtimer_Tick);

            // Ticks every 3 seconds into timer_OnTick.
            OnTimer = new DispatcherTimer();
            OnTimer.Interval =System.TimeSpan.FromSeconds(3);
            OnTimer.Tick +=new EventHandler(timer_OnTick);

            OutputDebugString("begin on test..\r\n");
            // The thread is created but not started; Window_Closing checks its state before ending
            // it.
            timeThread = new Thread(DispatcherThread);
            // OffTimer gets its handler here but no interval.
            OffTimer = new DispatcherTimer();
            OffTimer.Tick += new EventHandler(timer_OffTick);

            OnReleaseModelHiddenComponent();

            
            //启动应用程序时，自动扫描设备。
            i32DevPlugFlag = 1;
            // Searches for devices once at launch, with the plug flag set just above.
            EnumDevice();
        }

     
        /// <summary>
        /// 用于显示成员变量的软件状态和错误
        /// </summary>
        private byte m_byOldFaultVal = 0;

        private ushort m_e0e3 = 0;
        private ushort m_e1e2 = 0;
        private ushort m_e4e5 = 0;

        /// <summary>
        /// inLaunching stays true until Window_Loaded has finished its setup.
        /// </summary>
        double maxSpeed = 0;
        bool inLaunching = true;
        bool isShowMessage = true;
        uint m_dwPassCnt = 0;
        uint m_dwFailCnt = 0;
        uint m_dwTotalCnt = 0;

        #region 击对数确定
        int bcfgValue = 0;
        #endregion

        private ushort m_wDownloadFlag = 0;

        /// <summary>
        /// Initialize UI.
        /// </summary>
        /// <returns>null</returns>
        private void OnReleaseModelHiddenComponent()
        {
            // tabItem3 ends up hidden in both branches, so it is hidden whether or not a debugger
            // is attached.
            if(Debugger.IsAttached)
            {

                tabItem3.Visibility =Visibility.Hidden;
            }
            else
            {
                tabItem3.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Resets the run counters, disables the device-action buttons, and rebuilds the status
        /// bar.
        /// </summary>
        public void InitUserControl()
        {
            btnDebug.IsEnabled = false;
            btnStartBw.IsEnabled = false;
            btn_ReadID.IsEnabled = false;
            btn_WriteID.IsEnabled = false;
            btnRead.IsEnabled =false;

            m_i32TotalCnt = 0;
            m_i32SuccCnt = 0;
            m_i32FailCnt = 0;

            // Clearing first keeps the status bar from getting duplicate items when this runs
            // again.
            statusBar1.Items.Clear();
            
            // Items go in a fixed order, so their indexes are fixed too: "Device:" 0, connection
            // text 1, "Elaps Time:" 2, timer text 3, gray indicator ellipse 4, motor status 5,
            // notice 6.
            TextBlock tbCOMDev = new TextBlock();
            tbCOMDev.Text = "Device:";
            tbCOMDev.Width = 50;
            statusBar1.Items.Add(tbCOMDev);

            TextBlock tbUEDIDSta =new TextBlock();
            tbUEDIDSta.Text = "Disconnected";
            tbUEDIDSta.Width = 80;
            statusBar1.Items.Add(tbUEDIDSta);

            TextBlock tbSucCnt = new TextBlock();
            tbSucCnt.Text = "Elaps Time:";
            tbSucCnt.Width = 80;
            statusBar1.Items.Add(tbSucCnt);

            TextBlock tbTimeCnt = new TextBlock();
            tbTimeCnt.Text = "00:00:00";
            tbTimeCnt.Width = 80;
            statusBar1.Items.Add(tbTimeCnt);

            Ellipse el = new Ellipse();
            el.HorizontalAlignment = HorizontalAlignment.Right;
            el.VerticalAlignment = VerticalAlignment.Center;
            el.Width = 12;
            el.Height =12;
            el.Fill = Brushes.Gray;   
            statusBar1.Items.Add(el);

            TextBlock tbStatusCnt = new TextBlock();
            StringBuilder strStatus = new StringBuilder();
            // The StringBuilder is the buffer that GetMotorStatusByIndex fills with the text for
            // status index 0; its capacity is set to 30 first.
            strStatus.Capacity = 30;
            GetMotorStatusByIndex(strStatus, 0);
            tbStatusCnt.Width = 80;
            tbStatusCnt.Text = strStatus.ToString();
            statusBar1.Items.Add(tbStatusCnt);

            TextBlock tbReserved = new TextBlock();
            tbReserved.Text = "All rights reserved.@2022 Selmerel Tech.";
            statusBar1.Items.Add(tbReserved);
        }

        /// <summary>
        /// Window loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> ///<returns>null</returns>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The tree is built before ShowContent runs; with nothing selected yet, ShowContent
            // selects tab 0.
            ShowTreeView();
            ShowContent();
            textBox_SetI2CAddr.Text = "0xFF";
            textBox_SetChipID.Text = "0xFF";
            textBox_SlvID.Text = "0x30";

            // Loads the saved or default configuration into m_sMotorParamCfg and the controls.
            InitUIConfig();

            // The worker reports progress through bw_ProgressChanged, supports cancellation, and
            // ends in CompleteWork.
            bw = new BackgroundWorker();
            this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            this.bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompleteWork);
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;

            BeginDrawCurve();


            // Launch setup is finished from this point on.
            inLaunching = false;
            btn_OnOffTest.IsEnabled = false;
            m_outputChart = new RunningSpeedCurve();
            outputControl.Content = m_outputChart;

            label_DrvMode.Visibility = Visibility.Hidden;
            radioBtn_DrvModeDis.Visibility = Visibility.Hidden;
            radioBtn_DrvModeEn.Visibility = Visibility.Hidden;

            label_DebugConfig.Visibility = Visibility.Hidden;
            comboBox_DebugConfig.Visibility = Visibility.Hidden;
            label_boot.Visibility = Visibility.Hidden;
            textBox_boot.Visibility = Visibility.Hidden;

            label_SpdCode.Visibility = Visibility.Hidden;
            textBox_SpdCode.Visibility = Visibility.Hidden;
            textBox_SpdCode1.Visibility = Visibility.Hidden;
            Label_Unit1.Visibility = Visibility.Hidden;

            label_DebugCT.Visibility = Visibility.Hidden;
            radioBtn_DebugCTDis.Visibility = Visibility.Hidden;
            radioBtn_DebugCTEn.Visibility = Visibility.Hidden;

            label_PwmFPGAEn.Visibility = Visibility.Hidden;
            radioBtn_PwmFPGADis.Visibility = Visibility.Hidden;
            radioBtn_PwmFPGAEn.Visibility = Visibility.Hidden;

            mainWindow.Title = WindowTitle;
            // BeginInvoke queues this work at Normal priority, so it runs after Loaded returns and
            // after the configuration has been shown. The 50 ms sleep blocks the UI thread.
            // Raising LostFocus makes the min and max speed boxes run their lost-focus handlers as
            // if the user had left them. Spdctrl_Change then applies the loaded iSpdCtrl.
            Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>

                {
                    System.Threading.Thread.Sleep(50);
                    Spd_Min_TextBox.RaiseEvent(new RoutedEventArgs(TextBox.LostFocusEvent));
                    Spd_Max_TextBox.RaiseEvent(new RoutedEventArgs(TextBox.LostFocusEvent));
                    Spdctrl_Change(m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl);

                }));
        }

        /// <summary>
        /// Shutdown order: stop the collect thread, copy the UI into the parameters, save them,
        /// stop the chart and timers, then end timeThread.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (CollectPointThread != null)
                {
                    // The flag is set before Abort so the thread's loop can also see that it
                    // should stop.
                    breakTheThread = true;
                    CollectPointThread.Abort();
                    CollectPointThread.Join();
                }

                int ret = 0;

                // The UI values are copied into the parameter structures before saving, so the
                // file holds what is on screen now.
                ConverUIToParam();
                UpdateUIDataToUserCfg();

                commonConfigSetting.m_byLogEn=0; 
               
                // IsChecked is a nullable bool; comparing it with true treats both unchecked and
                // indeterminate as logging off.
                if(true==checkBox_SimulateComm.IsChecked)commonConfigSetting.m_byLogEn=1;

                string filepath = System.Environment.CurrentDirectory + "\\UserConfigFile\\FTClosedConfig.pfd";
                ret = SaveSpecifyConfig(filepath);
                // The path is remembered only when the save returns 0, so after a failed save the
                // next launch opens the previously stored file.
                if (ret == 0)
                {
                    Prod_FT1601Debugger.Properties.Settings.Default.CurrentConfig = filepath;
                    Prod_FT1601Debugger.Properties.Settings.Default.Save();
                }

                if (m_outputChart != null)
                {
                    m_outputChart.StopDrawingSpeedCurve();
                }

                OnTimer.Stop();
                OffTimer.Stop();
                // A suspended thread has to be resumed before it can finish. Setting the finished
                // flag and a total count of 0 first lets its loop end.
                if (timeThread.ThreadState == System.Threading.ThreadState.Suspended)
                {
                    m_bFinishedTest = true;
                    m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = 0;
                    timeThread.Resume();
                }
                timeThread.Abort();
                if (timeThread.IsAlive)
                    timeThread.Join();
            }
            catch (Exception Ex)
            {
                MessageBox.Show("error" + Ex.ToString());
            }

            m_isWindowClosing = true;
            Application.Current.Shutdown();
        }

        private bool breakTheThread = false;
        private bool isFirstLaunch = true;
        private bool isShowRunningPoint =false;
        private bool isSpeedCurveRunning = false;
        /// <summary>
        /// Short key for opening LoginWnd
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Key states are polled here, so the login window opens when the last of Left Ctrl, F
            // and T is pressed while the other two are held.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F) && Keyboard.IsKeyDown(Key.T))
            {
                LoginWindow window = new LoginWindow();
                window.ShowDialog();
                window.Close();
            }

            // C toggles the view, and only while tabItem4 is the selected tab.
            if (Keyboard.IsKeyDown(Key.C) && tabItem4.IsSelected)
            {
                ChangeView();
            }

            // R clears the plotted points only on tabItem4 and only while running points are being
            // shown.
            if (Keyboard.IsKeyDown(Key.R) && tabItem4.IsSelected && isShowRunningPoint)
            {
                if (m_outputChart != null)
                {
                    m_outputChart.ClearCurvePoint();
                }
            }
        }

        /// <summary>
        /// 显示TreeView
        ///<returns>null</returns>
        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The as casts give null for anything that is not a PropertyNodeItem, and null is
            // handled below.
            PropertyNodeItem currentItem = e.NewValue as PropertyNodeItem;

            PropertyNodeItem oldItem = e.OldValue as PropertyNodeItem;

            // txtOldItem keeps its earlier text when there was no previous selection.
            if (oldItem != null)
                txtOldItem.Text = string.Format("'{0}'", oldItem == null ? string.Empty : oldItem.Name);
           
            txtNewItem.Text = string.Format("'{0}'", currentItem == null ? string.Empty : currentItem.Name);

            if (currentItem != null && !currentItem.IsGroup && currentItem.ArticleId >= 0)
            {
               
            }
            ShowContent();
        }

        /// <summary>
        /// 显示View
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// 显示UI
        ///<returns>null</returns>
        private void ShowContent()
        {
            // Chooses the tab from the selected node's DisplayName. Setting1, FG/RD, Devices
            // Control and Protection go to tab 0; Setting2 goes to 3; Setting3 to 2; Curve,
            // CurveCfg1 and CurveCfg2 to 3; Protect&Other to 4; Display to 5; any other name, such
            // as Download, to 6.
            PropertyNodeItem item = (PropertyNodeItem)treeView1.SelectedItem;

            if (item == null)
            {
                tabControl1.SelectedIndex = 0;
            }
            else
            {

                // FG/RD always lands on tab 0, because this first test already matches it.
                if (item.DisplayName == "Setting1" || item.DisplayName == "FG/RD" || item.DisplayName == "Devices Control" || item.DisplayName == "Protection")
                {
                    tabControl1.SelectedIndex = 0;
                }
                else if (item.DisplayName == "Setting2" || item.DisplayName == "FG/RD")
                {
                    tabControl1.SelectedIndex = 3;
                }
                else if (item.DisplayName == "Setting3" || item.DisplayName == "FG/RD")
                {
                    tabControl1.SelectedIndex = 2;
                }
                else if (item.DisplayName == "Curve" || item.DisplayName == "CurveCfg1" || item.DisplayName == "CurveCfg2")
                {
                    tabControl1.SelectedIndex = 3;
                }
                else if (item.DisplayName == "Protect&Other" )
                {
                    tabControl1.SelectedIndex = 4;
                }
                else if (item.DisplayName == "Display" )
                {
                    tabControl1.SelectedIndex = 5;
                }
                else
                {
                    tabControl1.SelectedIndex = 6;
                }
               
            }
        }

        public static void ExpandAll(TreeView treeView)
        {
            // Start the process of expanding items.
            ExpandInternal(treeView);
        }

        /// <summary>
        /// Recursively expands each realized container under the given control. A null control or
        /// one with no ItemsSource ends that branch.
        /// </summary>
        private static void ExpandInternal(ItemsControl targetItemContainer)
        {
            ItemsControl currentItemsControl = targetItemContainer;

            if (currentItemsControl == null || currentItemsControl.ItemsSource == null) return;

            foreach (object item in currentItemsControl.ItemsSource)
            {
                TreeViewItem currentContainer = currentItemsControl.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (currentContainer != null)
                {
                    currentContainer.IsExpanded = true;
                    // If the expanded node's child containers are not generated yet, a layout pass
                    // is forced so that the recursive call can find them.
                    if (currentContainer.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                    {
                        currentContainer.UpdateLayout();
                    }
                }

                // When an item has no container yet, currentContainer is null and this call
                // returns at once, so that subtree stays collapsed.
                ExpandInternal(currentContainer);
            }

        }

        /// <summary>
        /// 显示TreeView
        /// </summary>
        private void ShowTreeView()
        {
            // Builds four top-level nodes in order: Setting1 with FG/RD, Devices Control and
            // Protection under it, then Setting2, Display and Download. Through ShowContent they
            // open tabs 0, 3, 5 and 6.
            List<PropertyNodeItem> DataList = new List<PropertyNodeItem>();

            PropertyNodeItem item1 = new PropertyNodeItem
            {
                DisplayName = "Setting1",
                Name = "This is the setting of sport control",
                Icon = FOLDER_ICON
            };
            PropertyNodeItem item11 = new PropertyNodeItem
            {
                DisplayName = "FG/RD",
                Name = "It is the config of sport control",
                Icon = TAG_ICON
            };
            PropertyNodeItem item12 = new PropertyNodeItem
            {
                DisplayName = "Devices Control",
                Name = "It is the config of drive control",
                Icon = TAG_ICON
            };
            PropertyNodeItem item13 = new PropertyNodeItem
            {
                DisplayName = "Protection",
                Name = "This is the setting of protection",
                Icon = TAG_ICON
            };
            item1.Children.Add(item11);
            item1.Children.Add(item12);
            item1.Children.Add(item13);
            DataList.Add(item1);

            PropertyNodeItem item2 = new PropertyNodeItem
            {
                DisplayName = "Setting2",
                Name = "This is the setting of drive control",
                Icon = FOLDER_ICON
            };
            DataList.Add(item2);
            PropertyNodeItem item4 = new PropertyNodeItem
            {
                DisplayName = "Display",
                Name = "It shows motor status",
                Icon = FOLDER_ICON
            };
            DataList.Add(item4);
            PropertyNodeItem item3 = new PropertyNodeItem
            {
                DisplayName = "Download",
                Name = "It shows how to download and verify efuse",
                Icon = FOLDER_ICON
            };
            DataList.Add(item3);

            treeView1.ItemsSource = DataList;
        }

        /// <summary>
        /// 初始化多个界面配置
        /// </summary>
        /// <returns>是否初始化成功的条件</returns>
        private bool InitUIConfig()
        {
            bool ret = true;
            int loadRet = 0;
            //提前初始化界面配置结构体
            m_sMotorParamCfg = new ParamStructureDef();

            string filepath = Prod_FT1601Debugger.Properties.Settings.Default.CurrentConfig;
            //当前配置路径有内容，表示不是第一次开机，打开对应的配置文件
            if (filepath.Length > 0)
            {
                loadRet = OpenSpecifyConfig(filepath);

                // If the saved file cannot be opened, the defaults are loaded and the method
                // returns early, skipping UpdateUserConfigToUI.
                if (loadRet != 0)
                {
                    //打开当前配置文件失败，也加载默认界面显示！
                    ret = LoadDefaultConfig();

                    return ret;
                }

                UpdateUserConfigToUI();
            }
            else//否则打开开机的默认配置文件
            {
                ret = LoadDefaultConfig();
            }

            return ret;
        }

        /// <summary>
        /// Returns 1 when there is no parser; otherwise returns the parser's SaveConfig result,
        /// where Window_Closing treats 0 as success.
        /// </summary>
        public int SaveSpecifyConfig(string filename)
        {
            if (commonConfigSetting == null)
                return 1;

            return commonConfigSetting.SaveConfig(filename);
        }


        /// <summary>
        /// Each group's Init call writes defaults into m_sMotorParamCfg, and only then does its
        /// display call put them on screen. Swapping a pair would show stale values. Always returns
        /// true.
        /// </summary>
        private bool LoadDefaultConfig()
        {
            m_byIsLoadDefault = 0;

            InitFGRDDefaultConfig();
            FGRDParamDisplay();

            InitDriveControlDefaultConfig();
            DriveControlParamDisplay();

            InitRegDefaultConfig();
            RegParamDisplay();

            InitProtectDefaultConfig();
            ProtectParamDisplay();

            InitDisplayDefaultConfig();
            DisplayParamDisplay();

            // Runs last so that the speed-control mode applies to controls that already hold their
            // defaults.
            Spdctrl_Change(m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl);

            return true;
        }

        /// <summary>
        /// Writes the FG/RD hardware defaults and always returns 0. For example bySpd_Max 0x81 is
        /// 129, iSpeedMax 0x80 is 128, and iKp 0x14 is 20.
        /// </summary>
        public int InitFGRDDefaultConfig()
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel = 0x1;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep = 1;

            // The Y on-value defaults to 8 and the X on-value to 12.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On = 8;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On = 12;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50 = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75 = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P = 6;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max = 0x81;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin = 0x0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMax = 0x80;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En = 0;
            // bySpd_Zoom defaults to 7, with the 100 percent speed option off.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom = 7;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp = 0x14;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi = 0x01;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.byJiDuiShu = 0;

            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byKpiSelModel = 0;
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedPin = 2;
            return 0;
        }
    }
}

#pragma warning restore 1591
