/*
 * Password gate for the special register settings. A trimmed, non-empty entry that matches a fixed
 * string opens SpecialSettingWindow modally with the main window's motor configuration. While that
 * dialog is open the main window's read button is visible, and edits come back through
 * PassValuesEvent into the main configuration. A wrong or empty entry shows a message and the
 * window stays open. Enter in the password box acts like OK.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Backing field for the mainWindow property.
        /// </summary>
        MainWindow m_mainWindow;
        public LoginWindow()
        {
            InitializeComponent();

            // Set through the property, and used for the configuration and the read button.
            mainWindow = (MainWindow)(Application.Current.MainWindow);
             // Gives the password box focus with its text selected, so typing replaces any old
             // entry.
             System.Windows.Input.FocusManager.SetFocusedElement(this, passwordBox_Super);
            this.passwordBox_Super.SelectAll();
            this.passwordBox_Super.Focus();
        }


        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            HandleOK();
        }
        /// <summary>
        /// Returns 0 when the dialog was opened, 1 for a wrong password and 2 for an empty entry;
        /// the event handlers ignore this value.
        /// </summary>
        private int HandleOK()
        {
            int nRet = 0;
            // The trimmed text is written back, so leading and trailing spaces never count.
            this.passwordBox_Super.Password = this.passwordBox_Super.Password.Trim();
            string str = "PASSWORD_PLACEHOLDER";

            if (this.passwordBox_Super.Password.Length > 0)
            {
                if (this.passwordBox_Super.Password == str)
                {

                    SpecialSettingWindow q = new SpecialSettingWindow();
                    q.m_sSpecialParamCfg = mainWindow.m_sMotorParamCfg;

                    // Subscribed before ShowDialog, so values passed while the dialog is open
                    // reach ReceiveValues.
                    q.PassValuesEvent += new SpecialSettingWindow.PassValuesHandler(ReceiveValues);
                    this.Visibility = System.Windows.Visibility.Hidden;
                    this.mainWindow.btnRead.Visibility = System.Windows.Visibility.Visible;
                    // ShowDialog blocks until the settings dialog closes; only then is this window
                    // closed and the read button hidden again.
                    q.ShowDialog();
                    Close();

                    this.mainWindow.btnRead.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    MessageBox.Show("Error password，please input correct password！");
                    this.passwordBox_Super.Password = "";
                    nRet = 1;
                }
            }
            else
            {
                MessageBox.Show("The input string should not be empty！");
                nRet = 2;
            }

            return nRet;
        }
        /// <summary>
        /// Replaces only the special register part of the main window's motor configuration.
        /// </summary>
        private void ReceiveValues(object sender, PassValuesEventArgs e)
        {
            mainWindow.m_sMotorParamCfg.m_sSpecialRegCfg = e.SpecialParamCfg;
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void ShowModalDialog(bool bShow)
        {
        }

        public MainWindow mainWindow
        {
            get { return m_mainWindow; }
            set { m_mainWindow = value; }
        }

        /// <summary>
        /// Return is handled like the OK button.
        /// </summary>
        private void passwordBox_Super_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key==Key.Return)
            {
                HandleOK();
            }
        }
    }
}
