/*
 * Saves FileScriptParser fields with SaveConfig into temporary .pfd files, then inspects the
 * resulting XML or reads it back with LoadConfig. Failing to write returns 1 rather than throwing.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Xunit;

namespace Prod_FT1601Debugger.Tests
{
    public class FileScriptParserTests
    {
        // The constructor reaches for the WPF main window, which Mono cannot run: make the instance without it.
        private static FileScriptParser NewParser()
        {
            // Every field starts at its default, so settings a test leaves alone are written as
            // zero.
            return (FileScriptParser)FormatterServices.GetUninitializedObject(typeof(FileScriptParser));
        }

        [Fact]
        public void SaveConfigWritesOneElementPerParameterUnderUserConfig()
        {
            FileScriptParser parser = NewParser();
            parser.m_bySpd_Max = 129;
            parser.m_iLeadLag0 = -3;
            parser.m_iKp = 20;
            parser.m_TotalTime = 500;
            parser.m_byLogEn = 1;
            // A random name in the temp folder keeps runs from sharing or overwriting a file.
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pfd");

            Assert.Equal(0, parser.SaveConfig(strFile));

            XmlDocument doc = new XmlDocument();
            doc.Load(strFile);
            // The file is removed before the asserts, so a failing check leaves nothing behind.
            File.Delete(strFile);
            Assert.Equal("UserConfig", doc.DocumentElement.Name);
            Assert.Equal("129", doc.SelectSingleNode("/UserConfig/SpdMax").InnerText);
            // Signed fields keep their sign in the element text.
            Assert.Equal("-3", doc.SelectSingleNode("/UserConfig/LeadLag0").InnerText);
            Assert.Equal("20", doc.SelectSingleNode("/UserConfig/Kp").InnerText);
            Assert.Equal("500", doc.SelectSingleNode("/UserConfig/TotalTime").InnerText);
            Assert.Equal("1", doc.SelectSingleNode("/UserConfig/LogEn").InnerText);
            // FGRD_Sel was never set, yet it is written, so each parameter gets an element even at
            // its default.
            Assert.Equal("0", doc.SelectSingleNode("/UserConfig/FGRD_Sel").InnerText);
        }

        [Fact]
        public void LoadConfigReadsBackWhatSaveConfigWrote()
        {
            FileScriptParser parser = NewParser();
            parser.m_byHallInm = 1;
            parser.m_iHallHos = -32;
            parser.m_fPwmFin = 12.5f;
            parser.m_byE6 = 0x20;
            parser.m_DirSwitch = 1;
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pfd");
            Assert.Equal(0, parser.SaveConfig(strFile));

            // A second, fresh parser means the checked values can only have come from the file.
            FileScriptParser loaded = NewParser();
            Assert.Equal(0, loaded.LoadConfig(strFile));
            File.Delete(strFile);

            Assert.Equal(1, loaded.m_byHallInm);
            Assert.Equal(-32, loaded.m_iHallHos);
            // 12.5 is exact in binary, so the float can be compared for equality after going
            // through text.
            Assert.Equal(12.5f, loaded.m_fPwmFin);
            Assert.Equal(0x20, loaded.m_byE6);
            Assert.Equal(1, loaded.m_DirSwitch);
        }

        [Fact]
        public void SaveConfigReturnsOneWhenTheFileCannotBeWritten()
        {
            // The random folder does not exist, so the write fails, and SaveConfig reports it with
            // 1 instead of an exception.
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "missing", "a.pfd");

            Assert.Equal(1, NewParser().SaveConfig(strFile));
        }
    }
}
