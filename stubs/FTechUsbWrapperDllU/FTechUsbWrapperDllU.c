/*
 * Stand-in for FTechUsbWrapperDllU.dll, the vendor's driver for the USB-to-I2C adapter and the
 * FA1611 chip behind it, which the repository does not hold. Written from the program's calls
 * (src/DllInterface.cs and its callers), not from the vendor's code: one adapter with one chip,
 * whose registers and efuse are kept in memory. The chip answers Read ID as a FA1611 does
 * (chip id 0x11 at register 0x01); everything else the program reads back is what it wrote.
 * Built for Windows x86 with MinGW-w64 (see src/Prod_FT1601Debugger.csproj).
 */
#include <windows.h>

#define MAX_REG_NUM     384
#define MAX_VALUE       250
#define MAX_EFUSE_NUM   1024

typedef struct
{
    WORD byRegisterNum;
    BYTE byCheckOpt[MAX_REG_NUM];
    DWORD adwRegAdd[MAX_REG_NUM];
    DWORD adwRegVal[MAX_REG_NUM];
} S_PreReg;

typedef struct
{
    BOOL bDisplayd;
    WORD wHubIndex;
    WORD wPortIndex;
    WCHAR tszDevSN[MAX_VALUE];
} S_DevMapInfo;

typedef struct
{
    BYTE byStatusBuf[64];
} S_ByteArrayDef;

typedef void (__cdecl *PFN_GPL32DownloaderCallback)(void *psParam);

static const WCHAR g_tszDevSN[] = L"FTech Device1";
static PFN_GPL32DownloaderCallback g_pfnCallback;
static BYTE g_byOptType, g_byAccType;
static BYTE g_abyReg[256] = { [0x01] = 0x11 };     /* chip registers; 0x01: chip id of FA1611 */
static BYTE g_abyEfuse[MAX_EFUSE_NUM];             /* efuse, one bit per byte as the .bin holds it */
static DWORD g_adwAdapterCfg[MAX_REG_NUM];         /* adapter settings (command 4) */

__declspec(dllexport) BOOL __stdcall DLL_GPL32DownloaderInitialize(LPCWSTR ptszConfigFile, LPCWSTR ptszScriptFile, PFN_GPL32DownloaderCallback pfnCallback)
{
    g_pfnCallback = pfnCallback;
    return TRUE;
}

__declspec(dllexport) BOOL __stdcall DLL_GPL32DownloaderEnumerateDevices(void)
{
    return TRUE;
}

__declspec(dllexport) INT32 __stdcall DLL_GPL32DownloaderGetDeviceCount(void)
{
    return 1;
}

__declspec(dllexport) INT32 __stdcall DLL_GPL32DownloaderGetDeviceSerial(INT32 i32DeviceIndex, LPWSTR strBldDevSn)
{
    lstrcpyW(strBldDevSn, g_tszDevSN);
    return 1;
}

__declspec(dllexport) BOOL __stdcall DLL_GPDwnLibGetUSBPortInfoByIdx(INT32 i32DevIndex, S_DevMapInfo *psMapInfo)
{
    psMapInfo->bDisplayd = TRUE;
    psMapInfo->wHubIndex = 1;
    psMapInfo->wPortIndex = 1;
    lstrcpyW(psMapInfo->tszDevSN, g_tszDevSN);
    return TRUE;
}

__declspec(dllexport) BOOL __stdcall DLL_GPL32DownloaderSelectDevice(LPCWSTR ptszDeviceSN)
{
    return TRUE;
}

__declspec(dllexport) BOOL __stdcall DLL_GPL32DownloadPlugOutDevice(WORD wHubId, WORD wPortId, LPCWSTR ptszDeviceSN)
{
    return TRUE;
}

__declspec(dllexport) BOOL __stdcall DLL_GPLB32SetOptType(BYTE byOptType, BYTE byAccType)
{
    g_byOptType = byOptType;
    g_byAccType = byAccType;
    return TRUE;
}

/*
 * Command 0 reads and 1 writes. With the efuse selected (5 or 6 to read, 133 to burn) a block moves:
 * adwRegAdd[0] is its first bit, adwRegVal[0] its length, adwRegVal[1..] the bits; burning only sets bits.
 * Otherwise register adwRegAdd[i] moves to or from adwRegVal[i]. Command 3 scans the bus: the chip's
 * I2C address (0x30 + the address bits 5-6 of register 0x90) and the status 0 (answered).
 * Command 4 stores adapter settings.
 */
__declspec(dllexport) INT32 __stdcall DLL_FT8215CmdPassThrough(BYTE byWriteData, S_PreReg *psPreReg)
{
    DWORD i;
    DWORD dwNum = psPreReg->byRegisterNum < MAX_REG_NUM ? psPreReg->byRegisterNum : MAX_REG_NUM;
    BOOL bEfuse = (g_byOptType == 5 || g_byOptType == 6 || g_byOptType == 133);
    DWORD dwStart = psPreReg->adwRegAdd[0];
    DWORD dwLen = psPreReg->adwRegVal[0];

    switch (byWriteData)
    {
    case 0:
        if (bEfuse)
        {
            for (i = 0; i < dwLen && dwStart + i < MAX_EFUSE_NUM && i + 1 < MAX_REG_NUM; i++)
                psPreReg->adwRegVal[i + 1] = g_abyEfuse[dwStart + i];
        }
        else
        {
            for (i = 0; i < dwNum; i++)
                psPreReg->adwRegVal[i] = g_abyReg[psPreReg->adwRegAdd[i] & 0xFF];
        }
        break;
    case 1:
        if (bEfuse)
        {
            for (i = 0; i < dwLen && dwStart + i < MAX_EFUSE_NUM && i + 1 < MAX_REG_NUM; i++)
                g_abyEfuse[dwStart + i] |= (BYTE)(psPreReg->adwRegVal[i + 1] & 0x01);
        }
        else
        {
            for (i = 0; i < dwNum; i++)
                g_abyReg[psPreReg->adwRegAdd[i] & 0xFF] = (BYTE)psPreReg->adwRegVal[i];
        }
        break;
    case 3:
        psPreReg->adwRegVal[0] = 0x30 + ((g_abyReg[0x90] & 0x60) >> 5);
        psPreReg->adwRegVal[1] = 0;
        break;
    case 4:
        for (i = 0; i < dwNum; i++)
            g_adwAdapterCfg[psPreReg->adwRegAdd[i] % MAX_REG_NUM] = psPreReg->adwRegVal[i];
        break;
    default:
        break;
    }
    return 0;
}

__declspec(dllexport) INT32 __stdcall DLL_GPLB32DownloaderGetNandID(LPCWSTR ptszDeviceSN, DWORD dwStartAddr, S_ByteArrayDef *pbyNandID, DWORD dwDataCnt)
{
    DWORD i;
    for (i = 0; i < dwDataCnt && i < sizeof(pbyNandID->byStatusBuf); i++)
        pbyNandID->byStatusBuf[i] = g_abyReg[(dwStartAddr + i) & 0xFF];
    return 0;
}
