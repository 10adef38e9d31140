/*
 * Builds the main window's whole control tree in code instead of markup. InitializeComponent
 * creates each control, stores it in a field for the rest of the partial class, and attaches its
 * event handlers. It then nests the controls with the helpers: Caption sets a caption, Row lays
 * controls out in one line, Pair makes a Disable/Enable row, Group wraps rows in a group box, Fill
 * adds children, and Tab adds a scrolling page to tabControl1. Pages appear in the order Tab is
 * called, so tabControl1 must exist before the first call. The root is a DockPanel holding the
 * menu, the status bar, the command row, the options column and the tab control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Shapes;


namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow class
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Layout Elements
        /// <summary>
        /// Set to this in InitializeComponent, so it refers to this same window.
        /// </summary>
        internal MainWindow mainWindow;
        internal Grid mainGrid;
        internal MenuItem menu_File, menuOpen, menuSave, menuLoadDefault, menuStop, menuAbout;
        internal Grid grid1;
        internal Label label1;
        /// <summary>
        /// None of these check boxes gets a handler here except checkBox_AutoExitMsgBox, which
        /// reacts to both Checked and Unchecked.
        /// </summary>
        internal CheckBox checkBox_RefreshUI, checkBox_StatusLink, checkBox_SimulateComm1, checkBox_SimulateComm, checkBox_AutoExitMsgBox;
        internal TreeView treeView1;
        internal GroupBox groupBox0;
        internal TextBox textBox_SlvID;
        internal Label label44;
        internal TextBox textBox_UID1;
        internal Label label45;
        internal TextBox textBox_SetI2CAddr, textBox_SetChipID;
        internal Button btn_ReadID, btn_WriteID;
        internal TabControl tabControl1;
        internal TabItem tabItem1;
        internal GroupBox groupBox22;
        internal Label label_FGRD;
        internal ComboBox comboBox_FGRD;
        internal Label label_BemfHysAdj;
        internal ComboBox comboBox_BemfHysAdj;
        internal Label label_HallInv;
        internal RadioButton radioBtn_HallInvDis, radioBtn_HallInvEn;
        internal Label label_SpeedMod;
        internal RadioButton radioBtn_SpeedModDis, radioBtn_SpeedModEn;
        internal Label Speed_Sel;
        internal ComboBox comboBox_Speed_Pin;
        internal Label label_PwmFPGAEn;
        internal RadioButton radioBtn_PwmFPGADis, radioBtn_PwmFPGAEn;
        internal Label label_STADutySel;
        internal RadioButton radioBtn_STADutySelDis, radioBtn_STADutySelEn;
        internal Label label_DutyStep;
        internal ComboBox comboBox_DutyStep;
        internal Label label_QuickSTAEN;
        internal RadioButton radioBtn_QuickSTADis, radioBtn_QuickSTAEn;
        internal Label label_PWMISD;
        internal RadioButton radioBtn_PwmISDDis, radioBtn_PwmISDEn;
        internal Label label_ModeSel;
        /// <summary>
        /// Holds slider_ModelSel. The slider is nested in this panel rather than passed to Row
        /// directly, so Row's width and snapping rules never reach it. That is why it sets its own
        /// Width of 160 and IsSnapToTickEnabled, with a range of 0 to 3.
        /// </summary>
        internal StackPanel model_sel;
        internal Slider slider_ModelSel;
        internal Label label_DrvMode;
        internal RadioButton radioBtn_DrvModeDis, radioBtn_DrvModeEn;
        internal Label label_Hallext;
        internal RadioButton radioBtn_HallextDis, radioBtn_HallextEn;
        internal GroupBox groupBox_Protection;
        internal Label label_FaultRB;
        internal ComboBox comboBox_FaultRB;
        internal Label label_StallDIS;
        internal RadioButton radioBtn_StallDis, radioBtn_StallEn;
        internal Label label_hall_plate;
        internal RadioButton radioBtn_HallPlateDis, radioBtn_HallPlateEn;
        internal Label label_SlpDis;
        internal RadioButton radioBtn_SlpDis, radioBtn_SlpEn;
        internal Label label_LCPDis;
        internal RadioButton radioBtn_LCPDis, radioBtn_LCPEn;
        internal Label label_LCPSel;
        internal ComboBox comboBox_LCPSel;
        internal GroupBox groupBox1;
        internal Label label_risecfg;
        internal ComboBox comboBox_risecfg;
        internal Label label_fallcfg;
        internal ComboBox comboBox_fallcfg;
        internal Label label_AutoLeadEn;
        /// <summary>
        /// radioBtn_AutoLeadDis is given IsChecked = true before its Checked handler is attached,
        /// so that handler does not run for this starting state.
        /// </summary>
        internal RadioButton radioBtn_AutoLeadDis, radioBtn_AutoLeadEn;
        internal Label label_StaLeadLag;
        internal Slider slider_StaLeadLag;
        internal TextBox textBox_StaLeadLag;
        internal TextBlock textBlock_StaLeadLag;
        internal Label label_AutoLeadRange;
        /// <summary>
        /// The three range options sit together in one inner Row panel. They therefore form a radio
        /// group of their own, apart from the Auto Lead Disable/Enable pair.
        /// </summary>
        internal RadioButton radioBtn_AutoLeadRangeDis, radioBtn_AutoLeadRangeEn, radioBtn_AutoLeadRangeThrid;
        internal Label label_AutoLeadSeep;
        internal Slider slider_AutoLead;
        internal TextBox textBox_AutoLeadSeep;
        internal TextBlock textBlock_auto_lead_step;
        internal Label label_AutoLeadSrc;
        internal RadioButton radioBtn_AutoLeadSrcZero, radioBtn_AutoLeadSrcOne;
        internal Label label_leadlag0, label_leadlag1, label_leadlag2, label_leadlag3;
        internal Slider slider_LeadLag0;
        internal TextBox textBox_LeadLag0;
        internal TextBlock textBlock_LeadLag0;
        internal Slider slider_LeadLag1;
        internal TextBox textBox_LeadLag1;
        internal TextBlock textBlock_LeadLag1;
        internal Slider slider_LeadLag2;
        internal TextBox textBox_LeadLag2;
        internal TextBlock textBlock_LeadLag2;
        internal Slider slider_LeadLag3;
        internal TextBox textBox_LeadLag3;
        internal TextBlock textBlock_LeadLag3;
        internal Label label_Kp, label_Ki;
        internal Slider slider_Kp;
        internal TextBox textBox_Kp;
        internal TextBlock textBlock_Kp;
        internal Slider slider_Ki;
        internal TextBox textBox_Ki;
        internal TextBlock textBlock_Ki;
        internal TabItem tabItem2;
        internal GroupBox groupBox2;
        internal TabItem tabItem3;
        internal GroupBox groupBox3;
        internal Label label_0xE1, label_0xE2, label_0xE3, label_0xE4, label_0xE5, label_0xE6, label_0xF9, label_0x85;
        /// <summary>
        /// Each register box reacts on LostFocus. text_0xF9 also reacts to KeyDown and has
        /// btn_write_F9 beside it.
        /// </summary>
        internal TextBox text_0xE1, text_0xE2, text_0xE3, text_0xE4, text_0xE5, text_0xE6, text_0xF9;
        internal Button btn_write_F9;
        internal TextBox text_0x85;
        internal CheckBox checkBox_0x85;
        internal Button btn_ReadBack, curve_test_btn;
        internal Label label_PwmOFFDIS;
        internal RadioButton radioBtn_PwmOFFDis, radioBtn_PwmOFFEn;
        internal Label label_AutoLeadWin, label_AutoLeadAccurate;
        internal RadioButton radioBtn_AutoLeadWinDis, radioBtn_AutoLeadWinEn, radioBtn_AutoLeadAccurateDis, radioBtn_AutoLeadAccurateEn;
        internal Label label_Hall_inm_dis;
        internal RadioButton radioBtn_HallInmDis, radioBtn_HallInmEn;
        internal Label label_HallInm;
        internal ComboBox comboBox_HallInm;
        internal Label label_HallHori, label_HallHos;
        internal Slider slider_HallHori;
        internal TextBox textBox_HallHori;
        internal Slider slider_HallHos;
        internal TextBox textBox_HallHos;
        internal Label label_OcpDis, label_OtpDis, label_OvpDis, label_UVLOThr, label_StallThr;
        internal RadioButton radioBtn_OcpDis, radioBtn_OcpEn, radioBtn_OtpDis, radioBtn_OtpEn, radioBtn_OvpDis, radioBtn_OvpEn;
        internal RadioButton radioBtn_UVLOThrDis, radioBtn_UVLOThrEn, radioBtn_StallThrDis, radioBtn_StallThrEn;
        internal TabItem tabItem4;
        /// <summary>
        /// Both controls are children of the same 900 x 360 grid cell, so they overlap, and only
        /// their Visibility decides which curve is seen.
        /// </summary>
        internal ContentControl outputControl, runningContentControl;
        internal Label label_SpdLoopEN;
        internal RadioButton radioBtn_SpdLoopDis, radioBtn_SpdLoopEn;
        internal StackPanel curve_sel_stackpanel;
        internal Label label_CurveSEL;
        internal RadioButton radioBtn_CurveSELDis, radioBtn_CurveSELEn;
        internal StackPanel spd_100EN;
        internal Label label_Spd100En;
        internal RadioButton radioBtn_Spd100Dis, radioBtn_Spd100En;
        internal Label label_PwmX_On;
        internal Slider slider_PwmXON;
        internal TextBox textBox_PwmXON;
        internal TextBlock textBlock_PwmXON;
        internal Label label_PwmX_P;
        internal Slider slider_PwmXP;
        internal TextBox textBox_PwmXP;
        internal TextBlock textBlock_PwmXP;
        internal StackPanel pwmDisPlayPanel;
        internal Label label_PwmY_On;
        internal Slider slider_PwmYON;
        internal TextBox textBox_PwmYON;
        internal TextBlock textBlock_PwmYON;
        internal Label label_PwmY_50;
        internal Slider slider_PwmY50;
        internal TextBox textBox_PwmY50;
        internal TextBlock textBlock_PwmY50;
        internal Label label_PwmY_75;
        internal Slider slider_PwmY75;
        internal TextBox textBox_PwmY75;
        internal TextBlock textBlock_PwmY75;
        internal Label label_PwmY_Max;
        internal Slider slider_PwmYMax;
        internal TextBox textBox_PwmYMax;
        internal TextBlock textBlock_PwmYMax;
        internal StackPanel closeSelectionDisplayPanel;
        internal Label label_JiDuiShu;
        internal ComboBox comboBox_JiDuiShu;
        internal Label label_SpdZoom;
        internal ComboBox comboBox_SpdZoom;
        internal Label Kpi_Sel;
        internal ComboBox comboBox_Kpi_Sel;
        internal StackPanel yaxis_scale_config;
        internal Label label_yasix_max;
        internal TextBox yaxis_max;
        internal Label label_yasix_min;
        internal TextBox yaxis_min;
        internal StackPanel speedCtrlCloseDisplayPanel;
        internal Label label_SpdMin_Label;
        /// <summary>
        /// Spd_Min_TextBox reacts to KeyDown and LostFocus. spd_min_int shares its row but gets no
        /// handler here.
        /// </summary>
        internal TextBox Spd_Min_TextBox, spd_min_int;
        internal Label label_SpdMax_Label;
        internal TextBox Spd_Max_TextBox, spd_max_int;
        internal StackPanel speedOpenDisplayPanel, speedCloseDisplayPanel;
        internal Label label_SpdMin;
        internal Slider slider_SpdMin;
        internal TextBox textBox_SpdMin;
        internal TextBlock textBlock_SpdMin;
        internal Label label_SpdMax;
        internal Slider slider_SpdMax;
        internal TextBox textBox_SpdMax;
        internal TextBlock textBlock_SpdMax;
        /// <summary>
        /// These two boxes sit beside slider_Spdctrl_curve. They are tied through CommonFunc to
        /// textBox_Spdctrl and text_Spdctrl on the Display tab.
        /// </summary>
        internal TextBox slider_Spdctrl_curve_textbox, slider_Spdctrl_curve_textbox_p;
        /// <summary>
        /// Uses the same ValueChanged and MouseWheel handlers as slider_Spdctrl, so both sliders
        /// run the same code.
        /// </summary>
        internal Slider slider_Spdctrl_curve;
        internal TabItem tabItem6;
        internal GroupBox groupBox6;
        internal Label label_DebugConfig;
        internal ComboBox comboBox_DebugConfig;
        internal TextBox temp_1, temp_2;
        internal Label label_DebugCT;
        internal RadioButton radioBtn_DebugCTDis, radioBtn_DebugCTEn;
        internal TextBox temp_3;
        internal Label label_Spdctrl;
        internal Slider slider_Spdctrl;
        internal TextBox textBox_Spdctrl, text_Spdctrl;
        internal Label label_BaiFenHao, label_RPM, label93;
        internal TextBox textBox_MotorStatus;
        internal Label lblMessage, label_SpdCode, label_Speed, label_Pwmfin, label_boot;
        internal TextBox textBox_SpdCode, textBox_SpdCode1;
        internal Label Label_Unit1, Label_Unit2;
        internal TextBox textBox_Speed;
        internal Label Label_Unit3;
        internal TextBox textBox_Pwmfin1, textBox_Pwmfin;
        internal Label Label_Unit4;
        internal TextBox textBox_boot;
        internal GroupBox groupBox7;
        internal Label label30;
        internal TextBox textBox_FaultStatus;
        internal Label label_LCPV, label_LCPU, label_Stall0, label_UVLO, label_OVP, label_TSD0, label_OCP;
        /// <summary>
        /// Row turns each of these into a 12 x 12 light gray dot next to its fault label.
        /// </summary>
        internal Ellipse ellipse_LCPV, ellipse_LCPU, ellipse_Stall0, ellipse_UVLO, ellipse_OVP, ellipse_TSD0, ellipse_OCP;
        internal GroupBox inner_OnOff;
        internal Label label_OnOffEn;
        internal CheckBox checkBox_EnNewOnOffTest;
        internal Label label_StartDuty;
        internal TextBox textBox_StartDuty;
        internal Label label_StartUnit, label_StartTime;
        internal TextBox textBox_StartDurationTime;
        internal Label label_StartDurationUnit, label_StopDuty;
        internal TextBox textBox_StopDuty;
        internal Label label_StopUnit, label_StopTime;
        internal TextBox textBox_StopDurationTime;
        internal Label label_StopDurationUnit, label_TotalCnt;
        internal TextBox textBox_TotalOnOffCnt;
        internal Label label_ExeCnt;
        internal TextBox textBox_DoneCnt;
        /// <summary>
        /// Checked and Unchecked both go to checkBox_DirSwitch_Checked, so that one handler runs on
        /// every toggle.
        /// </summary>
        internal CheckBox checkBox_DirSwitch;
        internal Label label_FailCnt;
        internal TextBox textBox_FailCnt;
        internal TabItem tabItem5;
        internal GroupBox groupBox5;
        internal TabItem tabItem7;
        internal Button btn_Generate, btn_WriteEfuse, btn_Verify;
        internal CheckBox checkBox_Vertify_ccfg1, checkBox_Vertify_ccfg2;
        internal Button btn_Open;
        internal Label label_CodeFile;
        internal TextBox textBox_CodeFile;
        internal Label label_SrcCrc;
        /// <summary>
        /// Placed in a Row, so it also starts as a 12 x 12 light gray dot beside
        /// label_VerifyStatus.
        /// </summary>
        internal Ellipse ellipse_Verify;
        internal Label label_TargetCrc, label_VerifyStatus, label_SrcCodeFile, label_ChipCode, label_ext_hall, label_write_ext_hall;
        internal CheckBox checkBox_EnableWritingMode;
        internal Label label_CodeFileAddress, label_Bin_I2CAddr, label_WriteTotalCnt;
        internal TextBox textBox_TotalCnt;
        internal Label label_WritePassedCnt;
        internal TextBox textBox_PassedCnt;
        internal Label label_WriteFailedCnt;
        internal TextBox textBox_FailedCnt;
        internal Button btnRead, btnDebug, btnStartBw, btn_OnOffTest;
        internal CheckBox checkBox_keepreading;
        /// <summary>
        /// Docked at the bottom of the window and left empty here.
        /// </summary>
        internal StatusBar statusBar1;
        /// <summary>
        /// Placed in the Motor Status row, and registered by its Name in a NameScope created for
        /// this window so that it can be found by that name.
        /// </summary>
        internal Ellipse StatusLed;
        #endregion

        #region Layout Construction
        /// <summary>
        /// Creates the window elements and connects their event handlers
        /// </summary>
        public void InitializeComponent()
        {
            // Window
            mainWindow = this;
            mainWindow.Loaded += Window_Loaded;
            mainWindow.Closing += Window_Closing;
            mainWindow.KeyDown += Window_KeyDown;

            mainGrid = new Grid();
            Content = mainGrid;

            // Menu
            menu_File = new MenuItem();
            menuOpen = new MenuItem();
            menuOpen.Click += menuOpen_Click;
            menuSave = new MenuItem();
            menuSave.Click += menuSave_Click;
            menuLoadDefault = new MenuItem();
            menuLoadDefault.Click += MenuLoadDefaultCfg_Click;
            MenuItem menuDebug = new MenuItem();
            menuDebug.Click += menuDebug_Click;
            menuStop = new MenuItem();
            menuStop.Click += menuStop_Click;
            menuAbout = new MenuItem();
            menuAbout.Click += menuAbout_Click;

            Menu menuMain = new Menu();
            menuMain.Items.Add(menu_File);
            menu_File.Header = "_File";
            menuOpen.Header = "_Open";
            menuSave.Header = "_Save";
            menuLoadDefault.Header = "Load _Default";
            menuDebug.Header = "De_bug";
            menuStop.Header = "S_top";
            menuAbout.Header = "_About";
            menu_File.Items.Add(menuOpen);
            menu_File.Items.Add(menuSave);
            menu_File.Items.Add(menuLoadDefault);
            menu_File.Items.Add(menuDebug);
            menu_File.Items.Add(menuStop);
            menu_File.Items.Add(menuAbout);

            // Options and device selection
            grid1 = new Grid();
            label1 = new Label();
            checkBox_RefreshUI = new CheckBox();
            checkBox_StatusLink = new CheckBox();
            checkBox_SimulateComm1 = new CheckBox();
            checkBox_SimulateComm = new CheckBox();
            checkBox_AutoExitMsgBox = new CheckBox();
            checkBox_AutoExitMsgBox.Checked += checkBox_AutoExitMsgBox_Checked;
            checkBox_AutoExitMsgBox.Unchecked += checkBox_AutoExitMsgBox_Unchecked;
            treeView1 = new TreeView();
            treeView1.SelectedItemChanged += treeView1_SelectedItemChanged;
            groupBox0 = new GroupBox();
            textBox_SlvID = new TextBox();
            textBox_SlvID.LostFocus += textBox_SlvID_LostFocus;
            label44 = new Label();
            textBox_UID1 = new TextBox();
            textBox_UID1.LostFocus += textBox_UID1_LostFocus;
            label45 = new Label();
            textBox_SetI2CAddr = new TextBox();
            textBox_SetChipID = new TextBox();
            btn_ReadID = new Button();
            btn_ReadID.Click += btn_ReadID_Click;
            btn_WriteID = new Button();
            btn_WriteID.Click += btn_WriteID_Click;

            HierarchicalDataTemplate treeTemplate = new HierarchicalDataTemplate();
            treeTemplate.ItemsSource = new Binding("Children");
            treeTemplate.VisualTree = new FrameworkElementFactory(typeof(TextBlock));
            treeTemplate.VisualTree.SetBinding(TextBlock.TextProperty, new Binding("DisplayName"));
            treeView1.ItemTemplate = treeTemplate;
            treeView1.Height = 180;
            grid1.Width = 280;
            Fill(grid1, Fill(new StackPanel(),
                Caption(label1, "Options"),
                Caption(checkBox_RefreshUI, "Refresh UI"),
                Caption(checkBox_StatusLink, "Status Link"),
                Caption(checkBox_SimulateComm1, "Log Read Register"),
                Caption(checkBox_SimulateComm, "Log Write Register"),
                Caption(checkBox_AutoExitMsgBox, "Auto Exit Message Box"),
                treeView1,
                Group(groupBox0, "I2C / Chip ID",
                    Row(Caption(label44, "Slave ID:"), textBox_SlvID),
                    Row(Caption(label45, "UID:"), textBox_UID1),
                    Row(Caption(new Label(), "I2C Addr:"), textBox_SetI2CAddr),
                    Row(Caption(new Label(), "Chip ID:"), textBox_SetChipID),
                    Row(Caption(btn_ReadID, "Read ID"), Caption(btn_WriteID, "Write ID")))));

            tabControl1 = new TabControl();
            tabControl1.SelectionChanged += tabControl1_SelectionChanged;

            // Configuration tab
            tabItem1 = new TabItem();
            groupBox22 = new GroupBox();
            label_FGRD = new Label();
            comboBox_FGRD = new ComboBox();
            comboBox_FGRD.SelectionChanged += comboBox_FGRD_SelectionChanged;
            label_BemfHysAdj = new Label();
            comboBox_BemfHysAdj = new ComboBox();
            comboBox_BemfHysAdj.SelectionChanged += comboBox_BemfHysAdj_SelectionChanged;
            label_HallInv = new Label();
            radioBtn_HallInvDis = new RadioButton();
            radioBtn_HallInvDis.Checked += radioBtn_HallInvDis_Checked;
            radioBtn_HallInvEn = new RadioButton();
            radioBtn_HallInvEn.Checked += radioBtn_HallInvEn_Checked;
            label_SpeedMod = new Label();
            radioBtn_SpeedModDis = new RadioButton();
            radioBtn_SpeedModDis.Checked += radioBtn_SpeedMod_PWM_Checked;
            radioBtn_SpeedModEn = new RadioButton();
            radioBtn_SpeedModEn.Checked += radioBtn_SpeedMod_I2C_Checked;
            Speed_Sel = new Label();
            comboBox_Speed_Pin = new ComboBox();
            comboBox_Speed_Pin.SelectionChanged += comboBox_Speed_Pin_SelectionChanged;
            label_PwmFPGAEn = new Label();
            radioBtn_PwmFPGADis = new RadioButton();
            radioBtn_PwmFPGADis.Checked += radioBtn_PwmFPGADis_Checked;
            radioBtn_PwmFPGAEn = new RadioButton();
            radioBtn_PwmFPGAEn.Checked += radioBtn_PwmFPGAEn_Checked;
            label_STADutySel = new Label();
            radioBtn_STADutySelDis = new RadioButton();
            radioBtn_STADutySelDis.Checked += radioBtn_STADutySelDis_Checked;
            radioBtn_STADutySelEn = new RadioButton();
            radioBtn_STADutySelEn.Checked += radioBtn_STADutySelEn_Checked;
            label_DutyStep = new Label();
            comboBox_DutyStep = new ComboBox();
            comboBox_DutyStep.SelectionChanged += comboBox_DutyStep_SelectionChanged;
            label_QuickSTAEN = new Label();
            radioBtn_QuickSTADis = new RadioButton();
            radioBtn_QuickSTADis.Checked += radioBtn_QuickSTADis_Checked;
            radioBtn_QuickSTAEn = new RadioButton();
            radioBtn_QuickSTAEn.Checked += radioBtn_QuickSTAEn_Checked;
            label_PWMISD = new Label();
            radioBtn_PwmISDDis = new RadioButton();
            radioBtn_PwmISDDis.Checked += radioBtn_PwmISDDis_Checked;
            radioBtn_PwmISDEn = new RadioButton();
            radioBtn_PwmISDEn.Checked += radioBtn_PwmISDEn_Checked;
            label_ModeSel = new Label();
            model_sel = new StackPanel();
            slider_ModelSel = new Slider();
            slider_ModelSel.ValueChanged += slider_StaModSel_ValueChanged;
            slider_ModelSel.MouseWheel += slider_StaModSel_MouseWheel;
            label_DrvMode = new Label();
            radioBtn_DrvModeDis = new RadioButton();
            radioBtn_DrvModeDis.Checked += radioBtn_DrvModeDis_Checked;
            radioBtn_DrvModeEn = new RadioButton();
            radioBtn_DrvModeEn.Checked += radioBtn_DrvModeEn_Checked;
            label_Hallext = new Label();
            radioBtn_HallextDis = new RadioButton();
            radioBtn_HallextDis.Checked += radioBtn_HallextDis_Checked;
            radioBtn_HallextEn = new RadioButton();
            radioBtn_HallextEn.Checked += radioBtn_HallextEn_Checked;

            slider_ModelSel.Minimum = 0;
            slider_ModelSel.Maximum = 3;
            slider_ModelSel.IsSnapToTickEnabled = true;
            slider_ModelSel.Width = 160;
            Fill(model_sel, slider_ModelSel);
            Group(groupBox22, "FG/RD",
                Row(Caption(label_FGRD, "FG/RD:"), comboBox_FGRD),
                Row(Caption(label_BemfHysAdj, "BEMF Hys Adj:"), comboBox_BemfHysAdj),
                Row(Caption(label_HallInv, "Hall Inv:"), Pair(radioBtn_HallInvDis, radioBtn_HallInvEn)),
                Row(Caption(label_SpeedMod, "Speed Mode:"), Row(Caption(radioBtn_SpeedModDis, "PWM"), Caption(radioBtn_SpeedModEn, "I2C"))),
                Row(Caption(Speed_Sel, "Speed Pin:"), comboBox_Speed_Pin),
                Row(Caption(label_PwmFPGAEn, "PWM FPGA:"), Pair(radioBtn_PwmFPGADis, radioBtn_PwmFPGAEn)),
                Row(Caption(label_STADutySel, "STA Duty Sel:"), Pair(radioBtn_STADutySelDis, radioBtn_STADutySelEn)),
                Row(Caption(label_DutyStep, "Duty Step:"), comboBox_DutyStep),
                Row(Caption(label_QuickSTAEN, "Quick STA:"), Pair(radioBtn_QuickSTADis, radioBtn_QuickSTAEn)),
                Row(Caption(label_PWMISD, "PWM ISD:"), Pair(radioBtn_PwmISDDis, radioBtn_PwmISDEn)),
                Row(Caption(label_ModeSel, "Mode Sel:"), model_sel),
                Row(Caption(label_DrvMode, "Drive Mode:"), Pair(radioBtn_DrvModeDis, radioBtn_DrvModeEn)),
                Row(Caption(label_Hallext, "Hall Ext:"), Pair(radioBtn_HallextDis, radioBtn_HallextEn)));

            // Protection
            groupBox_Protection = new GroupBox();
            label_FaultRB = new Label();
            comboBox_FaultRB = new ComboBox();
            comboBox_FaultRB.SelectionChanged += comboBox_FaultRB_SelectionChanged;
            label_StallDIS = new Label();
            radioBtn_StallDis = new RadioButton();
            radioBtn_StallDis.Checked += radioBtn_StallDis_Checked;
            radioBtn_StallEn = new RadioButton();
            radioBtn_StallEn.Checked += radioBtn_StallEn_Checked;
            label_hall_plate = new Label();
            radioBtn_HallPlateDis = new RadioButton();
            radioBtn_HallPlateDis.Checked += radioBtn_HallPlateDis_Checked;
            radioBtn_HallPlateEn = new RadioButton();
            radioBtn_HallPlateEn.Checked += radioBtn_HallPlateEn_Checked;
            label_SlpDis = new Label();
            radioBtn_SlpDis = new RadioButton();
            radioBtn_SlpDis.Checked += radioBtn_SlpDis_Checked;
            radioBtn_SlpEn = new RadioButton();
            radioBtn_SlpEn.Checked += radioBtn_SlpEn_Checked;
            label_LCPDis = new Label();
            radioBtn_LCPDis = new RadioButton();
            radioBtn_LCPDis.Checked += radioBtn_LCPDis_Checked;
            radioBtn_LCPEn = new RadioButton();
            radioBtn_LCPEn.Checked += radioBtn_LCPEn_Checked;
            label_LCPSel = new Label();
            comboBox_LCPSel = new ComboBox();
            comboBox_LCPSel.SelectionChanged += comboBox_LCPSel_SelectionChanged;

            Group(groupBox_Protection, "Protection",
                Row(Caption(label_FaultRB, "Fault Release:"), comboBox_FaultRB),
                Row(Caption(label_StallDIS, "Stall:"), Pair(radioBtn_StallDis, radioBtn_StallEn)),
                Row(Caption(label_hall_plate, "Hall Plate:"), Pair(radioBtn_HallPlateDis, radioBtn_HallPlateEn)),
                Row(Caption(label_SlpDis, "Sleep:"), Pair(radioBtn_SlpDis, radioBtn_SlpEn)),
                Row(Caption(label_LCPDis, "LCP:"), Pair(radioBtn_LCPDis, radioBtn_LCPEn)),
                Row(Caption(label_LCPSel, "LCP Sel:"), comboBox_LCPSel));

            // Lead / lag
            groupBox1 = new GroupBox();
            label_risecfg = new Label();
            comboBox_risecfg = new ComboBox();
            comboBox_risecfg.SelectionChanged += comboBox_risecfg_SelectionChanged;
            label_fallcfg = new Label();
            comboBox_fallcfg = new ComboBox();
            comboBox_fallcfg.SelectionChanged += comboBox_fallcfg_SelectionChanged;
            label_AutoLeadEn = new Label();
            radioBtn_AutoLeadDis = new RadioButton();
            // Auto Lead starts disabled, so that DriveControlParamDisplay keeps the Rise/Fall Cfg it selects
            radioBtn_AutoLeadDis.IsChecked = true;
            radioBtn_AutoLeadDis.Checked += radioBtn_AutoLeadDis_Checked;
            radioBtn_AutoLeadEn = new RadioButton();
            radioBtn_AutoLeadEn.Checked += radioBtn_AutoLeadEn_Checked;
            label_StaLeadLag = new Label();
            slider_StaLeadLag = new Slider();
            slider_StaLeadLag.ValueChanged += slider_StaLeadLag_ValueChanged;
            slider_StaLeadLag.MouseWheel += slider_StaLeadLag_MouseWheel;
            textBox_StaLeadLag = new TextBox();
            textBox_StaLeadLag.LostFocus += textBox_StaLeadLag_LostFocus;
            textBlock_StaLeadLag = new TextBlock();
            label_AutoLeadRange = new Label();
            radioBtn_AutoLeadRangeDis = new RadioButton();
            radioBtn_AutoLeadRangeDis.Checked += radioBtn_AutoLeadRangeDis_Checked;
            radioBtn_AutoLeadRangeEn = new RadioButton();
            radioBtn_AutoLeadRangeEn.Checked += radioBtn_AutoLeadRangeEn_Checked;
            radioBtn_AutoLeadRangeThrid = new RadioButton();
            radioBtn_AutoLeadRangeThrid.Checked += radioBtn_AutoLeadRangeThrid_Checked;
            label_AutoLeadSeep = new Label();
            slider_AutoLead = new Slider();
            slider_AutoLead.ValueChanged += slider_AutoLead_ValueChanged;
            slider_AutoLead.MouseWheel += slider_AutoLead_MouseWheel;
            textBox_AutoLeadSeep = new TextBox();
            textBox_AutoLeadSeep.LostFocus += textBox_AutoLeadSeep_LostFocus;
            textBox_AutoLeadSeep.KeyDown += textBox_Auto_Lead_Keydown;
            textBlock_auto_lead_step = new TextBlock();
            label_AutoLeadSrc = new Label();
            radioBtn_AutoLeadSrcZero = new RadioButton();
            radioBtn_AutoLeadSrcZero.Checked += radioBtn_AutoLeadSrc0;
            radioBtn_AutoLeadSrcOne = new RadioButton();
            radioBtn_AutoLeadSrcOne.Checked += radioBtn_AutoLeadSrc1;
            label_leadlag0 = new Label();
            label_leadlag1 = new Label();
            label_leadlag2 = new Label();
            label_leadlag3 = new Label();
            slider_LeadLag0 = new Slider();
            slider_LeadLag0.ValueChanged += slider_LeadLag0_ValueChanged;
            slider_LeadLag0.MouseWheel += slider_LeadLag0_MouseWheel;
            textBox_LeadLag0 = new TextBox();
            textBox_LeadLag0.LostFocus += textBox_LeadLag0_LostFocus;
            textBlock_LeadLag0 = new TextBlock();
            slider_LeadLag1 = new Slider();
            slider_LeadLag1.ValueChanged += slider_LeadLag1_ValueChanged;
            slider_LeadLag1.MouseWheel += slider_LeadLag1_MouseWheel;
            textBox_LeadLag1 = new TextBox();
            textBox_LeadLag1.LostFocus += textBox_LeadLag1_LostFocus;
            textBlock_LeadLag1 = new TextBlock();
            slider_LeadLag2 = new Slider();
            slider_LeadLag2.ValueChanged += slider_LeadLag2_ValueChanged;
            slider_LeadLag2.MouseWheel += slider_LeadLag2_MouseWheel;
            textBox_LeadLag2 = new TextBox();
            textBox_LeadLag2.LostFocus += textBox_LeadLag2_LostFocus;
            textBlock_LeadLag2 = new TextBlock();
            slider_LeadLag3 = new Slider();
            slider_LeadLag3.ValueChanged += slider_LeadLag3_ValueChanged;
            slider_LeadLag3.MouseWheel += slider_LeadLag3_MouseWheel;
            textBox_LeadLag3 = new TextBox();
            textBox_LeadLag3.LostFocus += textBox_LeadLag3_LostFocus;
            textBlock_LeadLag3 = new TextBlock();
            label_Kp = new Label();
            label_Ki = new Label();
            slider_Kp = new Slider();
            slider_Kp.ValueChanged += slider_Kp_ValueChanged;
            slider_Kp.MouseWheel += slider_Kp_MouseWheel;
            textBox_Kp = new TextBox();
            textBox_Kp.LostFocus += textBox_Kp_LostFocus;
            textBlock_Kp = new TextBlock();
            slider_Ki = new Slider();
            slider_Ki.ValueChanged += slider_Ki_ValueChanged;
            slider_Ki.MouseWheel += slider_Ki_MouseWheel;
            textBox_Ki = new TextBox();
            textBox_Ki.LostFocus += textBox_Ki_LostFocus;
            textBlock_Ki = new TextBlock();

            Group(groupBox1, "Drive Control",
                Row(Caption(label_risecfg, "Rise Cfg:"), comboBox_risecfg),
                Row(Caption(label_fallcfg, "Fall Cfg:"), comboBox_fallcfg),
                Row(Caption(label_AutoLeadEn, "Auto Lead:"), Pair(radioBtn_AutoLeadDis, radioBtn_AutoLeadEn)),
                Row(Caption(label_StaLeadLag, "Start Lead/Lag:"), slider_StaLeadLag, textBox_StaLeadLag, textBlock_StaLeadLag),
                Row(Caption(label_AutoLeadRange, "Auto Lead Range:"), Row(Caption(radioBtn_AutoLeadRangeDis, "0"), Caption(radioBtn_AutoLeadRangeEn, "1"), Caption(radioBtn_AutoLeadRangeThrid, "2"))),
                Row(Caption(label_AutoLeadSeep, "Auto Lead Step:"), slider_AutoLead, textBox_AutoLeadSeep, textBlock_auto_lead_step),
                Row(Caption(label_AutoLeadSrc, "Auto Lead Source:"), Row(Caption(radioBtn_AutoLeadSrcZero, "0"), Caption(radioBtn_AutoLeadSrcOne, "1"))),
                Row(Caption(label_leadlag0, "Lead/Lag 0:"), slider_LeadLag0, textBox_LeadLag0, textBlock_LeadLag0),
                Row(Caption(label_leadlag1, "Lead/Lag 1:"), slider_LeadLag1, textBox_LeadLag1, textBlock_LeadLag1),
                Row(Caption(label_leadlag2, "Lead/Lag 2:"), slider_LeadLag2, textBox_LeadLag2, textBlock_LeadLag2),
                Row(Caption(label_leadlag3, "Lead/Lag 3:"), slider_LeadLag3, textBox_LeadLag3, textBlock_LeadLag3),
                Row(Caption(label_Kp, "Kp:"), slider_Kp, textBox_Kp, textBlock_Kp),
                Row(Caption(label_Ki, "Ki:"), slider_Ki, textBox_Ki, textBlock_Ki));
            Tab(tabItem1, "Setting1", groupBox22, groupBox_Protection, groupBox1);

            tabItem2 = new TabItem();
            groupBox2 = new GroupBox();

            Tab(tabItem2, "Reserved", Group(groupBox2, "Reserved"));

            // Register tab
            tabItem3 = new TabItem();
            groupBox3 = new GroupBox();
            label_0xE1 = new Label();
            label_0xE2 = new Label();
            label_0xE3 = new Label();
            label_0xE4 = new Label();
            label_0xE5 = new Label();
            label_0xE6 = new Label();
            label_0xF9 = new Label();
            label_0x85 = new Label();
            text_0xE1 = new TextBox();
            text_0xE1.LostFocus += text_0xE1_LostFocus;
            text_0xE2 = new TextBox();
            text_0xE2.LostFocus += text_0xE2_LostFocus;
            text_0xE3 = new TextBox();
            text_0xE3.LostFocus += text_0xE3_LostFocus;
            text_0xE4 = new TextBox();
            text_0xE4.LostFocus += text_0xE4_LostFocus;
            text_0xE5 = new TextBox();
            text_0xE5.LostFocus += text_0xE5_LostFocus;
            text_0xE6 = new TextBox();
            text_0xE6.LostFocus += text_0xE6_LostFocus;
            text_0xF9 = new TextBox();
            text_0xF9.LostFocus += text_0xF9_LostFocus;
            text_0xF9.KeyDown += text_0xF9_KeyDown;
            btn_write_F9 = new Button();
            btn_write_F9.Click += btn_write_F9_Click;
            text_0x85 = new TextBox();
            text_0x85.LostFocus += text_0x85_LostFocus;
            checkBox_0x85 = new CheckBox();
            checkBox_0x85.Checked += checkBox_0x85_Checked;
            checkBox_0x85.Unchecked += checkBox_0x85_Unchecked;
            btn_ReadBack = new Button();
            btn_ReadBack.Click += btn_ReadBack_Click;
            curve_test_btn = new Button();
            curve_test_btn.Click += TestCurve;
            label_PwmOFFDIS = new Label();
            radioBtn_PwmOFFDis = new RadioButton();
            radioBtn_PwmOFFDis.Checked += radioBtn_PwmOFFDis_Checked;
            radioBtn_PwmOFFEn = new RadioButton();
            radioBtn_PwmOFFEn.Checked += radioBtn_PwmOFFEn_Checked;
            label_AutoLeadWin = new Label();
            label_AutoLeadAccurate = new Label();
            radioBtn_AutoLeadWinDis = new RadioButton();
            radioBtn_AutoLeadWinDis.Checked += radioBtn_AutoLeadWinDis_Checked;
            radioBtn_AutoLeadWinEn = new RadioButton();
            radioBtn_AutoLeadWinEn.Checked += radioBtn_AutoLeadWinEn_Checked;
            radioBtn_AutoLeadAccurateDis = new RadioButton();
            radioBtn_AutoLeadAccurateDis.Checked += radioBtn_AutoLeadAccurateDis_Checked;
            radioBtn_AutoLeadAccurateEn = new RadioButton();
            radioBtn_AutoLeadAccurateEn.Checked += radioBtn_AutoLeadAccurateEn_Checked;
            label_Hall_inm_dis = new Label();
            radioBtn_HallInmDis = new RadioButton();
            radioBtn_HallInmDis.Checked += radioBtn_HallInmDis_Checked;
            radioBtn_HallInmEn = new RadioButton();
            radioBtn_HallInmEn.Checked += radioBtn_HallInmEn_Checked;
            label_HallInm = new Label();
            comboBox_HallInm = new ComboBox();
            comboBox_HallInm.SelectionChanged += comboBox_HallInm_SelectionChanged;
            label_HallHori = new Label();
            label_HallHos = new Label();
            slider_HallHori = new Slider();
            slider_HallHori.ValueChanged += slider_HallHori_ValueChanged;
            slider_HallHori.MouseWheel += slider_HallHori_MouseWheel;
            textBox_HallHori = new TextBox();
            textBox_HallHori.LostFocus += textBox_HallHori_LostFocus;
            slider_HallHos = new Slider();
            slider_HallHos.ValueChanged += slider_HallHos_ValueChanged;
            slider_HallHos.MouseWheel += slider_HallHos_MouseWheel;
            textBox_HallHos = new TextBox();
            textBox_HallHos.LostFocus += textBox_HallHos_LostFocus;
            label_OcpDis = new Label();
            label_OtpDis = new Label();
            label_OvpDis = new Label();
            label_UVLOThr = new Label();
            label_StallThr = new Label();
            radioBtn_OcpDis = new RadioButton();
            radioBtn_OcpDis.Checked += radioBtn_OcpDis_Checked;
            radioBtn_OcpEn = new RadioButton();
            radioBtn_OcpEn.Checked += radioBtn_OcpEn_Checked;
            radioBtn_OtpDis = new RadioButton();
            radioBtn_OtpDis.Checked += radioBtn_OtpDis_Checked;
            radioBtn_OtpEn = new RadioButton();
            radioBtn_OtpEn.Checked += radioBtn_OtpEn_Checked;
            radioBtn_OvpDis = new RadioButton();
            radioBtn_OvpDis.Checked += radioBtn_OvpDis_Checked;
            radioBtn_OvpEn = new RadioButton();
            radioBtn_OvpEn.Checked += radioBtn_OvpEn_Checked;
            radioBtn_UVLOThrDis = new RadioButton();
            radioBtn_UVLOThrDis.Checked += radioBtn_UVLOThrDis_Checked;
            radioBtn_UVLOThrEn = new RadioButton();
            radioBtn_UVLOThrEn.Checked += radioBtn_UVLOThrEn_Checked;
            radioBtn_StallThrDis = new RadioButton();
            radioBtn_StallThrDis.Checked += radioBtn_StallCfgDis_Checked;
            radioBtn_StallThrEn = new RadioButton();
            radioBtn_StallThrEn.Checked += radioBtn_StallCfgEn_Checked;

            Tab(tabItem3, "Setting3", Group(groupBox3, "Registers",
                Row(Caption(label_0xE1, "0xE1:"), text_0xE1),
                Row(Caption(label_0xE2, "0xE2:"), text_0xE2),
                Row(Caption(label_0xE3, "0xE3:"), text_0xE3),
                Row(Caption(label_0xE4, "0xE4:"), text_0xE4),
                Row(Caption(label_0xE5, "0xE5:"), text_0xE5),
                Row(Caption(label_0xE6, "0xE6:"), text_0xE6),
                Row(Caption(label_0xF9, "0xF9:"), text_0xF9, Caption(btn_write_F9, "Write F9")),
                Row(Caption(label_0x85, "0x85:"), text_0x85, Caption(checkBox_0x85, "Manual")),
                Row(Caption(btn_ReadBack, "Read Back"), Caption(curve_test_btn, "Curve Test")),
                Row(Caption(label_PwmOFFDIS, "PWM OFF:"), Pair(radioBtn_PwmOFFDis, radioBtn_PwmOFFEn)),
                Row(Caption(label_AutoLeadWin, "Auto Lead Window:"), Pair(radioBtn_AutoLeadWinDis, radioBtn_AutoLeadWinEn)),
                Row(Caption(label_AutoLeadAccurate, "Auto Lead Accurate:"), Pair(radioBtn_AutoLeadAccurateDis, radioBtn_AutoLeadAccurateEn)),
                Row(Caption(label_Hall_inm_dis, "Hall Inm:"), Pair(radioBtn_HallInmDis, radioBtn_HallInmEn)),
                Row(Caption(label_HallInm, "Hall Inm Mode:"), comboBox_HallInm),
                Row(Caption(label_HallHori, "Hall Hori:"), slider_HallHori, textBox_HallHori),
                Row(Caption(label_HallHos, "Hall Hos:"), slider_HallHos, textBox_HallHos),
                Row(Caption(label_OcpDis, "OCP:"), Pair(radioBtn_OcpDis, radioBtn_OcpEn)),
                Row(Caption(label_OtpDis, "OTP:"), Pair(radioBtn_OtpDis, radioBtn_OtpEn)),
                Row(Caption(label_OvpDis, "OVP:"), Pair(radioBtn_OvpDis, radioBtn_OvpEn)),
                Row(Caption(label_UVLOThr, "UVLO Threshold:"), Pair(radioBtn_UVLOThrDis, radioBtn_UVLOThrEn)),
                Row(Caption(label_StallThr, "Stall Threshold:"), Pair(radioBtn_StallThrDis, radioBtn_StallThrEn))));

            // Speed curve tab
            tabItem4 = new TabItem();
            outputControl = new ContentControl();
            runningContentControl = new ContentControl();
            label_SpdLoopEN = new Label();
            radioBtn_SpdLoopDis = new RadioButton();
            radioBtn_SpdLoopDis.Checked += radioBtn_SpdLoopDis_Checked;
            radioBtn_SpdLoopEn = new RadioButton();
            radioBtn_SpdLoopEn.Checked += radioBtn_SpdLoopEn_Checked;
            curve_sel_stackpanel = new StackPanel();
            label_CurveSEL = new Label();
            radioBtn_CurveSELDis = new RadioButton();
            radioBtn_CurveSELDis.Checked += radioBtn_CurveSELDis_Checked;
            radioBtn_CurveSELEn = new RadioButton();
            radioBtn_CurveSELEn.Checked += radioBtn_CurveSELEn_Checked;
            spd_100EN = new StackPanel();
            label_Spd100En = new Label();
            radioBtn_Spd100Dis = new RadioButton();
            radioBtn_Spd100Dis.Checked += radioBtn_Spd100Dis_Checked;
            radioBtn_Spd100En = new RadioButton();
            radioBtn_Spd100En.Checked += radioBtn_Spd100En_Checked;
            label_PwmX_On = new Label();
            slider_PwmXON = new Slider();
            slider_PwmXON.ValueChanged += slider_PwmXON_ValueChanged;
            slider_PwmXON.MouseWheel += slider_PwmXON_MouseWheel;
            textBox_PwmXON = new TextBox();
            textBox_PwmXON.KeyDown += textBox_PwmXON_KeyDown;
            textBlock_PwmXON = new TextBlock();
            label_PwmX_P = new Label();
            slider_PwmXP = new Slider();
            slider_PwmXP.ValueChanged += slider_PwmXP_ValueChanged;
            slider_PwmXP.MouseWheel += slider_PwmXP_MouseWheel;
            textBox_PwmXP = new TextBox();
            textBox_PwmXP.KeyDown += textBox_PwmXP_KeyDown;
            textBox_PwmXP.TextChanged += textBox_PWMXP_TextChange;
            textBlock_PwmXP = new TextBlock();
            pwmDisPlayPanel = new StackPanel();
            label_PwmY_On = new Label();
            slider_PwmYON = new Slider();
            slider_PwmYON.ValueChanged += slider_PwmYON_ValueChanged;
            slider_PwmYON.MouseWheel += slider_PwmYON_MouseWheel;
            textBox_PwmYON = new TextBox();
            textBox_PwmYON.KeyDown += textBox_PwmYON_KeyDown;
            textBox_PwmYON.TextChanged += textBox_PWMYON_TextChange;
            textBlock_PwmYON = new TextBlock();
            label_PwmY_50 = new Label();
            slider_PwmY50 = new Slider();
            slider_PwmY50.ValueChanged += slider_PwmY50_ValueChanged;
            slider_PwmY50.MouseWheel += slider_PwmY50_MouseWheel;
            textBox_PwmY50 = new TextBox();
            textBox_PwmY50.KeyDown += textBox_PwmY50_KeyDown;
            textBox_PwmY50.TextChanged += textBox_PWMYM50_TextChange;
            textBlock_PwmY50 = new TextBlock();
            label_PwmY_75 = new Label();
            slider_PwmY75 = new Slider();
            slider_PwmY75.ValueChanged += slider_PwmY75_ValueChanged;
            slider_PwmY75.MouseWheel += slider_PwmY75_MouseWheel;
            textBox_PwmY75 = new TextBox();
            textBox_PwmY75.KeyDown += textBox_PwmY75_KeyDown;
            textBox_PwmY75.TextChanged += textBox_PWMYM75_TextChange;
            textBlock_PwmY75 = new TextBlock();
            label_PwmY_Max = new Label();
            slider_PwmYMax = new Slider();
            slider_PwmYMax.ValueChanged += slider_PwmYMax_ValueChanged;
            slider_PwmYMax.MouseWheel += slider_PwmYMax_MouseWheel;
            textBox_PwmYMax = new TextBox();
            textBox_PwmYMax.KeyDown += textBox_PwmYMax_KeyDown;
            textBox_PwmYMax.TextChanged += textBox_PWMYMAX_TextChange;
            textBlock_PwmYMax = new TextBlock();
            closeSelectionDisplayPanel = new StackPanel();
            label_JiDuiShu = new Label();
            comboBox_JiDuiShu = new ComboBox();
            comboBox_JiDuiShu.SelectionChanged += comboBox_JiDuiShu_SelectionChanged;
            label_SpdZoom = new Label();
            comboBox_SpdZoom = new ComboBox();
            comboBox_SpdZoom.SelectionChanged += comboBox_SpdZoom_SelectionChanged;
            Kpi_Sel = new Label();
            comboBox_Kpi_Sel = new ComboBox();
            comboBox_Kpi_Sel.SelectionChanged += comboBox_Kpi_Sel_SelectionChanged;
            yaxis_scale_config = new StackPanel();
            label_yasix_max = new Label();
            yaxis_max = new TextBox();
            yaxis_max.KeyDown += yaxis_max_KeyDown;
            yaxis_max.LostFocus += yaxis_max_LostFocus;
            label_yasix_min = new Label();
            yaxis_min = new TextBox();
            yaxis_min.KeyDown += yaxis_min_KeyDown;
            yaxis_min.LostFocus += yaxis_min_LostFocus;
            speedCtrlCloseDisplayPanel = new StackPanel();
            label_SpdMin_Label = new Label();
            Spd_Min_TextBox = new TextBox();
            Spd_Min_TextBox.KeyDown += Spd_Min_TextBox_KeyDown_Event;
            Spd_Min_TextBox.LostFocus += Spd_Min_TextBox_LostFocus;
            spd_min_int = new TextBox();
            label_SpdMax_Label = new Label();
            Spd_Max_TextBox = new TextBox();
            Spd_Max_TextBox.KeyDown += Spd_Max_TextBox_KeyDown_Event;
            Spd_Max_TextBox.LostFocus += Spd_Max_TextBox_LostFocus;
            spd_max_int = new TextBox();
            speedOpenDisplayPanel = new StackPanel();
            speedCloseDisplayPanel = new StackPanel();
            label_SpdMin = new Label();
            slider_SpdMin = new Slider();
            slider_SpdMin.ValueChanged += slider_SpdMin_ValueChanged;
            slider_SpdMin.MouseWheel += slider_SpdMin_MouseWheel;
            textBox_SpdMin = new TextBox();
            textBox_SpdMin.LostFocus += textBox_SpdMin_LostFocus;
            textBox_SpdMin.TextChanged += textBox_SpdMin_TextChange;
            textBlock_SpdMin = new TextBlock();
            label_SpdMax = new Label();
            slider_SpdMax = new Slider();
            slider_SpdMax.ValueChanged += slider_SpdMax_ValueChanged;
            slider_SpdMax.MouseWheel += slider_SpdMax_MouseWheel;
            textBox_SpdMax = new TextBox();
            textBox_SpdMax.KeyDown += textBox_SpdMax_KeyDown;
            textBox_SpdMax.LostFocus += textBox_SpdMax_LostFocus;
            textBox_SpdMax.TextChanged += textBox_SpdMax_TextChange;
            textBlock_SpdMax = new TextBlock();
            slider_Spdctrl_curve_textbox = new TextBox();
            slider_Spdctrl_curve_textbox_p = new TextBox();
            slider_Spdctrl_curve = new Slider();
            slider_Spdctrl_curve.ValueChanged += slider_Spdctrl_ValueChanged;
            slider_Spdctrl_curve.MouseWheel += slider_Spdctrl_MouseWheel;

            // the speed curve and the characteristic curve share one place; the characteristic curve shows first
            Grid gridCurve = new Grid();
            gridCurve.Width = 900;
            gridCurve.Height = 360;
            outputControl.Visibility = Visibility.Hidden;
            Fill(gridCurve, outputControl, runningContentControl);
            textBlock_PwmXON.Text = "0";
            textBlock_PwmXP.Text = "0";
            textBlock_PwmYON.Text = "0";
            textBlock_PwmY50.Text = "0";
            textBlock_PwmY75.Text = "0";
            textBlock_PwmYMax.Text = "0";
            Tab(tabItem4, "Curve", gridCurve, Fill(new StackPanel(),
                Row(Caption(label_SpdLoopEN, "Speed Loop:"), Pair(radioBtn_SpdLoopDis, radioBtn_SpdLoopEn)),
                Fill(curve_sel_stackpanel, Row(Caption(label_CurveSEL, "Curve Sel:"), Pair(radioBtn_CurveSELDis, radioBtn_CurveSELEn))),
                Fill(spd_100EN, Row(Caption(label_Spd100En, "Speed 100%:"), Pair(radioBtn_Spd100Dis, radioBtn_Spd100En))),
                Row(Caption(label_PwmX_On, "PWM X On:"), slider_PwmXON, textBox_PwmXON, textBlock_PwmXON),
                Row(Caption(label_PwmX_P, "PWM X P:"), slider_PwmXP, textBox_PwmXP, textBlock_PwmXP),
                Fill(pwmDisPlayPanel,
                    Row(Caption(label_PwmY_On, "PWM Y On:"), slider_PwmYON, textBox_PwmYON, textBlock_PwmYON),
                    Row(Caption(label_PwmY_50, "PWM Y 50:"), slider_PwmY50, textBox_PwmY50, textBlock_PwmY50),
                    Row(Caption(label_PwmY_75, "PWM Y 75:"), slider_PwmY75, textBox_PwmY75, textBlock_PwmY75),
                    Row(Caption(label_PwmY_Max, "PWM Y Max:"), slider_PwmYMax, textBox_PwmYMax, textBlock_PwmYMax))),
                Fill(new StackPanel(),
                Fill(closeSelectionDisplayPanel,
                    Row(Caption(label_JiDuiShu, "Pole Pairs:"), comboBox_JiDuiShu),
                    Row(Caption(label_SpdZoom, "Speed Zoom:"), comboBox_SpdZoom),
                    Row(Caption(Kpi_Sel, "KPI Sel:"), comboBox_Kpi_Sel)),
                Fill(yaxis_scale_config,
                    Row(Caption(label_yasix_max, "Y Axis Max:"), yaxis_max),
                    Row(Caption(label_yasix_min, "Y Axis Min:"), yaxis_min)),
                Fill(speedCtrlCloseDisplayPanel,
                    Row(Caption(label_SpdMin_Label, "Min Speed (RPM):"), Spd_Min_TextBox, spd_min_int),
                    Row(Caption(label_SpdMax_Label, "Max Speed (RPM):"), Spd_Max_TextBox, spd_max_int)),
                Fill(speedOpenDisplayPanel, Fill(speedCloseDisplayPanel,
                    Row(Caption(label_SpdMin, "Speed Min:"), slider_SpdMin, textBox_SpdMin, textBlock_SpdMin),
                    Row(Caption(label_SpdMax, "Speed Max:"), slider_SpdMax, textBox_SpdMax, textBlock_SpdMax))),
                Row(Caption(new Label(), "Speed Control:"), slider_Spdctrl_curve, slider_Spdctrl_curve_textbox, slider_Spdctrl_curve_textbox_p)));

            // Debug tab
            tabItem6 = new TabItem();
            groupBox6 = new GroupBox();
            label_DebugConfig = new Label();
            comboBox_DebugConfig = new ComboBox();
            comboBox_DebugConfig.SelectionChanged += comboBox_DebugConfig_SelectionChanged;
            temp_1 = new TextBox();
            temp_2 = new TextBox();
            label_DebugCT = new Label();
            radioBtn_DebugCTDis = new RadioButton();
            radioBtn_DebugCTDis.Checked += radioBtn_DebugCTDis_Checked;
            radioBtn_DebugCTEn = new RadioButton();
            radioBtn_DebugCTEn.Checked += radioBtn_DebugCTEn_Checked;
            temp_3 = new TextBox();
            label_Spdctrl = new Label();
            slider_Spdctrl = new Slider();
            slider_Spdctrl.ValueChanged += slider_Spdctrl_ValueChanged;
            slider_Spdctrl.MouseWheel += slider_Spdctrl_MouseWheel;
            textBox_Spdctrl = new TextBox();
            textBox_Spdctrl.LostFocus += textBox_Spdctrl_LostFocus;
            text_Spdctrl = new TextBox();
            text_Spdctrl.KeyDown += text_Spdctrl_KeyDown;
            // the Curve tab's speed control mirrors this one
            CommonFunc.SetBinding2Slider(slider_Spdctrl, slider_Spdctrl_curve);
            CommonFunc.SetBinding2TextBox(textBox_Spdctrl, slider_Spdctrl_curve_textbox);
            CommonFunc.SetBinding2TextBox(text_Spdctrl, slider_Spdctrl_curve_textbox_p);
            label_BaiFenHao = new Label();
            label_RPM = new Label();
            label93 = new Label();
            textBox_MotorStatus = new TextBox();
            lblMessage = new Label();
            label_SpdCode = new Label();
            label_Speed = new Label();
            label_Pwmfin = new Label();
            label_boot = new Label();
            textBox_SpdCode = new TextBox();
            textBox_SpdCode1 = new TextBox();
            Label_Unit1 = new Label();
            Label_Unit2 = new Label();
            textBox_Speed = new TextBox();
            Label_Unit3 = new Label();
            textBox_Pwmfin1 = new TextBox();
            textBox_Pwmfin = new TextBox();
            Label_Unit4 = new Label();
            textBox_boot = new TextBox();
            StatusLed = new Ellipse();

            // ExecuteDebugOpt animates StatusLed by its name; it sits beside lblMessage, as InitUserControl rebuilds statusBar1
            StatusLed.Name = "StatusLed";
            NameScope.SetNameScope(this, new NameScope());
            RegisterName(StatusLed.Name, StatusLed);

            lblMessage.Content = "IDLE";
            Group(groupBox6, "Status",
                Row(Caption(label_DebugConfig, "Debug Config:"), comboBox_DebugConfig, temp_1, temp_2),
                Row(Caption(label_DebugCT, "Debug CT:"), Pair(radioBtn_DebugCTDis, radioBtn_DebugCTEn), temp_3),
                Row(Caption(label_Spdctrl, "Speed Control:"), slider_Spdctrl, textBox_Spdctrl, text_Spdctrl, Caption(label_BaiFenHao, "%"), Caption(label_RPM, "RPM")),
                Row(Caption(label93, "Motor Status:"), textBox_MotorStatus, lblMessage, StatusLed),
                Row(Caption(label_SpdCode, "Speed Code:"), textBox_SpdCode, textBox_SpdCode1, Caption(Label_Unit1, "%"), Caption(Label_Unit2, "RPM")),
                Row(Caption(label_Speed, "Speed:"), textBox_Speed, Caption(Label_Unit3, "RPM")),
                Row(Caption(label_Pwmfin, "PWM Fin:"), textBox_Pwmfin1, textBox_Pwmfin, Caption(Label_Unit4, "%")),
                Row(Caption(label_boot, "Boot:"), textBox_boot));

            // Fault status
            groupBox7 = new GroupBox();
            label30 = new Label();
            textBox_FaultStatus = new TextBox();
            label_LCPV = new Label();
            label_LCPU = new Label();
            label_Stall0 = new Label();
            label_UVLO = new Label();
            label_OVP = new Label();
            label_TSD0 = new Label();
            label_OCP = new Label();
            ellipse_LCPV = new Ellipse();
            ellipse_LCPU = new Ellipse();
            ellipse_Stall0 = new Ellipse();
            ellipse_UVLO = new Ellipse();
            ellipse_OVP = new Ellipse();
            ellipse_TSD0 = new Ellipse();
            ellipse_OCP = new Ellipse();

            Group(groupBox7, "Fault Status",
                Row(Caption(label30, "Fault Status:"), textBox_FaultStatus),
                Row(ellipse_LCPV, Caption(label_LCPV, "LCP V")),
                Row(ellipse_LCPU, Caption(label_LCPU, "LCP U")),
                Row(ellipse_Stall0, Caption(label_Stall0, "Stall")),
                Row(ellipse_UVLO, Caption(label_UVLO, "UVLO")),
                Row(ellipse_OVP, Caption(label_OVP, "OVP")),
                Row(ellipse_TSD0, Caption(label_TSD0, "TSD")),
                Row(ellipse_OCP, Caption(label_OCP, "OCP")));

            // On / off test
            inner_OnOff = new GroupBox();
            label_OnOffEn = new Label();
            checkBox_EnNewOnOffTest = new CheckBox();
            checkBox_EnNewOnOffTest.Click += checkBox_EnNewOnOffTest_Click;
            label_StartDuty = new Label();
            textBox_StartDuty = new TextBox();
            textBox_StartDuty.LostFocus += textBox_StartDuty_LostFocus;
            label_StartUnit = new Label();
            label_StartTime = new Label();
            textBox_StartDurationTime = new TextBox();
            textBox_StartDurationTime.LostFocus += textBox_StartDurationTime_LostFocus;
            label_StartDurationUnit = new Label();
            label_StopDuty = new Label();
            textBox_StopDuty = new TextBox();
            textBox_StopDuty.LostFocus += textBox_StopDuty_LostFocus;
            label_StopUnit = new Label();
            label_StopTime = new Label();
            textBox_StopDurationTime = new TextBox();
            textBox_StopDurationTime.LostFocus += textBox_StopDurationTime_LostFocus;
            label_StopDurationUnit = new Label();
            label_TotalCnt = new Label();
            textBox_TotalOnOffCnt = new TextBox();
            textBox_TotalOnOffCnt.LostFocus += textBox_TotalOnOffCnt_LostFocus;
            label_ExeCnt = new Label();
            textBox_DoneCnt = new TextBox();
            checkBox_DirSwitch = new CheckBox();
            checkBox_DirSwitch.Checked += checkBox_DirSwitch_Checked;
            checkBox_DirSwitch.Unchecked += checkBox_DirSwitch_Checked;
            label_FailCnt = new Label();
            textBox_FailCnt = new TextBox();

            Group(inner_OnOff, "On/Off Test",
                Row(Caption(label_OnOffEn, "On/Off Test:"), Caption(checkBox_EnNewOnOffTest, "Enable"), Caption(checkBox_DirSwitch, "Direction Switch")),
                Row(Caption(label_StartDuty, "Start Duty:"), textBox_StartDuty, Caption(label_StartUnit, "%")),
                Row(Caption(label_StartTime, "Start Time:"), textBox_StartDurationTime, Caption(label_StartDurationUnit, "s")),
                Row(Caption(label_StopDuty, "Stop Duty:"), textBox_StopDuty, Caption(label_StopUnit, "%")),
                Row(Caption(label_StopTime, "Stop Time:"), textBox_StopDurationTime, Caption(label_StopDurationUnit, "s")),
                Row(Caption(label_TotalCnt, "Total Count:"), textBox_TotalOnOffCnt),
                Row(Caption(label_ExeCnt, "Executed:"), textBox_DoneCnt),
                Row(Caption(label_FailCnt, "Failed:"), textBox_FailCnt));

            tabItem5 = new TabItem();
            groupBox5 = new GroupBox();

            Tab(tabItem5, "Protect&Other", Group(groupBox5, "Other"));
            Tab(tabItem6, "Display", groupBox6, groupBox7, inner_OnOff);

            // EFuse tab
            tabItem7 = new TabItem();
            btn_Generate = new Button();
            btn_Generate.Click += btn_Generate_Click;
            btn_WriteEfuse = new Button();
            btn_WriteEfuse.Click += btn_WriteEfuse_Click;
            btn_Verify = new Button();
            btn_Verify.Click += btn_Verify_Click;
            checkBox_Vertify_ccfg1 = new CheckBox();
            checkBox_Vertify_ccfg1.Checked += checkBox_Vertify_ccfg1_Checked;
            checkBox_Vertify_ccfg2 = new CheckBox();
            checkBox_Vertify_ccfg2.Checked += checkBox_Vertify_ccfg2_Checked;
            btn_Open = new Button();
            btn_Open.Click += btn_Open_Click;
            label_CodeFile = new Label();
            textBox_CodeFile = new TextBox();
            label_SrcCrc = new Label();
            ellipse_Verify = new Ellipse();
            label_TargetCrc = new Label();
            label_VerifyStatus = new Label();
            label_SrcCodeFile = new Label();
            label_ChipCode = new Label();
            label_ext_hall = new Label();
            label_write_ext_hall = new Label();
            checkBox_EnableWritingMode = new CheckBox();
            checkBox_EnableWritingMode.Click += checkBox_EnableWritingMode_Click;
            label_CodeFileAddress = new Label();
            label_Bin_I2CAddr = new Label();
            label_WriteTotalCnt = new Label();
            textBox_TotalCnt = new TextBox();
            label_WritePassedCnt = new Label();
            textBox_PassedCnt = new TextBox();
            textBox_PassedCnt.KeyDown += textBox_PassedCnt_KeyDown;
            textBox_PassedCnt.LostFocus += textBox_PassedCnt_LostFocus;
            label_WriteFailedCnt = new Label();
            textBox_FailedCnt = new TextBox();
            textBox_FailedCnt.KeyDown += textBox_FailedCnt_KeyDown;
            textBox_FailedCnt.LostFocus += textBox_FailedCnt_LostFocus;

            textBox_CodeFile.Width = 400;
            Tab(tabItem7, "Download", Fill(new StackPanel(),
                Row(Caption(btn_Generate, "Generate"), Caption(btn_WriteEfuse, "Write Efuse"), Caption(btn_Verify, "Verify"),
                    Caption(checkBox_Vertify_ccfg1, "CCFG1"), Caption(checkBox_Vertify_ccfg2, "CCFG2")),
                Row(Caption(label_CodeFile, "Code File:"), textBox_CodeFile, Caption(btn_Open, "Open...")),
                Row(Caption(label_SrcCodeFile, "Source CRC:"), Caption(label_SrcCrc, "0x0000")),
                Row(Caption(label_ChipCode, "Chip CRC:"), Caption(label_TargetCrc, "0x0000"), ellipse_Verify, label_VerifyStatus),
                Row(Caption(label_CodeFileAddress, "I2C Address:"), label_Bin_I2CAddr),
                Row(label_ext_hall, label_write_ext_hall),
                Row(Caption(checkBox_EnableWritingMode, "Writing Mode")),
                Row(Caption(label_WriteTotalCnt, "Total:"), textBox_TotalCnt, Caption(label_WritePassedCnt, "Passed:"), textBox_PassedCnt,
                    Caption(label_WriteFailedCnt, "Failed:"), textBox_FailedCnt)));

            // Command buttons and status bar
            btnRead = new Button();
            btnRead.Click += btnRead_Click;
            btnDebug = new Button();
            btnDebug.Click += btnDebug_Click;
            btnStartBw = new Button();
            btnStartBw.Click += btnStartBw_Click;
            btn_OnOffTest = new Button();
            btn_OnOffTest.Click += btn_OnOffTest_Click;
            checkBox_keepreading = new CheckBox();
            statusBar1 = new StatusBar();

            // Window content
            DockPanel dockMain = new DockPanel();
            DockPanel.SetDock(menuMain, Dock.Top);
            DockPanel.SetDock(statusBar1, Dock.Bottom);
            StackPanel commandRow = Row(Caption(btnRead, "Read"), Caption(btnDebug, "Debug"), Caption(btnStartBw, "Stop"),
                Caption(btn_OnOffTest, "On/Off Test"), Caption(checkBox_keepreading, "Keep Reading"));
            DockPanel.SetDock(commandRow, Dock.Bottom);
            DockPanel.SetDock(grid1, Dock.Left);
            Fill(dockMain, menuMain, statusBar1, commandRow, grid1, tabControl1);
            Fill(mainGrid, dockMain);
            Width = 1280;
            Height = 860;
        }

        /// <summary>
        /// Sets the caption of a label, button, check box or radio button
        /// </summary>
        private static T Caption<T>(T control, string strCaption) where T : ContentControl
        {
            // Only Content is set, so any ContentControl (label, button, check box, radio button)
            // takes a plain string caption.
            control.Content = strCaption;
            // Returning the same control lets Caption calls nest directly inside Row, Pair and
            // Group arguments.
            return control;
        }

        /// <summary>
        /// Adds the elements to a panel
        /// </summary>
        private static T Fill<T>(T panel, params UIElement[] elements) where T : Panel
        {
            // Children are added in argument order. In a DockPanel that order is the layout: for
            // dockMain the menu takes the top, the status bar the bottom, the command row the
            // bottom just above it, grid1 the left, and tabControl1, as the last child, fills what
            // remains. A WPF element can have only one parent, so each control may be passed to
            // Fill or Row once.
            foreach (UIElement element in elements)
            {
                panel.Children.Add(element);
            }
            return panel;
        }

        /// <summary>
        /// Lays the controls out in one row, the caption label first
        /// </summary>
        private static StackPanel Row(params FrameworkElement[] controls)
        {
            // Each call makes a new horizontal panel with a 2-pixel margin, so rows can themselves
            // be nested inside other rows.
            StackPanel row = new StackPanel();
            row.Orientation = Orientation.Horizontal;
            row.Margin = new Thickness(2);
            foreach (FrameworkElement control in controls)
            {
                control.VerticalAlignment = VerticalAlignment.Center;
                // Any Margin set on the control beforehand is replaced here.
                control.Margin = new Thickness(2, 0, 6, 0);
                // Widths apply only while Width is still unset (NaN). For example,
                // textBox_CodeFile has its Width set to 400 before Row is called and keeps it,
                // while every other text box gets 60.
                if (double.IsNaN(control.Width))
                {
                    // Only a Label in first position gets 130, so row captions line up in one
                    // column. A later label such as a "%" unit keeps its automatic width, and a
                    // button in first position is not widened.
                    if (control is Label && row.Children.Count == 0)
                        control.Width = 130;
                    else if (control is Slider || control is ComboBox)
                        control.Width = 160;
                    else if (control is TextBox || control is TextBlock)
                        control.Width = 60;
                    else if (control is Ellipse)
                        control.Width = control.Height = 12;
                }
                // Every slider placed directly in a row snaps to ticks. Sliders nested in another
                // panel, such as slider_ModelSel, are not affected.
                if (control is Slider)
                    ((Slider)control).IsSnapToTickEnabled = true;
                if (control is Ellipse)
                    ((Ellipse)control).Fill = System.Windows.Media.Brushes.LightGray;
                // A nested Row or Pair is a StackPanel, which no width rule matches. It still gets
                // the centering and the margin above.
                row.Children.Add(control);
            }
            return row;
        }

        /// <summary>
        /// A Disable/Enable radio pair in a row of its own, so that the two make one group
        /// </summary>
        private static StackPanel Pair(RadioButton radioBtnDis, RadioButton radioBtnEn)
        {
            // The Disable button always comes first. Being alone in this panel, the two buttons
            // group only with each other.
            return Row(Caption(radioBtnDis, "Disable"), Caption(radioBtnEn, "Enable"));
        }

        /// <summary>
        /// Stacks the rows as the content of a group box
        /// </summary>
        private static GroupBox Group(GroupBox groupBox, string strHeader, params UIElement[] rows)
        {
            groupBox.Header = strHeader;
            // The rows are stacked vertically in a new panel, which replaces any content the group
            // box had.
            groupBox.Content = Fill(new StackPanel(), rows);
            groupBox.Margin = new Thickness(4);
            return groupBox;
        }

        /// <summary>
        /// Puts the sections side by side on a tab page and adds the page to the tab control
        /// </summary>
        private void Tab(TabItem tabItem, string strHeader, params UIElement[] sections)
        {
            // A ScrollViewer by default scrolls vertically and gives its content a fixed width, so
            // the WrapPanel moves sections that do not fit onto a new line instead of widening the
            // page.
            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.Content = Fill(new WrapPanel(), sections);
            tabItem.Header = strHeader;
            tabItem.Content = scrollViewer;
            // Pages appear in the order Tab is called: Setting1, Reserved, Setting3, Curve,
            // Protect&Other, Display, Download. This method reads tabControl1, so it must run
            // after tabControl1 is created.
            tabControl1.Items.Add(tabItem);
        }
        #endregion
    }
}
