/*
 * Tests the form's host features by calling its handlers and the Module1 functions they use. These
 * cover web links, the about and registration boxes, the update check, the service items,
 * restarting with or without admin, autostart, second-start signalling and the tray notice.
 * Setting builds paths in the settings folder, where the signal files CryptBox.pid, CryptBox.show
 * and CryptBox.close are checked. Dialog answers are given to TestEnv.Answer before the handler
 * whose dialogs they answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CryptBox;
using Xunit;

public unsafe class HostTests
{
    static string Setting(string sName)
    {
        return Path.Combine(Module1.GetSettingsFolder(), sName);
    }

    [Fact]
    public void LinksOpenWithTheSystemsHandlerAndWithoutOneNothingBreaks()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        File.Delete(TestEnv.Opened);
        // Six handlers each open one link, and the wait below expects exactly six lines in the
        // opened-links file.
        foreach (string sHandler in new[] { "btnFacebook_Click", "btnTwitter_Click", "btnNews_Click", "btnHelp_Click", "tbbtnSupport_Click", "tbbtnDSGVO_Click" })
            TestEnv.Call(frm, sHandler, null, EventArgs.Empty);
        Assert.True(TestEnv.Pump(() => File.Exists(TestEnv.Opened) && (File.ReadAllLines(TestEnv.Opened).Length == 6)));
        string sLinks = File.ReadAllText(TestEnv.Opened);
        // Only a stable part of each link is checked, such as the start of the support mail
        // address.
        foreach (string sLink in new[] { "https://www.facebook.com/", "https://twitter.com/", "newsletter.html", "help.html", "mailto:support@", "privacy.html" })
            Assert.Contains(sLink, sLinks);
        string sPath = Environment.GetEnvironmentVariable("PATH");
        // With PATH pointing nowhere no opener can be found, and LSOpenURL must return false
        // rather than throw; PATH is restored right after.
        Environment.SetEnvironmentVariable("PATH", "/nonexistent");
        Assert.False(Module1.LSOpenURL(frm.m_pLSOwner, null, true));
        Environment.SetEnvironmentVariable("PATH", sPath);
        frm.Dispose();
    }

    [Fact]
    public void AboutShowsTheVersionAndRegistrationRefusesEveryKey()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        TestEnv.Show(frm);
        List<string> seen = new List<string>();
        // The answers are used in order: the about text is noted, the key is typed into the
        // registration prompt, and the refusal is noted.
        TestEnv.Answer(TestEnv.Note(seen), TestEnv.Enter("AAAA-BBBB-CCCC"), TestEnv.Note(seen));
        TestEnv.Call(frm, "btnAbout_Click", null, EventArgs.Empty);
        TestEnv.Call(frm, "btnReg_Click", null, EventArgs.Empty);
        Assert.Equal(new[] { "About CryptBox: CryptBox\nVersion 1.0.0.0", "Registration: This licence key is not valid." }, seen);
        // The register button stays visible because the key was refused.
        Assert.True(TestEnv.Get<ToolStripButton>(frm, "btnReg").Visible);
        // The same key passed straight to Module1.bbw also returns false.
        Assert.False(Module1.bbw(frm.m_pLSOwner, Module1.LSAllocString("AAAA-BBBB-CCCC"), false));
        frm.Close();
    }

    [Fact]
    public void UpdateCheckTellsWhetherThisVersionIsCurrent()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        List<string> seen = new List<string>();
        TestEnv.Answer(TestEnv.Note(seen));
        TestEnv.Call(frm, "btnChkUpdate_Click", null, EventArgs.Empty);
        Assert.Equal(new[] { "CryptBox: CryptBox 1.0.0.0 is up to date." }, seen);
        string sFile = Path.Combine(TestEnv.NewDir(), "update.txt");
        File.WriteAllText(sFile, "1.0.1\n");
        // Points the update URL at a local file URI that holds 1.0.1, which is newer than 1.0.0.0.
        Module1.SetString(frm.m_pCryptBox->abyUpdateURL, Module1.MAX_PATH, new Uri(sFile).AbsoluteUri);
        Assert.Equal("Version 1.0.1 is available; this is 1.0.0.0.", Module1.LSCheckUpdate(frm.m_pCryptBox, false));
        File.Delete(sFile);
        // With the file gone, the check returns a message saying the server cannot be reached
        // instead of failing.
        Assert.StartsWith("The update server cannot be reached", Module1.LSCheckUpdate(frm.m_pCryptBox, false));
        frm.Dispose();
    }

    [Fact]
    public void ServiceItemsFollowTheRunningStateForTheAdministrator()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        ToolStripItem start = TestEnv.Get<ToolStripItem>(frm, "toolStripButtonServiceStart"), stop = TestEnv.Get<ToolStripItem>(frm, "toolStripButtonServiceStop");
        // Without an administrator call, both service items are hidden.
        Assert.False(start.Available || stop.Available);
        frm.m_pCryptBox->bAdminCall = true;
        TestEnv.Show(frm);
        // Each item does what it says, however often it is clicked.
        TestEnv.Call(frm, "toolStripButtonService_Click", start, EventArgs.Empty);
        // A second start click must still leave the service running.
        TestEnv.Call(frm, "toolStripButtonService_Click", start, EventArgs.Empty);
        Assert.True(Module1.LSIsServiceRunning(frm.m_pLSOwner));
        // The status timer swaps the items: while running, stop shows and start hides.
        TestEnv.Call(frm, "tmrStatus_Tick", null, EventArgs.Empty);
        Assert.True(stop.Available && !start.Available);
        TestEnv.Call(frm, "toolStripButtonService_Click", stop, EventArgs.Empty);
        Assert.False(Module1.LSIsServiceRunning(frm.m_pLSOwner));
        TestEnv.Call(frm, "tmrStatus_Tick", null, EventArgs.Empty);
        Assert.True(start.Available && !stop.Available);
        // As administrator, the menu offers to run as user, not as admin.
        Assert.True(TestEnv.Get<ToolStripItem>(frm, "tbbtnRunAsUser").Available && !TestEnv.Get<ToolStripItem>(frm, "tbbtnRunAsAdmin").Available);
        frm.Close();
    }

    [Fact]
    public void RunAsAdminClosesTheNormalWayForARestartThatNoInstanceStops()
    {
        Module1.LSIsOtherInstance();
        foreach (string sHandler in new[] { "btnAdminCall_Click", "tbbtnRunAsUser_Click" })
        {
            TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
            TestEnv.Show(frm);
            TestEnv.Call(frm, sHandler, null, EventArgs.Empty);
            Assert.True(TestEnv.Pump(() => frm.IsDisposed));
            // The restart arguments are /admin for the admin call and empty for the user call, and
            // no pid file is left behind to make the restarted program think an instance is
            // running.
            Assert.Equal((sHandler == "btnAdminCall_Click") ? "/admin" : "", Program.g_sRestartArgs);
            Assert.False(File.Exists(Setting("CryptBox.pid")));
        }
        // Clears the shared static so later tests see no pending restart.
        Program.g_sRestartArgs = null;
    }

    [Fact]
    public void AutostartSetsAndRemovesTheRunValue()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        TestEnv.Show(frm);
        ToolStripMenuItem item = TestEnv.Get<ToolStripMenuItem>(frm, "toolStripMenuItemAutostart");
        bool bWas = item.Checked;
        // Two clicks toggle the value and then undo it. If bWas is false, i=0 expects the value
        // set and the item checked, and i=1 expects both cleared.
        for (int i = 0; i < 2; i++)
        {
            TestEnv.Call(frm, "toolStripMenuItemAutostart_Click", null, EventArgs.Empty);
            using (Microsoft.Win32.RegistryKey key = frm.GetAutostartKey())
                Assert.Equal(bWas == (i == 1), key.GetValue("CryptBox") != null);
            Assert.Equal(bWas == (i == 1), item.Checked);
        }
        frm.Close();
    }

    [Fact]
    public void ASecondStartShowsTheWindowAndACloseRequestClosesIt()
    {
        // A number left by a crash that now belongs to another program does not count.
        System.Diagnostics.Process sleep = System.Diagnostics.Process.Start("sleep", "60");
        // The pid file names a live process that is not this program, so LSIsOtherInstance returns
        // false.
        File.WriteAllText(Setting("CryptBox.pid"), sleep.Id.ToString());
        Assert.False(Module1.LSIsOtherInstance());
        sleep.Kill();
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        TestEnv.Show(frm);
        TestEnv.Call(frm, "btnMinimize_Click", null, EventArgs.Empty);
        // This time another instance is found. The hidden form must then show itself, and the show
        // file must be gone.
        Assert.True(Module1.LSIsOtherInstance());
        Assert.True(TestEnv.Pump(() => frm.Visible && !File.Exists(Setting("CryptBox.show"))));
        // An empty close file is enough to make the running form close and delete that file.
        File.WriteAllText(Setting("CryptBox.close"), "");
        Assert.True(TestEnv.Pump(() => frm.IsDisposed));
        Assert.False(File.Exists(Setting("CryptBox.close")));
    }

    [Fact]
    public void InTrayModeTheBalloonTipShowsOnceWhenTheWindowFirstGoesToTheTray()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        // Saving with true makes the next form start in tray mode, as the asserts below check.
        Module1.DoSaveSettings(frm.m_pCryptBox, true);
        frm.Dispose();
        frm = new TfrmCryptBox();
        // Saving false straight away leaves this form's tray mode on.
        Module1.DoSaveSettings(frm.m_pCryptBox, false);
        Assert.True(frm.m_bTrayModeActive);
        Assert.False(frm.ShowInTaskbar);
        TestEnv.Answer(TestEnv.Press(DialogResult.Cancel));
        TestEnv.Show(frm);
        // The notice flag is set once the form is shown and cleared by the first minimize to the
        // tray, so the balloon tip shows only once.
        Assert.True(frm.m_bNotifyTrayOK);
        TestEnv.Call(frm, "btnMinimize_Click", null, EventArgs.Empty);
        Assert.False(frm.m_bNotifyTrayOK);
        frm.Close();
    }
}
