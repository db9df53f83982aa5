using System.Runtime.InteropServices;

// The native records that the form points at. Module1.LSAlloc allocates them zeroed; each holds only
// the fields that some code reads or writes.

public unsafe struct TLSList
{
    public void** ppItems;
    public uint dwCount;
    public uint dwCapacity;
}

// One tree item: the folder's full path lies at byte offset 777, where SetFindRecursive reads it.
[StructLayout(LayoutKind.Explicit)]
public unsafe struct PCrypttem
{
    [FieldOffset(777)]
    public fixed byte abyCryptFile[Module1.MAX_PATH];
}

// One list item, kept in m_FIDFileList; a list row's Tag is its index there.
public unsafe struct PAPMExplorerItem
{
    public fixed byte abyPath[Module1.MAX_PATH];
    public bool bFolder;
    public long qwSize;
    public long qwModified;
}

// The program's state and settings.
public unsafe struct TCryptBox
{
    public bool bAdminCall;
    public int bNoUpdSyst;
    public int bInTray;
    public int bCloseApp;
    public uint dwNotifyTrayThreadId;
    public fixed byte abyBoxFolder[Module1.MAX_PATH];
    public fixed byte abyAutoCryptFolder[Module1.MAX_PATH];
    public fixed byte abyUpdateURL[Module1.MAX_PATH];
    public int iLeft;
    public int iTop;
    public int iWidth;
    public int iHeight;
    public bool bTrayMode;
}

public unsafe struct TLSOwner
{
    public int bOFFLINE;
    public int eYLib;
    public int bHandleValid;
    public HWND__* hParent;
    public HWND__* hAltGauge;
    public int fAbort;
    public TLSCryptAPI* pLSCryptAPI;
}

// The crypt session: the box it belongs to and, while unlocked, its master key.
public unsafe struct TLSCryptAPI
{
    public TCryptBox* pCryptBox;
    public bool bKeyValid;
    public fixed byte abyMasterKey[32];
}

public struct TLSUserConfig
{
    public uint dwFlags;
}

// The program's own clipboard: box paths (zero-terminated strings) and whether they were cut.
public unsafe struct TZenritorTools
{
    public TLSList* pFileList;
    public bool bCut;
}

[StructLayout(LayoutKind.Sequential, Size = 4624)]
public struct TAPMLogonSAFE { }
[StructLayout(LayoutKind.Sequential, Size = 4344)]
public struct TAPMLogonAccounts { }
[StructLayout(LayoutKind.Sequential, Size = 280)]
public struct TAPMTVProp { }
[StructLayout(LayoutKind.Sequential, Size = 268)]
public struct TAPMInternetSettings { }
[StructLayout(LayoutKind.Sequential, Size = 4548)]
public struct TLSSingleSignOnINI { }

// Only pointed at.
public struct TLSStringList { }
public struct HWND__ { }
public struct TLSErrHandler { }
public struct TLSSkin { }
public struct tag_TLSLngFil { }
public struct LS_DEVICE_KEY_TAG { }
public struct TLSTools { }
public struct TLSFile { }
public struct TShellAPI { }
public struct _ITEMIDLIST { }
public struct IShellFolder { }
public struct TCryptBoxDrag { }
public struct TLSUpdateData { }
public struct TZenritorDyn { }
public struct TfrmDlgProgress { }
