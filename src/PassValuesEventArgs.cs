/*
 * Event data for handing settings between windows. It carries a special register configuration,
 * set through its constructor or property. It also holds a separate name, place and age group, set
 * through the third constructor.
 */
using System;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// Each constructor fills only its own fields; the rest keep default values.
    /// </summary>
    public class PassValuesEventArgs : EventArgs
    {
        private string _name;
        private string _place;
        private int _age;
        private ParamStructureDef.S_SpecialRegCfg m_sPassSpecialRegCfg;

        public PassValuesEventArgs()
        {
        }

        /// <summary>
        /// Used when the settings dialog passes its edited register configuration back.
        /// </summary>
        public PassValuesEventArgs(ParamStructureDef.S_SpecialRegCfg sMotorParamCfg)
        {
            m_sPassSpecialRegCfg = sMotorParamCfg;
        }

        public PassValuesEventArgs(string refName, string refPlace, int refAge)
        {
            _name = refName;
            _place = refPlace;
            _age = refAge;
        }

        /// <summary>
        /// Read by LoginWindow.ReceiveValues and copied into the main window's configuration.
        /// </summary>
        public ParamStructureDef.S_SpecialRegCfg SpecialParamCfg
        {
            get { return m_sPassSpecialRegCfg; }
            set { m_sPassSpecialRegCfg = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Place
        {
            get { return _place; }
            set { _place = value; }
        }

        public int Age
        {
            get { return _age; }
            set { _age = value; }
        }
    }
}
