/*
 * Dialog for editing a Y-axis range. The caller sets YMAX and YMIN before showing it, and
 * Window_Loaded puts them into the text boxes. Each box is parsed when it loses focus; text that
 * does not parse leaves the old value. OK and Cancel set DialogResult, which closes a window
 * opened with ShowDialog and tells the caller whether to use the values.
 */
using System.Windows;
using System.Windows.Controls;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// Interaction logic for UserInputEventWin.xaml
    /// </summary>
    public partial class UserInputEventWin : Window
    {

        /// <summary>
        /// Input and output of the dialog; the fields never check that YMIN is below YMAX.
        /// </summary>
        public double YMAX;
        public double YMIN;

        public UserInputEventWin()
        {
            InitializeComponent();

        }

        private void input_ok_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window; this works only when it was opened with
            // ShowDialog.
            DialogResult = true;
        }

        private void input_cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void user_input_max_value_LostFocus(object sender, RoutedEventArgs e)
        {
            double val;
            // Parsing uses the current culture; for example "abc" fails and YMAX keeps its old
            // value.
            bool res = double.TryParse(user_input_max_value.Text, out val);
            if (res)
            {
                YMAX = val;
            }
        }

        private void user_input_min_value_LostFocus(object sender, RoutedEventArgs e)
        {
            double val;
            bool res = double.TryParse(user_input_min_value.Text, out val);
            if (res)
            {
                YMIN = val;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            user_input_max_value.Text = YMAX.ToString();
            user_input_min_value.Text = YMIN.ToString();
        }

        private void input_reset_Click(object sender, RoutedEventArgs e)
        {
            // Both the text and the fields are set here, because changing the text does not raise
            // LostFocus.
            this.user_input_max_value.Text ="8000";
            this.user_input_min_value.Text = "0";
            YMAX = 8000;
            YMIN = 0;
        }
    }
}
