/*
 * Finds the resource keys the C# sources use, by regular expression, and checks each against the
 * sys:String entries of App.xaml. Where the program parses a value, the test parses it the same
 * way, so an absent key or a badly formed value fails here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Prod_FT1601Debugger.Tests
{
    // The program looks its labels, defaults and slider scales up with FindResource during start-up,
    // "Open config", "Load Default" and the special settings window; a missing key or a value of the
    // wrong form throws there. WPF does not run here, so the keys are read from the sources and App.xaml.
    public class ResourceKeysTests
    {
        /// <summary>
        /// s_strSrc must stay above s_dictResources, because static fields initialise in text order
        /// and LoadResources reads it.
        /// </summary>
        private static readonly string s_strSrc = FindSrc();
        private static readonly Dictionary<string, string> s_dictResources = LoadResources();

        /// <summary>
        /// Walks up from the test output folder to the first folder that holds src/App.xaml. At the
        /// file-system root Parent is null, so a missing tree ends in an exception.
        /// </summary>
        private static string FindSrc()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "App.xaml")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "src");
        }

        /// <summary>
        /// Only sys:String elements with an x:Key are kept, matched by namespace URI rather than by
        /// the prefixes App.xaml uses. Dictionary.Add throws on a duplicate key, which fails the
        /// type's initialiser and so every test.
        /// </summary>
        private static Dictionary<string, string> LoadResources()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(s_strSrc, "App.xaml"));
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml");
            ns.AddNamespace("sys", "clr-namespace:System;assembly=mscorlib");
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (XmlElement element in doc.SelectNodes("//sys:String[@x:Key]", ns))
            {
                dict.Add(element.GetAttribute("Key", "http://schemas.microsoft.com/winfx/2006/xaml"), element.InnerText);
            }
            return dict;
        }

        private static IEnumerable<string> Matches(string strPattern)
        {
            // Files under obj are skipped, and the rest are joined into one text so one pattern
            // covers all sources.
            string strCode = string.Join("\n", Directory.GetFiles(s_strSrc, "*.cs", SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                .Select(File.ReadAllText));
            // Returns capture group 1 of each match, without duplicates. Keys passed in variables
            // or built by concatenation are not found this way.
            return Regex.Matches(strCode, strPattern).Cast<Match>().Select(m => m.Groups[1].Value).Distinct();
        }

        private static string Value(string strKey)
        {
            Assert.True(s_dictResources.ContainsKey(strKey), "missing resource " + strKey);
            return s_dictResources[strKey];
        }

        [Fact]
        public void EveryLiteralKeyIsThereWithTheFormItsReaderParses()
        {
            // Only literal keys inside FindResource("...") match.
            List<string> keys = Matches("FindResource\\(\"(\\w+)\"\\)").ToList();
            // Guards against the pattern silently matching nothing.
            Assert.Contains("Cfg_SpdZoom8", keys);
            foreach (string strKey in keys)
            {
                string strValue = Value(strKey);
                // The last four characters are dropped and the rest must be an integer. A value
                // shorter than four characters makes Substring throw.
                if (strKey.StartsWith("Cfg_SpdZoom"))
                    int.Parse(strValue.Substring(0, strValue.Length - 4));
                else if (strKey.StartsWith("Cfg_JiDuiShu"))
                    Convert.ToDouble(strValue);
                else if (strKey == "Cfg_SpdctrlDef")
                    Convert.ToInt32(strValue, 16);
                else if (strKey == "Cfg_UserCfgSlvID")
                    Assert.InRange(Convert.ToByte(strValue, 16), 0x30, 0x33);
                else if (strKey.EndsWith("Def"))
                    int.Parse(strValue);
            }
        }

        [Fact]
        public void EverySliderScaleAndDebugChannelTheCodeBuildsIsThere()
        {
            List<string> prefixes = Matches("(?:sTagN|strValPrefix) = \"(Cfg_\\w+)\"").ToList();
            // Adding or removing a slider prefix in the code means updating 17.
            Assert.Equal(17, prefixes.Count);
            foreach (string strPrefix in prefixes)
            {
                // Cnt gives the entry count n, and entries prefix0 to prefix(n-1) are expected.
                // With Cnt "5", prefix0 and prefix4 are compared. A Cnt of 0 wraps to 65535, and
                // that key is missing.
                ushort usCount = UInt16.Parse(Value(strPrefix + "Cnt"));
                // Values are parsed with the current culture, so their decimal separator must suit
                // the machine running the tests.
                double dMin = Double.Parse(Value(strPrefix + 0), CultureInfo.CurrentCulture);
                double dMax = Double.Parse(Value(strPrefix + (ushort)(usCount - 1)), CultureInfo.CurrentCulture);
                Assert.True(dMin < dMax, strPrefix);
            }
            Assert.Equal(new[] { "Cfg_DebugCH" }, Matches("strDebugCfgItemName = \"(\\w+)\""));
            // Channels Cfg_DebugCH0 to Cfg_DebugCH4 must all exist.
            for (int i = 0; i < 5; i++)
            {
                Value("Cfg_DebugCH" + i);
            }
        }
    }
}
