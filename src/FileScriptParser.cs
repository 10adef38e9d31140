/*
 * Holds a flat set of motor-driver settings in fields and moves them to and from an XML file whose
 * root element is UserConfig, with one child element per setting holding its decimal text.
 * SaveConfig builds a new document from the fields and writes it to disk. LoadConfig parses a file
 * and fills each field by an XPath lookup through the ReadXML* helpers, then calls LoadConfig2 to
 * copy every child of the root into a name-to-text dictionary. SaveConfig2 later replays that
 * dictionary into a caller-supplied document, so element names this class has no field for can be
 * written back. The fields and the dictionary are kept apart: SaveConfig ignores the dictionary
 * and SaveConfig2 ignores the fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;



namespace Prod_FT1601Debugger
{
    public class FileScriptParser
    {
        /// <summary>
        /// Plain public fields, persisted by SaveConfig and LoadConfig under element names equal to
        /// their names without the m_ prefix (StartDuty, StopDuringTime and so on). m_TotalTime is
        /// the only one of them stored as 16 bits, so its saved value may exceed 255.
        /// </summary>
        public byte m_StartDuty;
        public byte m_StartDuringTime;
        public byte m_StopDuty;
        public byte m_StopDuringTime;
        public ushort m_TotalTime;
        public byte m_DirSwitch;

        //configuration file format should be UTF-8 without BOM
        string _configFile;
        /// <summary>
        /// _mapMode, _cpiMode and _mouseID are neither written by SaveConfig nor read by
        /// LoadConfig. They keep the constructor defaults of 1, 1 and 0, or whatever a caller sets,
        /// across any save or load.
        /// </summary>
        int _mapMode;       //0 HEX 1 XML
        uint _cpiMode;      //1 1000IPI  2 500IPI   3 250IPI
        uint _mouseID;      //for a special project
        /// <summary>
        /// Persisted as the LogEn element. LoadConfig reads it last, after LoadConfig2, and a
        /// missing element sets it to 0.
        /// </summary>
        byte _byLogEn;

        /// <summary>
        /// Holds the path last passed to SaveConfig or to LoadConfig. SaveConfig sets it before
        /// writing, so it changes even if saving fails. LoadConfig sets it only after the file has
        /// parsed.
        /// </summary>
        public string m_ConfigFile
        {
            get { return _configFile; }
            set { _configFile = value; }
        }
        public int m_MapMode
        {
            get { return _mapMode; }
            set { _mapMode = value; }
        }
        public uint m_CPIMode
        {
            get { return _cpiMode; }
            set { _cpiMode = value; }
        }
        public uint m_MouseID
        {
            get { return _mouseID; }
            set { _mouseID = value; }
        }
        public byte m_byLogEn
        {
            get { return _byLogEn; }
            set { _byLogEn = value; }
        }


        //main handle
        private MainWindow _mainWindow;
        /// <summary>
        /// Filled once by the constructor; the setter lets a caller point it at another window.
        /// </summary>
        public MainWindow mainWindow
        {
            get { return _mainWindow; }
            set { _mainWindow = value; }
        }

        /// <summary>
        /// Maps each direct child node name of the loaded root to its InnerText; for example, a
        /// &lt;Kp&gt;12&lt;/Kp&gt; child gives Kp -&gt; "12". It starts empty and is replaced
        /// wholesale, not merged, by LoadConfig2, so keys missing from a newly loaded file
        /// disappear. Within this class only SaveConfig2 reads it.
        /// </summary>
        private Dictionary<string, string> m_paramDict = new Dictionary<string, string>();

        /// <summary>
        /// Requires a running WPF Application: a null Application.Current throws
        /// NullReferenceException, and a main window of another type throws InvalidCastException.
        /// Every byte, int, ushort and float setting below starts at 0 by C# field defaults until
        /// LoadConfig or a caller sets it.
        /// </summary>
        public FileScriptParser()
        {

            mainWindow = (MainWindow)Application.Current.MainWindow;
            m_MapMode = 1;       //0 HEX 1 XML
            m_CPIMode = 1;      //1 1000IPI  2 500IPI   3 250IPI
            m_MouseID = 0;
            m_byLogEn = 0;
        }

        //读取数据
        public float ReadXMLFloatValue(XmlElement root)
        {
            float fValue = 0;
            if (root != null)
            {
                fValue = (float)(Convert.ToDouble(root.InnerText));
            }

            return fValue;
        }
        //读取数据
        public float ReadXMLFloatValue(XmlElement root, float defaultValue)
        {
            // Parses the same way as the one-argument overload, but a missing element yields
            // defaultValue instead of 0. An element that is present yet empty still throws rather
            // than falling back.
            float fValue = 0;
            if (root != null)
            {
                fValue = (float)(Convert.ToDouble(root.InnerText));
            }
            else
            {
                fValue = defaultValue;
            }

            return fValue;
        }


        /// <summary>
        /// A missing element or empty text gives 0. Other text goes through strToInt, so a
        /// non-numeric value throws and aborts the rest of LoadConfig.
        /// </summary>
        public int ReadXMLIntValue(XmlElement root)
        {
            int iValue = 0;
            if (root != null)
            {
                iValue = strToInt(root.InnerText);
            }
            return iValue;
        }

        /// <summary>
        /// Parses as int and then narrows with a plain cast, which in the default unchecked context
        /// keeps the low 8 bits: 300 becomes 44 and -1 becomes 255. SaveConfig writes byte fields
        /// as 0 to 255, so only values edited into the file by hand can wrap.
        /// </summary>
        public byte ReadXMLByteValue(XmlElement root)
        {
            byte byValue = 0;
            int iValue = 0;
            if (root != null)
            {
                iValue = strToInt(root.InnerText);
            }
            byValue = (byte)iValue;
            return byValue;
        }

        /// <summary>
        /// Works like the byte reader but keeps the low 16 bits: 70000 becomes 4464 and -1 becomes
        /// 65535.
        /// </summary>
        public ushort ReadXMLWordValue(XmlElement root)
        {
            ushort wValue = 0;
            int iValue = 0;
            if (root != null)
            {
                iValue = strToInt(root.InnerText);
            }
            wValue = (ushort)iValue;
            return wValue;
        }

        /// <summary>
        /// Parses as a signed int first, so text above 2147483647 throws OverflowException instead
        /// of reaching the upper uint range, while -1 is cast to 4294967295.
        /// </summary>
        public uint ReadXMLDWordValue(XmlElement root)
        {
            uint dwValue = 0;
            int iValue = 0;
            if (root != null)
            {
                iValue = strToInt(root.InnerText);
            }
            dwValue = (uint)iValue;
            return dwValue;
        }

        /// <summary>
        /// Returns the element's text unchanged, or an empty string when the element is missing.
        /// InnerText concatenates the text of any nested children.
        /// </summary>
        public string ReadXMLStringValue(XmlElement root)
        {
            string strValue = "";
            if (root != null)
            {
                strValue = root.InnerText;
            }
            return strValue;
        }

        /// <summary>
        /// Only an empty string is special-cased to 0. int.Parse otherwise accepts an optional sign
        /// and surrounding whitespace, so " 42 " gives 42, while "0x10", "1.0" or all-whitespace
        /// text throw FormatException. A null argument throws NullReferenceException at the Length
        /// check.
        /// </summary>
        public int strToInt(string strVal)
        {
            if (strVal.Length <= 0) return 0;
            return int.Parse(strVal);
        }

        /// <summary>
        /// Backing fields for the public m_ properties below. SaveConfig writes and LoadConfig
        /// reads each of them except _bySlaveId, which neither touches. Element names often differ
        /// from the property names (PwmFPGA, QuickSta, SpdLoop, Spd100, TextSpdMin, Kpi_Sel_Model,
        /// Speed_Pin_Selected, ISD_Config). Renaming an element in one method but not the other
        /// makes that setting load as 0.
        /// </summary>
        private byte _byFGRD_Sel;
        private byte _byBemfHysAdj;
        private byte _byStaDutySel;
        private byte _bySpeedMod;
        private byte _byPwmFPGA_En;
        private byte _byQuickSta_En;
        private byte _bySpdLoop_En;
        private byte _byCurveSel;
        private byte _byPwmOFFDis;
        private byte _byDutyStep;
        private byte _byPwmY_On;
        private byte _byPwmX_On;
        private byte _byPwmY_50;
        private byte _byPwmY_75;
        private byte _byPwmY_Max;
        private byte _byPwmX_P;
        private byte _bySpd_Zoom;
        private byte _bySpd_Min;
        private byte _bySpd_Max;
        private byte _bySpd_100_En;
        /// <summary>
        /// Kp, Ki, the two speed text bounds, LeadLag0, HallHori, HallHos and SpdCtrl are int
        /// rather than byte and are read with ReadXMLIntValue, so negative or large values survive
        /// a save and load unchanged.
        /// </summary>
        private int _iKp;
        private int _iKi;
        private byte _byJiDuiShu;
        private byte _kpiSelMod;
        private byte _speedPin;
        private byte _byISD_DIS;
        private int _speedMinText;
        private int _speedMaxText;
        private byte _byModeSel;
        private byte _byRiseCfg;
        private byte _byFallCfg;
        private byte _byStaLeadLag;
        private byte _byRiseCfg_1;
        private byte _byBlockCfg;
        private byte _byFallCfg_1;
        private byte _byAutoLeadEn;
        private byte _byAutoLeadAccu;
        private byte _byAutoLeadRange;
        private byte _byAutoLeadSeep;
        private byte _byAutoLeadWin;
        private int _iLeadLag0;
        private byte _byLeadLag1;
        private byte _byLeadLag2;
        private byte _byLeadLag3;
        private byte _byDrvMode;
        private byte _byLeadSrc;
        private byte _byHallInm;
        private byte _byHallInv;
        private byte _byHallExt;
        private int _iHallHori;
        private int _iHallHos;
        private byte _byHallInmCtrl;
        private byte _byHallPlate;
        private byte _byE1;
        private byte _byE2;
        private byte _byE3;
        private byte _byE4;
        private byte _byE5;
        private byte _byE6;
        private byte _byFaultRB;
        private byte _bySlpDis;
        private byte _byLCPDis;
        private byte _byLCPSel;
        private byte _byOcpDis;
        private byte _byOtpDis;
        private byte _byOvpDis;
        private byte _byStallDis;
        private byte _byStallThr;
        private byte _byUVLOThr;
        private byte _bySlaveId;
        private int _iSpdCtrl;
        /// <summary>
        /// SpdCode and Speed are 16-bit and go through ReadXMLWordValue. _fPwmFin is the only float
        /// setting and the only one written through the float overload of WriteXMLIntValue.
        /// </summary>
        private ushort _wSpdCode;
        private ushort _wSpeed;
        private float _fPwmFin;
        private byte _byMotorStatus;
        private byte _byBoot;
        private byte _byDebugCfg;
        private byte _byDebugCT;

        /// <summary>
        /// Each property below passes straight through to its backing field with no range check, so
        /// whatever value is stored is saved as is.
        /// </summary>
        public byte m_byFGRD_Sel
        {
            get { return _byFGRD_Sel; }
            set { _byFGRD_Sel = value; }
        }

        public byte m_byBemfHysAdj
        {
            get { return _byBemfHysAdj; }
            set { _byBemfHysAdj = value; }
        }

        public byte m_byStaDutySel
        {
            get { return _byStaDutySel; }
            set { _byStaDutySel = value; }
        }

        public byte m_bySpeedMod
        {
            get { return _bySpeedMod; }
            set { _bySpeedMod = value; }
        }

        public byte m_byPwmFPGA_En
        {
            get { return _byPwmFPGA_En; }
            set { _byPwmFPGA_En = value; }
        }

        public byte m_byQuickSta_En
        {
            get { return _byQuickSta_En; }
            set { _byQuickSta_En = value; }
        }
        public byte m_bySpdLoop_En
        {
            get { return _bySpdLoop_En; }
            set { _bySpdLoop_En = value; }
        }
        public byte m_byCurveSel
        {
            get { return _byCurveSel; }
            set { _byCurveSel = value; }
        }
        public byte m_byPwmOFFDis
        {
            get { return _byPwmOFFDis; }
            set { _byPwmOFFDis = value; }
        }

        public byte m_byDutyStep
        {
            get { return _byDutyStep; }
            set { _byDutyStep = value; }
        }

        public byte m_byPwmY_On
        {
            get { return _byPwmY_On; }
            set { _byPwmY_On = value; }
        }

        public byte m_byPwmX_On
        {
            get { return _byPwmX_On; }
            set { _byPwmX_On = value; }
        }

        public byte m_byPwmY_50
        {
            get { return _byPwmY_50; }
            set { _byPwmY_50 = value; }
        }

        public byte m_byPwmY_75
        {
            get { return _byPwmY_75; }
            set { _byPwmY_75 = value; }
        }

        public byte m_byPwmY_Max
        {
            get { return _byPwmY_Max; }
            set { _byPwmY_Max = value; }
        }

        public byte m_byPwmX_P
        {
            get { return _byPwmX_P; }
            set { _byPwmX_P = value; }
        }


        public byte m_bySpd_Zoom
        {
            get { return _bySpd_Zoom; }
            set { _bySpd_Zoom = value; }
        }
        public byte m_bySpd_Min
        {
            get { return _bySpd_Min; }
            set { _bySpd_Min = value; }
        }
        public byte m_bySpd_Max
        {
            get { return _bySpd_Max; }
            set { _bySpd_Max = value; }
        }
        public byte m_bySpd_100_En
        {
            get { return _bySpd_100_En; }
            set { _bySpd_100_En = value; }
        }
        public int m_iKp
        {
            get { return _iKp; }
            set { _iKp = value; }
        }
        public int m_iKi
        {
            get { return _iKi; }
            set { _iKi = value; }
        }
        public byte m_byJiDuiShu
        {
            get { return _byJiDuiShu; }
            set { _byJiDuiShu = value; }
        }
        public byte m_KpiSelMod
        {
            get { return _kpiSelMod; }
            set { _kpiSelMod = value; }
        }
        public byte m_SpeedPin
        {
            get { return _speedPin; }
            set { _speedPin = value; }
        }

        public byte m_byISD_DIS
        {
            get { return _byISD_DIS; }
            set { _byISD_DIS = value; }
        }

        public int m_iSpeedMinText
        {
            get { return _speedMinText; }
            set { _speedMinText = value; }
        }

        public int m_iSpeedMaxText
        {
            get { return _speedMaxText; }
            set { _speedMaxText = value; }
        }

        public byte m_byModeSel
        {
            get { return _byModeSel; }
            set { _byModeSel = value; }
        }

        public byte m_byRiseCfg
        {
            get { return _byRiseCfg; }
            set { _byRiseCfg = value; }
        }

        public byte m_byFallCfg
        {
            get { return _byFallCfg; }
            set { _byFallCfg = value; }
        }

        public byte m_byStaLeadLag
        {
            get { return _byStaLeadLag; }
            set { _byStaLeadLag = value; }
        }

        public byte m_byRiseCfg_1
        {
            get { return _byRiseCfg_1; }
            set { _byRiseCfg_1 = value; }
        }
        public byte m_byBlockCfg
        {
            get { return _byBlockCfg; }
            set { _byBlockCfg = value; }
        }
        public byte m_byFallCfg_1
        {
            get { return _byFallCfg_1; }
            set { _byFallCfg_1 = value; }
        }

        public byte m_byAutoLeadEn
        {
            get { return _byAutoLeadEn; }
            set { _byAutoLeadEn = value; }
        }

        public byte m_byAutoLeadAccu
        {
            get { return _byAutoLeadAccu; }
            set { _byAutoLeadAccu = value; }
        }

        public byte m_byAutoLeadRange
        {
            get { return _byAutoLeadRange; }
            set { _byAutoLeadRange = value; }
        }
        public byte m_byAutoLeadSeep
        {
            get { return _byAutoLeadSeep; }
            set { _byAutoLeadSeep = value; }
        }
        public byte m_byAutoLeadWin
        {
            get { return _byAutoLeadWin; }
            set { _byAutoLeadWin = value; }
        }

        public int m_iLeadLag0
        {
            get { return _iLeadLag0; }
            set { _iLeadLag0 = value; }
        }
        public byte m_byLeadLag1
        {
            get { return _byLeadLag1; }
            set { _byLeadLag1 = value; }
        }
        public byte m_byLeadLag2
        {
            get { return _byLeadLag2; }
            set { _byLeadLag2 = value; }
        }

        public byte m_byLeadLag3
        {
            get { return _byLeadLag3; }
            set { _byLeadLag3 = value; }
        }

        public byte m_byDrvMode
        {
            get { return _byDrvMode; }
            set { _byDrvMode = value; }
        }

        public byte m_byLeadSrc
        {
            get { return _byLeadSrc; }
            set { _byLeadSrc = value; }
        }
        public byte m_byHallInm
        {
            get { return _byHallInm; }
            set { _byHallInm = value; }
        }
        public byte m_byHallInv
        {
            get { return _byHallInv; }
            set { _byHallInv = value; }
        }
        public byte m_byHallExt
        {
            get { return _byHallExt; }
            set { _byHallExt = value; }
        }

        public int m_iHallHori
        {
            get { return _iHallHori; }
            set { _iHallHori = value; }
        }

        public int m_iHallHos
        {
            get { return _iHallHos; }
            set { _iHallHos = value; }
        }

        public byte m_byHallInmCtrl
        {
            get { return _byHallInmCtrl; }
            set { _byHallInmCtrl = value; }
        }
        public byte m_byHallPlate
        {
            get { return _byHallPlate; }
            set { _byHallPlate = value; }
        }

        public byte m_byE1
        {
            get { return _byE1; }
            set { _byE1 = value; }
        }
        public byte m_byE2
        {
            get { return _byE2; }
            set { _byE2 = value; }
        }
        public byte m_byE3
        {
            get { return _byE3; }
            set { _byE3 = value; }
        }
        public byte m_byE4
        {
            get { return _byE4; }
            set { _byE4 = value; }
        }
        public byte m_byE5
        {
            get { return _byE5; }
            set { _byE5 = value; }
        }
        public byte m_byE6
        {
            get { return _byE6; }
            set { _byE6 = value; }
        }
        public byte m_byFaultRB
        {
            get { return _byFaultRB; }
            set { _byFaultRB = value; }
        }
        public byte m_bySlpDis
        {
            get { return _bySlpDis; }
            set { _bySlpDis = value; }
        }
        public byte m_byLCPDis
        {
            get { return _byLCPDis; }
            set { _byLCPDis = value; }
        }
        public byte m_byLCPSel
        {
            get { return _byLCPSel; }
            set { _byLCPSel = value; }
        }
        public byte m_byOcpDis
        {
            get { return _byOcpDis; }
            set { _byOcpDis = value; }
        }
        public byte m_byOtpDis
        {
            get { return _byOtpDis; }
            set { _byOtpDis = value; }
        }
        public byte m_byOvpDis
        {
            get { return _byOvpDis; }
            set { _byOvpDis = value; }
        }
        public byte m_byStallDis
        {
            get { return _byStallDis; }
            set { _byStallDis = value; }
        }
        public byte m_byStallThr
        {
            get { return _byStallThr; }
            set { _byStallThr = value; }
        }
        public byte m_byUVLOThr
        {
            get { return _byUVLOThr; }
            set { _byUVLOThr = value; }
        }

        public byte m_bySlaveId
        {
            get { return _bySlaveId; }
            set { _bySlaveId = value; }
        }

        public int m_iSpdCtrl
        {
            get { return _iSpdCtrl; }
            set { _iSpdCtrl = value; }
        }

        public ushort m_wSpdCode
        {
            get { return _wSpdCode; }
            set { _wSpdCode = value; }
        }
        public ushort m_wSpeed
        {
            get { return _wSpeed; }
            set { _wSpeed = value; }
        }
        public float m_fPwmFin
        {
            get { return _fPwmFin; }
            set { _fPwmFin = value; }
        }
        public byte m_byMotorStatus
        {
            get { return _byMotorStatus; }
            set { _byMotorStatus = value; }
        }

        public byte m_byBoot
        {
            get { return _byBoot; }
            set { _byBoot = value; }
        }
        public byte m_byDebugCfg
        {
            get { return _byDebugCfg; }
            set { _byDebugCfg = value; }
        }
        public byte m_byDebugCT
        {
            get { return _byDebugCT; }
            set { _byDebugCT = value; }
        }


        /// <summary>
        /// Used for every integer-typed setting, because byte and ushort arguments convert
        /// implicitly to int and pick this overload over the float one. Call order sets element
        /// order in the file, but LoadConfig finds elements by name, so that order does not matter
        /// when loading. CreateElement throws XmlException if strKeyName is not a valid XML name.
        /// </summary>
        public void WriteXMLIntValue(XmlDocument doc, XmlElement root, string strKeyName, int iValue)
        {
            XmlElement XmlValue = doc.CreateElement(strKeyName);
            XmlValue.InnerText = iValue.ToString();
            root.AppendChild(XmlValue);
        }
        /// <summary>
        /// Works like the int overload but for float. float.ToString uses the current culture,
        /// which ReadXMLFloatValue mirrors on load. SaveConfig reaches it only for m_fPwmFin.
        /// </summary>
        public void WriteXMLIntValue(XmlDocument doc, XmlElement root, string strKeyName, float fValue)
        {
            XmlElement XmlValue = doc.CreateElement(strKeyName);
            XmlValue.InnerText = fValue.ToString();
            root.AppendChild(XmlValue);
        }

        /// <summary>
        /// Stores the string as text content; characters such as &lt; and &amp; are escaped when
        /// the document is saved.
        /// </summary>
        public void WriteXMLStringValue(XmlDocument doc, XmlElement root, string strKeyName, string strValue)
        {
            XmlElement XmlValue = doc.CreateElement(strKeyName);
            XmlValue.InnerText = strValue;
            root.AppendChild(XmlValue);
        }

        /// <summary>
        /// Save Configuration
        /// </summary>
        public int SaveConfig(string strCfgFileName)
        {
            // Returns 0 on success and 1 if anything in the try block throws. The exception itself
            // is discarded, so callers only learn that saving failed.
            int iRet = 0;
            XmlDocument xmlcfg = new XmlDocument();
            try
            {
                XmlElement root = null;
                // Recorded before writing, so m_ConfigFile names the target even when the Save
                // below fails.
                m_ConfigFile = strCfgFileName;
                xmlcfg.RemoveAll();
                // The root must stay named UserConfig, because every XPath in LoadConfig starts
                // with /UserConfig.
                root = xmlcfg.CreateElement("UserConfig");


                // Each call appends one child under root. An element name here that differs from
                // the path LoadConfig queries still saves, but that setting loads back as 0.
                WriteXMLIntValue(xmlcfg, root, "FGRD_Sel", m_byFGRD_Sel);
                WriteXMLIntValue(xmlcfg, root, "BemfHysAdj", m_byBemfHysAdj);

                WriteXMLIntValue(xmlcfg, root, "StaDutySel", m_byStaDutySel);
                WriteXMLIntValue(xmlcfg, root, "SpeedMod", m_bySpeedMod);
                WriteXMLIntValue(xmlcfg, root, "PwmFPGA", m_byPwmFPGA_En);

                WriteXMLIntValue(xmlcfg, root, "QuickSta", m_byQuickSta_En);
                WriteXMLIntValue(xmlcfg, root, "SpdLoop", m_bySpdLoop_En);

                WriteXMLIntValue(xmlcfg, root, "SpdZoom", m_bySpd_Zoom);
                WriteXMLIntValue(xmlcfg, root, "Spd100", m_bySpd_100_En);
                WriteXMLIntValue(xmlcfg, root, "SpdMin", m_bySpd_Min);
                WriteXMLIntValue(xmlcfg, root, "SpdMax", m_bySpd_Max);
                WriteXMLIntValue(xmlcfg, root, "TextSpdMin", m_iSpeedMinText);
                WriteXMLIntValue(xmlcfg, root, "TextSpdMax", m_iSpeedMaxText);

                WriteXMLIntValue(xmlcfg, root, "Kp", m_iKp);
                WriteXMLIntValue(xmlcfg, root, "Ki", m_iKi);

                WriteXMLIntValue(xmlcfg, root, "DutyStep", m_byDutyStep);
                WriteXMLIntValue(xmlcfg, root, "CurveSel", m_byCurveSel);
                WriteXMLIntValue(xmlcfg, root, "PwmOFFDis", m_byPwmOFFDis);

                WriteXMLIntValue(xmlcfg, root, "PwmY_On", m_byPwmY_On);
                WriteXMLIntValue(xmlcfg, root, "PwmX_On", m_byPwmX_On);
                WriteXMLIntValue(xmlcfg, root, "PwmY_50", m_byPwmY_50);
                WriteXMLIntValue(xmlcfg, root, "PwmY_75", m_byPwmY_75);
                WriteXMLIntValue(xmlcfg, root, "PwmY_Max", m_byPwmY_Max);
                WriteXMLIntValue(xmlcfg, root, "PwmX_P", m_byPwmX_P);

                WriteXMLIntValue(xmlcfg, root, "JiDuiShu", m_byJiDuiShu);
                WriteXMLIntValue(xmlcfg, root, "Kpi_Sel_Model", m_KpiSelMod);
                WriteXMLIntValue(xmlcfg, root, "Speed_Pin_Selected", m_SpeedPin);

                WriteXMLIntValue(xmlcfg, root, "ISD_Config", m_byISD_DIS);

                WriteXMLIntValue(xmlcfg, root, "ModeSel", m_byModeSel);

                WriteXMLIntValue(xmlcfg, root, "DrvMode", m_byDrvMode);

                WriteXMLIntValue(xmlcfg, root, "LeadLag0", m_iLeadLag0);
                WriteXMLIntValue(xmlcfg, root, "LeadLag1", m_byLeadLag1);
                WriteXMLIntValue(xmlcfg, root, "LeadLag2", m_byLeadLag2);
                WriteXMLIntValue(xmlcfg, root, "LeadLag3", m_byLeadLag3);
                WriteXMLIntValue(xmlcfg, root, "LeadSrc", m_byLeadSrc);
                WriteXMLIntValue(xmlcfg, root, "RiseCfg", m_byRiseCfg);
                WriteXMLIntValue(xmlcfg, root, "FallCfg", m_byFallCfg);

                WriteXMLIntValue(xmlcfg, root, "StaLeadLag", m_byStaLeadLag);
                WriteXMLIntValue(xmlcfg, root, "RiseCfg_1", m_byRiseCfg_1);
                WriteXMLIntValue(xmlcfg, root, "BlockCfg", m_byBlockCfg);
                WriteXMLIntValue(xmlcfg, root, "FallCfg_1", m_byFallCfg_1);

                WriteXMLIntValue(xmlcfg, root, "AutoLeadEn", m_byAutoLeadEn);
                WriteXMLIntValue(xmlcfg, root, "AutoLeadWin", m_byAutoLeadWin);
                WriteXMLIntValue(xmlcfg, root, "AutoLeadAccu", m_byAutoLeadAccu);
                WriteXMLIntValue(xmlcfg, root, "AutoLeadRange", m_byAutoLeadRange);
                WriteXMLIntValue(xmlcfg, root, "AutoLeadSeep", m_byAutoLeadSeep);

                WriteXMLIntValue(xmlcfg, root, "HallInm", m_byHallInm);
                WriteXMLIntValue(xmlcfg, root, "HallInv", m_byHallInv);
                WriteXMLIntValue(xmlcfg, root, "HallExt", m_byHallExt);
                WriteXMLIntValue(xmlcfg, root, "HallHori", m_iHallHori);
                WriteXMLIntValue(xmlcfg, root, "HallHos", m_iHallHos);

                WriteXMLIntValue(xmlcfg, root, "HallInmCtrl", m_byHallInmCtrl);
                WriteXMLIntValue(xmlcfg, root, "HallPlate", m_byHallPlate);

                WriteXMLIntValue(xmlcfg, root, "E1", m_byE1);
                WriteXMLIntValue(xmlcfg, root, "E2", m_byE2);
                WriteXMLIntValue(xmlcfg, root, "E3", m_byE3);
                WriteXMLIntValue(xmlcfg, root, "E4", m_byE4);
                WriteXMLIntValue(xmlcfg, root, "E5", m_byE5);
                WriteXMLIntValue(xmlcfg, root, "E6", m_byE6);

                WriteXMLIntValue(xmlcfg, root, "FaultRB", m_byFaultRB);
                WriteXMLIntValue(xmlcfg, root, "SlpDis", m_bySlpDis);
                WriteXMLIntValue(xmlcfg, root, "LCPDis", m_byLCPDis);
                WriteXMLIntValue(xmlcfg, root, "LCPSel", m_byLCPSel);
                WriteXMLIntValue(xmlcfg, root, "OcpDis", m_byOcpDis);
                WriteXMLIntValue(xmlcfg, root, "OtpDis", m_byOtpDis);
                WriteXMLIntValue(xmlcfg, root, "OvpDis", m_byOvpDis);

                WriteXMLIntValue(xmlcfg, root, "StallDis", m_byStallDis);
                WriteXMLIntValue(xmlcfg, root, "StallThr", m_byStallThr);
                WriteXMLIntValue(xmlcfg, root, "UVLOThr", m_byUVLOThr);

                WriteXMLIntValue(xmlcfg, root, "SpdCtrl", m_iSpdCtrl);
                WriteXMLIntValue(xmlcfg, root, "DebugCfg", m_byDebugCfg);
                WriteXMLIntValue(xmlcfg, root, "DebugCT", m_byDebugCT);

                WriteXMLIntValue(xmlcfg, root, "SpdCode", m_wSpdCode);
                WriteXMLIntValue(xmlcfg, root, "Speed", m_wSpeed);
                // PwmFin is a float, so this call binds to the float overload; every other call in
                // this method binds to the int overload.
                WriteXMLIntValue(xmlcfg, root, "PwmFin", m_fPwmFin);
                WriteXMLIntValue(xmlcfg, root, "MotorStatus", m_byMotorStatus);

                WriteXMLIntValue(xmlcfg, root, "Boot", m_byBoot);

                WriteXMLIntValue(xmlcfg, root, "StartDuty", m_StartDuty);
                WriteXMLIntValue(xmlcfg, root, "StartDuringTime", m_StartDuringTime);
                WriteXMLIntValue(xmlcfg, root, "StopDuty", m_StopDuty);
                WriteXMLIntValue(xmlcfg, root, "StopDuringTime", m_StopDuringTime);
                WriteXMLIntValue(xmlcfg, root, "TotalTime", m_TotalTime);
                WriteXMLIntValue(xmlcfg, root, "DirSwitch", m_DirSwitch);

                //log数据开关
                WriteXMLIntValue(xmlcfg, root, "LogEn", m_byLogEn);

                // Root is attached only after all children are added.
                xmlcfg.AppendChild(root);
                // Save overwrites an existing file at the path. A missing directory or denied
                // access throws and surfaces only as the return value 1.
                xmlcfg.Save(m_ConfigFile);
            }
            catch
            {
                iRet = 1;
            }
            return iRet;
        }


        /// <summary>
        /// Writes one element per dictionary entry under root, then attaches root to doc. root must
        /// come from the same doc, and doc must not yet have a document element; otherwise
        /// AppendChild throws, and nothing here catches it. Nothing is written to disk, so the
        /// caller saves doc. Before any LoadConfig2 run the dictionary is empty and only the bare
        /// root is added. Always returns 0.
        /// </summary>
        public int SaveConfig2(XmlDocument doc, XmlElement root)
        {
            int iRet = 0;
            //根据字典保存参数值
            foreach (KeyValuePair<string, string> kvp in m_paramDict)
            {
                XmlElement XmlValue = doc.CreateElement(kvp.Key);
                XmlValue.InnerText = kvp.Value.ToString();
                root.AppendChild(XmlValue);
            }

            doc.AppendChild(root); //add root to end of file
            return iRet;

        }


        /// <summary>
        /// Load Configuration
        /// </summary>
        /// <param name="strConfigFile"></param>
        public int LoadConfig(string strConfigFile)
        {
            // Returns 0 on success, or 1 on any exception after showing its text in a warning
            // MessageBox. Fields are assigned one by one, so after a failure midway, such as a
            // non-numeric value, fields read earlier hold new values and later ones keep their
            // previous values. Nothing here resets them.
            int nRet = 0;

            XmlDocument xmlcfg = new XmlDocument();
            // With no resolver, DTDs or entities that refer to external resources are not fetched
            // while loading.
            xmlcfg.XmlResolver = null;
            try
            {
                // A missing or unreadable file or malformed XML throws here and lands in the catch
                // with no field changed.
                xmlcfg.Load(strConfigFile);

                // Set only after the parse succeeds, so a failed load leaves the previous path in
                // place.
                m_ConfigFile = strConfigFile;


                // Each read looks up one child of the UserConfig root by exact, case-sensitive
                // name, and a missing element sets the field to 0 rather than keeping its old
                // value. If the root has another name, every lookup misses and all these fields
                // become 0, while LoadConfig2 still records that root's children.
                m_byFGRD_Sel = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/FGRD_Sel"));
                m_byStaDutySel = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StaDutySel"));
                m_byBemfHysAdj = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/BemfHysAdj"));

                m_bySpeedMod = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpeedMod"));
                m_byPwmFPGA_En = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmFPGA"));

                m_byQuickSta_En = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/QuickSta"));
                m_bySpdLoop_En = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpdLoop"));

                m_bySpd_Zoom = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpdZoom"));
                m_bySpd_100_En = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Spd100"));
                m_bySpd_Min = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpdMin"));
                m_bySpd_Max = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpdMax"));

                m_iSpeedMinText = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/TextSpdMin"));
                m_iSpeedMaxText = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/TextSpdMax"));

                m_iKp = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Kp"));
                m_iKi = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Ki"));

                m_byDutyStep = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/DutyStep"));
                m_byCurveSel = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/CurveSel"));
                m_byPwmOFFDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmOFFDis"));

                m_byPwmY_On = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmY_On"));
                m_byPwmX_On = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmX_On"));
                m_byPwmY_50 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmY_50"));
                m_byPwmY_75 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmY_75"));
                m_byPwmY_Max = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmY_Max"));
                m_byPwmX_P = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmX_P"));

                m_byJiDuiShu = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/JiDuiShu"));
                m_KpiSelMod = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Kpi_Sel_Model"));
                m_SpeedPin = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Speed_Pin_Selected"));

                
                m_byISD_DIS = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/ISD_Config"));

                m_byModeSel = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/ModeSel"));

                m_byDrvMode = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/DrvMode"));

                m_iLeadLag0 = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LeadLag0"));
                m_byLeadLag1 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LeadLag1"));
                m_byLeadLag2 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LeadLag2"));
                m_byLeadLag3 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LeadLag3"));
                m_byLeadSrc = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LeadSrc"));
                m_byRiseCfg = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/RiseCfg"));
                m_byFallCfg = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/FallCfg"));

                m_byStaLeadLag = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StaLeadLag"));
                m_byRiseCfg_1 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/RiseCfg_1"));
                m_byBlockCfg = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/BlockCfg"));
                m_byFallCfg_1 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/FallCfg_1"));

                m_byAutoLeadEn = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/AutoLeadEn"));
                m_byAutoLeadAccu = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/AutoLeadAccu"));
                m_byAutoLeadRange = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/AutoLeadRange"));
                m_byAutoLeadSeep = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/AutoLeadSeep"));
                m_byAutoLeadWin = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/AutoLeadWin"));

                m_byHallExt = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallExt"));
                m_byHallInm = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallInm"));
                m_byHallInv = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallInv"));
                m_iHallHori = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallHori"));
                m_iHallHos = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallHos"));

                m_byHallInmCtrl = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallInmCtrl"));
                m_byHallPlate = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/HallPlate"));
                
                m_byE1 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/E1"));
                m_byE2 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/E2"));
                m_byE3 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/E3"));
                m_byE4 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/E4"));
                m_byE5 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/E5"));
                m_byE6 = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/E6"));

                m_byFaultRB = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/FaultRB"));
                m_bySlpDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SlpDis"));
                m_byLCPDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LCPDis"));
                m_byLCPSel = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LCPSel"));
                
                m_byOcpDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/OcpDis"));
                m_byOtpDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/OtpDis"));
                m_byOvpDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/OvpDis"));

                m_byStallDis = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StallDis"));
                m_byStallThr = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StallThr"));
                m_byUVLOThr = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/UVLOThr"));

                m_iSpdCtrl = ReadXMLIntValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpdCtrl"));
                m_byDebugCfg = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/DebugCfg"));
                m_byDebugCT = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/DebugCT"));
                m_wSpdCode = ReadXMLWordValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/SpdCode"));
                m_wSpeed = ReadXMLWordValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Speed"));
                // Unlike the integer reads, an empty PwmFin element throws here and skips
                // everything after it, including LoadConfig2 and LogEn.
                m_fPwmFin = ReadXMLFloatValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/PwmFin"));

                m_byBoot = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/Boot"));
                m_byMotorStatus = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/MotorStatus"));


                m_StartDuty = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StartDuty"));
                m_StartDuringTime = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StartDuringTime"));
                m_StopDuty = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StopDuty"));
                m_StopDuringTime = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/StopDuringTime"));
                m_TotalTime = ReadXMLWordValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/TotalTime"));
                m_DirSwitch = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/DirSwitch"));

                // Runs after the typed reads, so a failure in any earlier read leaves m_paramDict
                // from the previous load untouched.
                LoadConfig2(xmlcfg);   //每个参数动态加载
                // LogEn also lands in the dictionary built just above, like every other child of
                // the root.
                m_byLogEn = ReadXMLByteValue((XmlElement)xmlcfg.SelectSingleNode("/UserConfig/LogEn"));
            }
            catch (System.Exception Ex)
            {
                // Shows the full exception text, including its stack trace, before returning 1; no
                // retry is made here.
                MessageBox.Show(Ex.ToString() + "App will load default config.", "Exception Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// parameters read for UI controls
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public int LoadConfig2(XmlDocument doc)
        {
            // Requires doc to have a root element; with none, root is null and the foreach throws
            // NullReferenceException. Only direct children of the root are visited, keyed by node
            // Name, so elements give their tag and comment nodes give "#comment". A node with
            // nested elements contributes its concatenated InnerText. Always returns 0.
            int nRet = 0;

            XmlNode root = doc.DocumentElement;
            Dictionary<string, string> dictTemp = new Dictionary<string, string>();
            foreach (XmlNode xNode in root)
            {
                // 重复的节点(如注释)取第一个, 与 SelectSingleNode 一致
                if (!dictTemp.ContainsKey(xNode.Name))
                {
                    // Keys are case-sensitive, so <Kp> and <KP> become two separate entries.
                    dictTemp.Add(xNode.Name, xNode.InnerText);
                }
            }

            // The new dictionary replaces the field only after the whole loop finishes, so an
            // exception during the loop leaves the previous dictionary intact.
            m_paramDict = dictTemp;

            return nRet;
        }
    }
}
