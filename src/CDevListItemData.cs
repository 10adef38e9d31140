/*
 * Holds the state of one device list entry: a worker state, which starts idle and is exposed
 * through a plain property, and a serial-number string. The enumerations define memory-area codes,
 * memory-operation codes, fault bits, motor states and worker states for use with that state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace Prod_FT1601Debugger
{
    public class CDevListItemData
    {
        /// <summary>
        /// Reads and writes the backing field directly, with no validation or change notification.
        /// </summary>
        public CDevListItemData.WORKER_STATE DevWorkState
        {
            get
            {
                return m_WorkerState;
            }
            set
            {
                m_WorkerState = value;
            }
        }
        private CDevListItemData.WORKER_STATE m_WorkerState = CDevListItemData.WORKER_STATE.WS_IDLE;

        //[ MCU MEM ACCESS Type ]
        public enum E_MEMACC
        {
            eMemAcc_AREA_DATA = 0x01,
            eMemAcc_AREA_IDATA = 0x02,  //RAM
            eMemAcc_AREA_XDATA = 0x13,  //Page SRAM : Boot Area
            eMemAcc_AREA_SFR = 0x04,    //SFR
            eMemAcc_AREA_CODE = 0x05,   //Program ROM : Code Area
        };

        public enum E_MEMOPT
        {
            eMemOpt_Unkonwn = 0x00,

            eMemOpt_PIN_MON = 0x01, //TST0 1/2
            eMemOpt_TESTER = 0x02,  //TST0 2/2

            eMemOpt_BCFG = 0x13,    //BCFG
            eMemOpt_CCFG = 0x04,    //CCFG
            eMemOpt_BMTP = 0x05,    //BMTP
            eMemOpt_CMTP = 0x06,    //CMTP

            eMemOpt_OnlyPrePrg = 0x27,
            eMemOpt_OnlyChipErase = 0x28,
            eMemOpt_OnlyWrite = 0x85,

            eMemOpt_Addr = 0x30,
            eMemOpt_Data = 0x31,
            eMemOpt_Reset = 0x32,
        };

        /// <summary>
        /// Each value is a distinct bit, so faults combine with OR, for example 0x01 | 0x08 = 0x09.
        /// </summary>
        public enum FAULT_STATE
        {
            FS_DUZHAN     = 0x01,
            FS_LOSSPHASE  = 0x02,
            FS_UNDERVOL   = 0x04,
            FS_OVERVOL    = 0x08,
            FS_OVERTMEP   = 0x10,
            FS_OVERCURRENT= 0x20,
        }

        /// <summary>
        /// Implicit numbering runs from MS_IDLE = 0 to MS_FAULT = 7.
        /// </summary>
        public enum MOTOR_STATE
        {
            MS_IDLE = 0,
            MS_INITIAL,
            MS_ISD,
            MS_LOCATE,
            MS_WAIT,
            MS_START,
            MS_RUN,
            MS_FAULT,
        }
        public enum WORKER_STATE
        {
            WS_IDLE = 0,
            WS_READY,
            WS_DOINGTASK,
            WS_ENDEDTASK,
            WS_DOWAIT,
            WS_WAITRESETTYPE,
        }

        /// <summary>
        /// This field is null until assigned, since it has no initializer.
        /// </summary>
        public String m_strDevSN;
    };
}
