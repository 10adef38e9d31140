/*
 * Static WPF helpers that tie one control's property to another's with two-way bindings, and that
 * copy a UI element by writing it to XAML and reading it back. Each binding helper builds a
 * Binding whose Source is the first control and puts it on the second control. The target then
 * shows the source's current value, and edits made on the target flow back to the source. The copy
 * helpers return a new, separate element built from the XAML text.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows;
using System.Windows.Markup;
using System.IO;
using System.Xml;

namespace Prod_FT1601Debugger
{
    public class CommonFunc
    {
        /// <summary>
        /// SetBinding replaces any binding already on the target's SelectedItem. So calling this
        /// again with another source moves the link rather than adding a second one.
        /// </summary>
        public static void SetBinding2ComboBox(ComboBox sourceCtrl, ComboBox targetCtrl)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath("SelectedItem");
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(Selector.SelectedItemProperty, b);
        }

        public static void SetBinding2TextBox(TextBox sourceCtrl, TextBox targetCtrl)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath("Text");
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(TextBox.TextProperty, b);
        }

        public static void SetBinding2TextBlock(TextBlock sourceCtrl, TextBlock targetCtrl)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath("Text");
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(TextBlock.TextProperty, b);
        }
        /// <summary>
        /// Unlike SetBinding2TextBlock, this links BaselineOffset, a layout value, rather than the
        /// displayed text.
        /// </summary>
        public static void SetBinding2TextBlock2(TextBlock sourceCtrl, TextBlock targetCtrl)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath("BaselineOffset");
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(TextBlock.BaselineOffsetProperty, b);
        }

        public static void SetBinding2Slider(Slider sourceCtrl, Slider targetCtrl)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath("Value");
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(Slider.ValueProperty, b);
        }

        public static void SetBinding2RadioBtn(RadioButton sourceCtrl, RadioButton targetCtrl)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath("IsChecked");
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(RadioButton.IsCheckedProperty, b);
        }
        /// <summary>
        /// The one DependencyProperty passed in is used both as the path read from the source and
        /// as the property set on the target. Both sides therefore link the same property.
        /// </summary>
        public static void SetBinding2RadioBtn(RadioButton sourceCtrl, RadioButton targetCtrl, DependencyProperty property)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath(property);
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(property, b);
        }

        /// <summary>
        /// Same pattern as the RadioButton overload: the caller chooses which Label property is
        /// shared, and both ends use it.
        /// </summary>
        public static void SetBinding2Label(Label sourceCtrl, Label targetCtrl, DependencyProperty property)
        {
            Binding b = new Binding();
            b.Path = new PropertyPath(property);
            b.Source = sourceCtrl;
            b.Mode = BindingMode.TwoWay;
            targetCtrl.SetBinding(property, b);
        }

        /// <summary>
        /// This is a round trip through XAML text. The returned element is a new object that is not
        /// attached to the source's parent or visual tree, so the caller still has to place it.
        /// </summary>
        public static UIElement SerializeControl(UIElement sourceCtrl)
        {
            string strUI = XamlWriter.Save(sourceCtrl);
            StringReader stringReader = new StringReader(strUI);
            XmlReader xmlReader = XmlReader.Create(stringReader);            
            UIElement newCtrl = (UIElement)XamlReader.Load(xmlReader);
            return newCtrl;
        }
        /// <summary>
        /// Same round trip as SerializeControl, but it hands the XAML string straight to
        /// XamlReader.Parse instead of wrapping it in a StringReader and XmlReader.
        /// </summary>
        public static UIElement SerializeControl2(UIElement sourceCtrl)
        {
            string strUI = XamlWriter.Save(sourceCtrl);          
            UIElement newCtrl = (UIElement)XamlReader.Parse(strUI);
            return newCtrl;
        }
    }
}
