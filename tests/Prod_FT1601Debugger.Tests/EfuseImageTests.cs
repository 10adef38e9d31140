/*
 * Checks the bit layout MainWindow packs motor settings into, and the LSB-first bit buffer and CRC
 * built from it. The private methods are called by reflection on a window whose fields start
 * zeroed, so only the settings a test assigns are nonzero.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace Prod_FT1601Debugger.Tests
{
    // Debug and Generate pack the parameters into efuse bytes (CalculateEfuseParam), which Debug writes to
    // registers 0x87.. and Generate spreads one bit per byte (ConvertRegByte2MtpBitBuf) and signs with
    // crc16, the CRC that Write Efuse and Verify compare. The window is made without its WPF constructor.
    public class EfuseImageTests
    {
        /// <summary>
        /// GetUninitializedObject runs no constructor and leaves every field at its default. The
        /// config and both byte arrays these tests use are therefore assigned here: 128 efuse
        /// bytes, plus one bit-buffer slot per efuse bit.
        /// </summary>
        internal static MainWindow NewWindow()
        {
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            window.m_sMotorParamCfg = (ParamStructureDef)FormatterServices.GetUninitializedObject(typeof(ParamStructureDef));
            window.m_byEfuseArr = new byte[128];
            window.m_byWEfuseBitArr = new byte[DllInterface.MAX_EFUSE_NUM];
            return window;
        }

        /// <summary>
        /// Picks the non-public instance method with this name and argument count. Single throws if
        /// there is none or more than one such overload. Arguments and the result travel boxed.
        /// </summary>
        internal static object Call(MainWindow window, string strMethod, params object[] args)
        {
            return typeof(MainWindow).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(m => m.Name == strMethod && m.GetParameters().Length == args.Length)
                .Invoke(window, args);
        }

        [Fact]
        public void ClosedLoopImageCarriesSpeedLimitsSlaveIdAndSpeedControl()
        {
            MainWindow window = NewWindow();
            ParamStructureDef cfg = window.m_sMotorParamCfg;
            cfg.m_sFGRDParamHwCfg.bySpdLoop_En = 1;
            cfg.m_sFGRDParamHwCfg.bySpd_Max = 0xB5;
            cfg.m_sFGRDParamHwCfg.bySpd_Min = 0x45;
            cfg.m_sFGRDParamHwCfg.bySpd_Zoom = 7;
            cfg.m_sFGRDParamHwCfg.byQuickSta_En = 1;
            cfg.m_sFGRDParamHwCfg.byBemfHysAdj = 2;
            cfg.m_sUserStatusInfoCfg.bySlaveId = 3;
            cfg.m_sUserStatusInfoCfg.iSpdCtrl = 0x80;

            Assert.True((bool)Call(window, "CalculateEfuseParam"));

            byte[] efuse = window.m_byEfuseArr;
            // The three flags set above show up together in the first byte as 0xC2.
            Assert.Equal(0x80 | 0x40 | 0x02, efuse[0]);
            // bySpd_Zoom takes bits 2-4 of byte 7.
            Assert.Equal(7, (efuse[7] >> 2) & 0x7);
            // The 7-bit minimum is split across two bytes. 0x45 = 69 puts 69 >> 2 = 17 in bits 0-4
            // of byte 8 and 69 & 3 = 1 in bits 6-7 of byte 7.
            Assert.Equal(0x45, (efuse[8] & 0x1F) << 2 | efuse[7] >> 6);
            // The maximum continues in byte 8. 0xB5 = 181 puts its low three bits (5) in bits 5-7
            // of byte 8 and 181 >> 3 = 22 in bits 0-4 of byte 9.
            Assert.Equal(0xB5, (efuse[9] & 0x1F) << 3 | efuse[8] >> 5);
            // register 0x90 (byte 9): Read ID takes the I2C address from its bits 5-6
            Assert.Equal(3, (efuse[9] & 0x60) >> 5);
            // iSpdCtrl lands whole in byte 11.
            Assert.Equal(0x80, efuse[11]);
        }

        [Fact]
        public void OpenLoopImageCarriesThePwmCurveInstead()
        {
            MainWindow window = NewWindow();
            ParamStructureDef cfg = window.m_sMotorParamCfg;
            cfg.m_sFGRDParamHwCfg.byPwmX_P = 0x1B;
            cfg.m_sFGRDParamHwCfg.byPwmY_On = 0x11;
            cfg.m_sFGRDParamHwCfg.byPwmY_Max = 0x0F;
            cfg.m_sFGRDParamHwCfg.bySpeedPin = 2;

            Assert.True((bool)Call(window, "CalculateEfuseParam"));

            byte[] efuse = window.m_byEfuseArr;
            // With bySpdLoop_En left at 0, byte 7 holds the PWM curve instead of the speed limits.
            // 0x1B = 27 puts 27 & 7 = 3 in bits 5-7 of byte 6 and 27 >> 3 = 3 in bits 0-1 of byte
            // 7.
            Assert.Equal(0x1B, (efuse[7] & 0x3) << 3 | efuse[6] >> 5);
            // These bits 2-6 overlap the bits that hold bySpd_Zoom in the closed-loop image.
            Assert.Equal(0x11, (efuse[7] >> 2) & 0x1F);
            Assert.Equal(0x0F, (efuse[9] >> 1) & 0x0F);
            // A bySpeedPin of 2 does not appear bit for bit, because bit 0 of byte 10 comes out as
            // 1.
            Assert.Equal(1, efuse[10] & 0x1);
        }

        [Fact]
        public void BitImageIsLeastSignificantBitFirstAndSignedWithCrc16()
        {
            MainWindow window = NewWindow();

            // With 2 and 56, the two bytes fill indices 56 to 71, one 0/1 byte per bit. 0x81 gives
            // 1 at its first and last positions, and 0x02 gives 1 at its second.
            Call(window, "ConvertRegByte2MtpBitBuf", (byte)2, (byte)56, new byte[] { 0x81, 0x02 });

            Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 1, 0, 1, 0, 0, 0, 0, 0, 0 },
                         window.m_byWEfuseBitArr.Skip(56).Take(16));
            // CRC-16 with polynomial 0x1021 and seed 0xFFFF: the check value of "123456789" is 0x29B1
            byte[] check = System.Text.Encoding.ASCII.GetBytes("123456789");
            // The expected value is cast to ushort because the result comes back boxed, and a
            // boxed int would not equal it.
            Assert.Equal((ushort)0x29B1, Call(window, "crc16", check, (ushort)0, (ushort)9, MainWindow.CRC_SEED));
        }
    }
}
