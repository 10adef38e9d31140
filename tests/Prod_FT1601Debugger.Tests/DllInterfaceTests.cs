/*
 * Sends _DeviceStatusCallback one parameter of each of five callback types and checks the static
 * _sTotalStepCnt. A begin-task callback stores its dwParam there, and the plugged, unplugged,
 * step-done and text-changed callbacks leave the stored value alone.
 */
using Xunit;

namespace Prod_FT1601Debugger.Tests
{
    public class DllInterfaceTests
    {
        /// <summary>
        /// Fills both dwParam and ptszParam whatever the type, so each handler finds a value in the
        /// field it reads. The struct goes by ref, as the handler's signature requires.
        /// </summary>
        private static void Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE eType, uint dwParam)
        {
            DllInterface.S_GPL32DownloaderCallbackParam sParam = new DllInterface.S_GPL32DownloaderCallbackParam();
            sParam.eParamType = eType;
            sParam.sParam.dwParam = dwParam;
            sParam.sParam.ptszParam = "text";
            DllInterface._DeviceStatusCallback(ref sParam);
        }

        [Fact]
        public void BeginTaskSetsTheReadFlagAndOtherCallbacksLeaveIt()
        {
            Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK, 5);
            // _sTotalStepCnt is static, so the value carries from one call to the next, and this
            // test depends on the order of its calls.
            Assert.Equal(5, DllInterface._sTotalStepCnt);

            Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED, 9);
            Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED, 9);
            Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP, 9);
            Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED, 9);
            Assert.Equal(5, DllInterface._sTotalStepCnt);

            // Sending 0 after 5 shows the count is overwritten each time rather than kept at its
            // largest value.
            Callback(DllInterface.E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK, 0);
            Assert.Equal(0, DllInterface._sTotalStepCnt);
        }
    }
}
