/*
 * A secondary WPF window that mirrors controls from the application's main window and forwards
 * edits back to it. The constructor takes the main window from Application.Current.MainWindow. On
 * load, the window sets its PWM radio buttons from the main window's motor config. It then binds
 * most local controls to their main-window counterparts through CommonFunc helpers and attaches
 * the main window's handlers to the local controls' events. Window_Loaded sets the main window's
 * InnerMode to true, and Window_Closing sets it back to false. Buttons run the efuse readback and
 * register read through main-window methods, report progress in status labels, and OK raises
 * PassValuesEvent before closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// SpecialSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SpecialSettingWindow : Window
    {
        /// <summary>
        /// Signature for PassValuesEvent; the event args carry the special register configuration
        /// out of this window.
        /// </summary>
        public delegate void PassValuesHandler(object sender, PassValuesEventArgs e);

        /// <summary>
        /// Raised only by btn_OK_Click; it is invoked directly, so a handler has to be attached
        /// before OK is clicked.
        /// </summary>
        public event PassValuesHandler PassValuesEvent;

        private DateTime dtBeginTime;
        private DateTime dtEndTime;

        /// <summary>
        /// Backing store for m_sSpecialParamCfg; the caller supplies it through the property, and
        /// OK passes on its m_sSpecialRegCfg.
        /// </summary>
        private ParamStructureDef m_specialParamCfg;
        /// <summary>
        /// Backing store for the mainWindow property; nearly every handler below reads or writes
        /// through it.
        /// </summary>
        private MainWindow m_mainWindow;

        public SpecialSettingWindow()
        {
            this.InitializeComponent();  //调用UI界面

            InitUserControl();

            // The cast fails with InvalidCastException if the application's main window is not a
            // MainWindow; everything later depends on this reference being set here.
            mainWindow = (MainWindow)Application.Current.MainWindow;    //通过主窗口连接子窗口
        }


        int InitUserControl()
        {
            return 0;
        }

        /// <summary>
        /// Shows the stored PWM FPGA setting: 0 checks the Dis button, and any other byte value (1,
        /// 2 or 255) checks the En button.
        /// </summary>
        int LoadUserConfigUI()
        {
            byte byValue = mainWindow.m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En;
            if (byValue == 0)
                radioBtn_PwmFPGADis.IsChecked = true;
            else
                radioBtn_PwmFPGAEn.IsChecked = true;

            return 0;
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // Takes the register block out of the configuration assigned through
            // m_sSpecialParamCfg, so that configuration must be set before OK is pressed.
            ParamStructureDef.S_SpecialRegCfg sSpecialRegCfg = m_sSpecialParamCfg.m_sSpecialRegCfg;
            PassValuesEventArgs ea = new PassValuesEventArgs(sSpecialRegCfg);
            PassValuesEvent(this, ea);

            // Subscribers run before the window closes, so they still see it open while they
            // handle the values.
            this.Close();


        }

        /// <summary>
        /// First shows the PWM setting, then wires the mirrored controls, then marks the main
        /// window as being in the special-setting mode.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadUserConfigUI();

            ConnectMainWidowAndThis();

            //处于特殊设定界面
            mainWindow.InnerMode = true;
        }

        /// <summary>
        /// For each pair, the local control is bound to the main-window control of the same name,
        /// and the main window's handler is attached to the local control's event. Edits made here
        /// therefore run the main window's own logic. This adds handlers and combo-box items each
        /// time it runs, so it must run only once per window; Window_Loaded is its caller here.
        /// </summary>
        private void ConnectMainWidowAndThis()
        {
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xE1, text_0xE1);
            // LostFocus is where the main window handles a finished edit, so typing here takes
            // effect when the text box loses focus.
            text_0xE1.LostFocus += new RoutedEventHandler(mainWindow.text_0xE1_LostFocus);
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xE2, text_0xE2);
            text_0xE2.LostFocus += new RoutedEventHandler(mainWindow.text_0xE2_LostFocus);
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xE3, text_0xE3);
            text_0xE3.LostFocus += new RoutedEventHandler(mainWindow.text_0xE3_LostFocus);
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xE4, text_0xE4);
            text_0xE4.LostFocus += new RoutedEventHandler(mainWindow.text_0xE4_LostFocus);
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xE5, text_0xE5);
            text_0xE5.LostFocus += new RoutedEventHandler(mainWindow.text_0xE5_LostFocus);
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xE6, text_0xE6);
            text_0xE6.LostFocus += new RoutedEventHandler(mainWindow.text_0xE6_LostFocus);
            CommonFunc.SetBinding2TextBox(mainWindow.text_0xF9, text_0xF9);
            text_0xF9.LostFocus += new RoutedEventHandler(mainWindow.text_0xF9_LostFocus);

            CommonFunc.SetBinding2TextBox(mainWindow.text_0x85, text_0x85);
            text_0x85.LostFocus += new RoutedEventHandler(mainWindow.text_0x85_LostFocus);
            // Copied once rather than bound; afterwards checkBox_0x85_Checked and
            // checkBox_0x85_Unchecked push this box's state to the main window.
            checkBox_0x85.IsChecked = mainWindow.checkBox_0x85.IsChecked;
            // These buttons run the main-window click handlers directly, with the local button as
            // sender.
            btn_write_F9.Click += new RoutedEventHandler(mainWindow.btn_write_F9_Click);
            btn_ReadBack.Click += new RoutedEventHandler(mainWindow.btn_ReadBack_Click);
            curve_test_btn.Click += new RoutedEventHandler(mainWindow.TestCurve);

            CommonFunc.SetBinding2TextBox(mainWindow.textBox_SlvID, textBox_SlvID);
            textBox_SlvID.LostFocus += new RoutedEventHandler(mainWindow.textBox_SlvID_LostFocus);


            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_PwmOFFDis, radioBtn_PwmOFFDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_PwmOFFEn, radioBtn_PwmOFFEn);
            radioBtn_PwmOFFDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_PwmOFFDis_Checked);
            radioBtn_PwmOFFEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_PwmOFFEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_AutoLeadWinDis, radioBtn_AutoLeadWinDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_AutoLeadWinEn, radioBtn_AutoLeadWinEn);
            radioBtn_AutoLeadWinDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_AutoLeadWinDis_Checked);
            radioBtn_AutoLeadWinEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_AutoLeadWinEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_AutoLeadAccurateDis, radioBtn_AutoLeadAccurateDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_AutoLeadAccurateEn, radioBtn_AutoLeadAccurateEn);
            radioBtn_AutoLeadAccurateDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_AutoLeadAccurateDis_Checked);
            radioBtn_AutoLeadAccurateEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_AutoLeadAccurateEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallextDis, radioBtn_HallextDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallextEn, radioBtn_HallextEn);
            radioBtn_HallextDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_HallextDis_Checked);
            radioBtn_HallextEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_HallextEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallInmDis, radioBtn_HallInmDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_HallInmEn, radioBtn_HallInmEn);
            radioBtn_HallInmDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_HallInmDis_Checked);
            radioBtn_HallInmEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_HallInmEn_Checked);

            // The two choices come from the resource keys Cfg_HallInm_0 and Cfg_HallInm_1;
            // FindResource throws if either key cannot be found.
            comboBox_HallInm.Items.Add((string)this.FindResource("Cfg_HallInm_0"));
            comboBox_HallInm.Items.Add((string)this.FindResource("Cfg_HallInm_1"));

            CommonFunc.SetBinding2ComboBox(mainWindow.comboBox_HallInm, comboBox_HallInm);
            comboBox_HallInm.SelectionChanged += new SelectionChangedEventHandler(mainWindow.comboBox_HallInm_SelectionChanged);

            // A Slider coerces Value into Minimum..Maximum (default 0 to 10), so the range is
            // copied before binding; with the defaults, a main-window value of 50 would show as
            // 10.
            slider_HallHori.Maximum = mainWindow.slider_HallHori.Maximum;
            slider_HallHori.Minimum = mainWindow.slider_HallHori.Minimum;
            slider_HallHori.Ticks = mainWindow.slider_HallHori.Ticks;

            CommonFunc.SetBinding2Slider(mainWindow.slider_HallHori, slider_HallHori);
            slider_HallHori.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_HallHori_ValueChanged);
            slider_HallHori.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(mainWindow.slider_HallHori_MouseWheel);

            // Same order as for slider_HallHori: range and ticks first, then the binding and the
            // main-window handlers.
            slider_HallHos.Maximum = mainWindow.slider_HallHos.Maximum;
            slider_HallHos.Minimum = mainWindow.slider_HallHos.Minimum;
            slider_HallHos.Ticks = mainWindow.slider_HallHos.Ticks;

            CommonFunc.SetBinding2Slider(mainWindow.slider_HallHos, slider_HallHos);
            slider_HallHos.ValueChanged += new RoutedPropertyChangedEventHandler<double>(mainWindow.slider_HallHos_ValueChanged);
            slider_HallHos.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(mainWindow.slider_HallHos_MouseWheel);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OcpDis, radioBtn_OcpDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OcpEn, radioBtn_OcpEn);
            radioBtn_OcpDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_OcpDis_Checked);
            radioBtn_OcpEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_OcpEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OtpDis, radioBtn_OtpDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OtpEn, radioBtn_OtpEn);
            radioBtn_OtpDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_OtpDis_Checked);
            radioBtn_OtpEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_OtpEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OvpDis, radioBtn_OvpDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_OvpEn, radioBtn_OvpEn);
            radioBtn_OvpDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_OvpDis_Checked);
            radioBtn_OvpEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_OvpEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_UVLOThrDis, radioBtn_UVLOThrDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_UVLOThrEn, radioBtn_UVLOThrEn);
            radioBtn_UVLOThrDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_UVLOThrDis_Checked);
            radioBtn_UVLOThrEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_UVLOThrEn_Checked);

           

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DrvModeDis, radioBtn_DrvModeDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_DrvModeEn, radioBtn_DrvModeEn);
            radioBtn_DrvModeDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_DrvModeDis_Checked);
            radioBtn_DrvModeEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_DrvModeEn_Checked);

            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_AutoLeadDis, radioBtn_AutoLeadDis);
            CommonFunc.SetBinding2RadioBtn(mainWindow.radioBtn_AutoLeadEn, radioBtn_AutoLeadEn);
            radioBtn_AutoLeadDis.Checked += new RoutedEventHandler(mainWindow.radioBtn_AutoLeadDis_Checked);
            radioBtn_AutoLeadEn.Checked += new RoutedEventHandler(mainWindow.radioBtn_AutoLeadEn_Checked);
        }

        /// <summary>
        /// Configuration whose m_sSpecialRegCfg is sent out by OK; it is only stored and read here.
        /// </summary>
        public ParamStructureDef m_sSpecialParamCfg
        {
            get { return this.m_specialParamCfg; }
            set { this.m_specialParamCfg = value; }
        }

        private void btn_Reset_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Uses a save dialog because the chosen path is where efuse data will be written. The path
        /// is copied into textBox_ReadEfuse only when the user confirms; cancelling leaves the text
        /// unchanged.
        /// </summary>
        private void btn_OpenEfuse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dialogShow = new Microsoft.Win32.SaveFileDialog();
            dialogShow.Filter = "Bin files(*.Bin,*.bin)|*.Bin;*.bin";
            dialogShow.FilterIndex = 1;
            dialogShow.RestoreDirectory = true;
            bool? dialogRet = dialogShow.ShowDialog();
            if (dialogRet == true )
            {
                textBox_ReadEfuse.Text = dialogShow.FileName;
            }
        }

        /// <summary>
        /// Runs a fixed sequence: verify through the main window, then log the efuse data to the
        /// file, then show m_wTgtSrcVal. Each step reports a fixed percentage in label_EfuseStatus,
        /// and any nonzero status stops the sequence at that point.
        /// </summary>
        private void btn_ReadEfuse_Click(object sender, RoutedEventArgs e)
        {
            int status = 0;
            string strPath = textBox_ReadEfuse.Text;
            // Only a zero-length path is rejected; a path of spaces passes on to LogEfuse2Bin.
            if (strPath.Length == 0)
            {
                MessageBox.Show("file path is empty, please specify a bin file name to readback");
            }
            else
            {
                label_EfuseStatus.Content = "Status1:20%...";
                // A nonzero result ends the flow before anything is written to the file.
                status = mainWindow.HandleVerifyFlow();
                if (status != 0)
                {
                    label_EfuseStatus.Content = "Status1:30%...Read efuse fail";
                    return;
                }
                else
                {
                    

                    label_EfuseStatus.Content = "Status1:60%...";
                    // Writes to the path from textBox_ReadEfuse; 0 means success, as in the verify
                    // step.
                    status = mainWindow.LogEfuse2Bin(strPath);
                    if (status != 0 )
                    {
                        label_EfuseStatus.Content = "Status1:70%...Log efuse fail";
                    }
                    else
                    {
                        label_EfuseStatus.Content = "Status1:80%...";
                        // X4 pads to at least four hex digits, so a value of 26 is shown as
                        // 0x001A.
                        string strTemp = string.Format("0x{0:X4}", mainWindow.m_wTgtSrcVal);
                        label_readEfuseAdmin.Content = strTemp;
                        label_EfuseStatus.Content = "Status1:100%.Read efuse successfully";
                    }
                    return;
                }

            }
        }

        /// <summary>
        /// Main window that this window mirrors; the constructor assigns it.
        /// </summary>
        public MainWindow mainWindow
        {
            get { return this.m_mainWindow; }

            set { this.m_mainWindow = value; }
        }

        /// <summary>
        /// The status label reads 0% before the call and 100% on a zero return; any other return
        /// value shows the failure text at 80%.
        /// </summary>
        private void btn_ReadReg_Click(object sender, RoutedEventArgs e)
        {
            int status = 0;
            label_RegStatus.Content = "Status2: 0%";
            status = mainWindow.ReadRegister();
            if (0 == status)
            {
                label_RegStatus.Content = "Status2:100%...read register successfully";
            }
            else
            {
                label_RegStatus.Content = "Status2:80%...read register fail";
            }
        }

        /// <summary>
        /// Keeps the main window's matching radio button and the byPwmFPGA_En byte that
        /// LoadUserConfigUI reads in step with this window; 0 means disabled.
        /// </summary>
        private void radioBtn_PwmFPGADis_Checked(object sender, RoutedEventArgs e)
        {
            mainWindow.radioBtn_PwmFPGADis.IsChecked = true;
            mainWindow.m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 0;
        }

        /// <summary>
        /// Counterpart of the Dis handler; it stores 1, which LoadUserConfigUI treats as enabled.
        /// </summary>
        private void radioBtn_PwmFPGAEn_Checked(object sender, RoutedEventArgs e)
        {
            mainWindow.radioBtn_PwmFPGAEn.IsChecked = true;
            mainWindow.m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 1;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Clears the mode flag that Window_Loaded set, so the main window leaves the
            // special-setting mode when this window closes.
            mainWindow.InnerMode = false;
        }

        /// <summary>
        /// While checked, the 0x85 text box is editable and the HallHos slider, text box and label
        /// are disabled; checkBox_0x85_Unchecked reverses each of these.
        /// </summary>
        private void checkBox_0x85_Checked(object sender, RoutedEventArgs e)
        {
            text_0x85.IsEnabled = true;

            slider_HallHos.IsEnabled = false;
            textBox_HallHos.IsEnabled = false;
            label_HallHos.IsEnabled = false;

            mainWindow.checkBox_0x85.IsChecked = true;
            // The main-window handler is called with null sender and null args, so it has to work
            // without them.
            mainWindow.checkBox_0x85_Checked(null, null);

        }

        private void checkBox_0x85_Unchecked(object sender, RoutedEventArgs e)
        {
            text_0x85.IsEnabled = false;

            slider_HallHos.IsEnabled = true;
            textBox_HallHos.IsEnabled = true;
            label_HallHos.IsEnabled = true;

            // Mirrors the unchecked state to the main window before calling its Unchecked handler,
            // again with null arguments.
            mainWindow.checkBox_0x85.IsChecked = false;
            mainWindow.checkBox_0x85_Unchecked(null, null);
        }

        private void checkBox_EnHall_Checked(object sender, RoutedEventArgs e)
        {
            // Sets the main-window flag bEnHallWrite; checkBox_EnHall_Unchecked clears it.
            mainWindow.m_sMotorParamCfg.m_sFGRDParamHwCfg.bEnHallWrite = true;
        }

        private void checkBox_EnHall_Unchecked(object sender, RoutedEventArgs e)
        {
            mainWindow.m_sMotorParamCfg.m_sFGRDParamHwCfg.bEnHallWrite = false;
        }

        private void spec_write_Click(object sender, RoutedEventArgs e)
        {
            // Moves focus to the window. A text box that loses focus this way raises LostFocus,
            // which runs the main-window handlers attached in ConnectMainWidowAndThis.
            this.Focus();
        }

        private void textBox_SlvID_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            
        }
    }
}
