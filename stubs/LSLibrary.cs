// Stand-in for the maker's LS library, which cannot be had here: texts and links, About,
// registration (always unregistered), the update check, the Windows service, elevation, and the
// one-instance check with its notify thread. Requests from other programs are files in the
// settings folder: CryptBox.show (show the window) and CryptBox.close (close the program).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public static unsafe partial class Module1
{
    public const string HOMEPAGE = "https://www.example.com/cryptbox/";
    public static bool g_bDoShowNormal = false;
    private static bool g_bServiceRunning = false;
    private static volatile bool g_bNotifyStop = false;
    private static Thread g_pNotifyThread = null;
    private static readonly Dictionary<string, IntPtr> g_Texts = new Dictionary<string, IntPtr>();

    private static sbyte* LSText(string s)
    {
        lock (g_Texts)
        {
            if (!g_Texts.ContainsKey(s))
                g_Texts[s] = (IntPtr)LSAllocString(s);
            return (sbyte*)g_Texts[s];
        }
    }

    public static sbyte* XLS_TXT_BZN_CRYPTBOX(TLSOwner* pLSOwner) { return LSText("CryptBox"); }
    public static sbyte* XLS_TXT_BALLOONTIP_TEXT(TLSOwner* pLSOwner) { return LSText("CryptBox keeps running here. Click the icon to open it."); }
    public static sbyte* XLS_TXT_FACEBOOKLINK(TLSOwner* pLSOwner) { return LSText("https://www.facebook.com/sharer/sharer.php?u=" + HOMEPAGE); }
    public static sbyte* XLS_TXT_TWITTERLINK(TLSOwner* pLSOwner) { return LSText("https://twitter.com/intent/tweet?url=" + HOMEPAGE); }
    public static sbyte* XLS_TXT_NEWSLETTERLINK(TLSOwner* pLSOwner) { return LSText(HOMEPAGE + "newsletter.html"); }
    public static sbyte* XLS_MAIL_Support(TLSOwner* pLSOwner, int iReserved) { return LSText("mailto:support@example.com?subject=CryptBox"); }

    // The help page, or the named page (privacy).
    public static sbyte* XLS_PROGRAM_INFO_URL(TLSOwner* pLSOwner, string sPage)
    {
        return LSText(HOMEPAGE + (sPage ?? "help") + ".html");
    }

    // Opens the link, the homepage when it is null, with the system's handler.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSOpenURL(TLSOwner* pLSOwner, sbyte* pURL, [MarshalAs(UnmanagedType.U1)] bool bHome)
    {
        try
        {
            LSStartFile((pURL != null) ? GetString(pURL) : HOMEPAGE);
            return true;
        }
        catch (Win32Exception)
        {
            return false;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSAbout(TLSOwner* pLSOwner, sbyte* pReserved, sbyte* pTitle, [MarshalAs(UnmanagedType.U1)] bool bReserved)
    {
        MessageBox.Show(GetString(pTitle) + "\nVersion " + typeof(Module1).Assembly.GetName().Version, "About " + GetString(pTitle));
        return true;
    }

    // Licence: this stand-in never registers.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool XLS_IsRegOK(TLSOwner* pLSOwner, sbyte* pProductID, [MarshalAs(UnmanagedType.U1)] bool bReserved)
    {
        return false;
    }

    // Registration refuses every key; with bAsk it asks for one first.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool bbw(TLSOwner* pLSOwner, sbyte* pKey, [MarshalAs(UnmanagedType.U1)] bool bAsk)
    {
        if (bAsk && (LSInputDialog("Registration", new string[] { "Licence key:" }, false) != null))
            MessageBox.Show("This licence key is not valid.", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
    }

    // Reads the newest version from the address in the settings and tells whether this one is current.
    public static string LSCheckUpdate(TCryptBox* pCryptBox, [MarshalAs(UnmanagedType.U1)] bool bShow)
    {
        Version verCur = typeof(Module1).Assembly.GetName().Version;
        string sMsg;
        try
        {
            using (WebClient wc = new WebClient())
            {
                Version verNew = new Version(wc.DownloadString(GetString(pCryptBox->abyUpdateURL)).Trim());
                sMsg = (verNew > verCur) ? "Version " + verNew + " is available; this is " + verCur + "." : "CryptBox " + verCur + " is up to date.";
            }
        }
        catch (Exception ex)
        {
            sMsg = "The update server cannot be reached: " + ex.Message;
        }
        if (bShow)
            MessageBox.Show(sMsg, "CryptBox");
        return sMsg;
    }

    // The CryptBox service: installed, with a running state held here.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSIsServiceInstalled(TLSOwner* pLSOwner) { return true; }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSIsServiceRunning(TLSOwner* pLSOwner) { return g_bServiceRunning; }

    public static void LSStartService(TLSOwner* pLSOwner, [MarshalAs(UnmanagedType.U1)] bool bStart)
    {
        g_bServiceRunning = bStart;
    }

    // The program can always start again with /admin.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSCanRunAsAdmin(TLSOwner* pLSOwner) { return true; }

    // True when another CryptBox runs: it is asked to show its window. After a crash the number
    // in the file may belong to another program; Mono names another Mono program after the
    // runtime, so there its command line tells.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSIsOtherInstance()
    {
        string sPidFile = Path.Combine(GetSettingsFolder(), "CryptBox.pid");
        string sName = Process.GetCurrentProcess().ProcessName;
        int iPid;
        if (File.Exists(sPidFile) && int.TryParse(File.ReadAllText(sPidFile), out iPid))
        {
            try
            {
                string sCmdLine = "/proc/" + iPid + "/cmdline";
                if ((Process.GetProcessById(iPid).ProcessName == sName) || (File.Exists(sCmdLine) && File.ReadAllText(sCmdLine).Contains(sName + ".exe")))
                {
                    File.WriteAllText(Path.Combine(GetSettingsFolder(), "CryptBox.show"), "");
                    return true;
                }
            }
            catch (ArgumentException)
            {
                // That program ended without removing its file.
            }
        }
        File.WriteAllText(sPidFile, Process.GetCurrentProcess().Id.ToString());
        return false;
    }

    public static void DoStartLSNotifyThread(TLSOwner* pLSOwner, uint* pdwThreadId)
    {
        string sShowFile = Path.Combine(GetSettingsFolder(), "CryptBox.show");
        g_bNotifyStop = false;
        g_pNotifyThread = new Thread(() =>
        {
            for (; !g_bNotifyStop; Thread.Sleep(200))
            {
                if (File.Exists(sShowFile))
                {
                    File.Delete(sShowFile);
                    g_bDoShowNormal = true;
                }
            }
        });
        g_pNotifyThread.IsBackground = true;
        g_pNotifyThread.Start();
        *pdwThreadId = (uint)g_pNotifyThread.ManagedThreadId;
    }

    // Ends the notify thread and this instance.
    public static void DoCloseLSNotifyThread(TLSOwner* pLSOwner, uint* pdwThreadId)
    {
        g_bNotifyStop = true;
        if (g_pNotifyThread != null)
            g_pNotifyThread.Join();
        g_pNotifyThread = null;
        *pdwThreadId = 0;
        File.Delete(Path.Combine(GetSettingsFolder(), "CryptBox.pid"));
    }

    // Whether another program asked this one to close.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSIsCloseRequested(TLSOwner* pLSOwner, [MarshalAs(UnmanagedType.U1)] bool bReserved)
    {
        string sCloseFile = Path.Combine(GetSettingsFolder(), "CryptBox.close");
        if (!File.Exists(sCloseFile))
            return false;
        File.Delete(sCloseFile);
        return true;
    }
}
