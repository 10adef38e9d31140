/*
 * Names what an operation button does, with fixed values none 0, debug 1, stop 2 and on/off test
 * 19 for storing or comparing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 操作按钮功能区分
        /// </summary>
        public enum E_BtnOptType
        {
            Type_None = 0,
            eBtn_OPT_DEBUG = 1,
            eBtn_OPT_STOP = 2,
            eBtn_OPT_ON_OFF_TEST = 19
        }
    }
}
