/*
 * Tests start-up and window handling: a first start that sets a new password, then maximize,
 * restore, moving by dragging, minimizing to the tray and back, and closing. The saved rectangle
 * is checked by building a fresh form after the first one closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CryptBox;
using Xunit;

public unsafe class StartTests
{
    [Fact]
    public void StartAsksForANewPasswordAndShowsTheBox()
    {
        string sBox = TestEnv.NewDir("Docs");
        TfrmCryptBox frm = new TfrmCryptBox();
        Module1.SetString(frm.m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, sBox);
        // The same password entered twice answers the prompt and leads to the key file checked
        // below.
        TestEnv.Answer(TestEnv.Enter("pw1", "pw1"));
        TestEnv.Call(frm, "OnStartUpTimer");
        ListView lv = TestEnv.Get<ListView>(frm, "lvCryptBox");
        Assert.Equal(new[] { "Name", "Size", "Type", "Modified" }, lv.Columns.Cast<ColumnHeader>().Select(c => c.Text));
        Assert.True(frm.m_SessionKeyValid);
        Assert.True(File.Exists(Path.Combine(sBox, Module1.KEY_FILE)));
        Assert.Equal(new[] { "Docs" }, TestEnv.Rows(frm));
        Assert.True(TestEnv.Get<NotifyIcon>(frm, "CryptBoxTray").Visible);
        Assert.True(TestEnv.Get<Timer>(frm, "tmrUpdate").Enabled && TestEnv.Get<Timer>(frm, "tmrPaste").Enabled);
        frm.OnClosedApp();
        frm.Dispose();
    }

    [Fact]
    public void WindowMaximizesMovesMinimizesToTheTrayAndComesBack()
    {
        TfrmCryptBox frm = TestEnv.Open(TestEnv.NewDir());
        TestEnv.Show(frm);
        // Keeps the normal bounds to check that a restore brings them back.
        Rectangle rc = frm.Bounds;
        TestEnv.Call(frm, "btnMaximize_Click", null, EventArgs.Empty);
        Assert.Equal(FormWindowState.Maximized, frm.WindowState);
        Assert.Equal(Screen.FromControl(frm).WorkingArea.Size, frm.Size);
        // Double-clicking the title restores from maximized.
        TestEnv.Call(frm, "lblTitle_DoubleClick", null, EventArgs.Empty);
        Assert.Equal(FormWindowState.Normal, frm.WindowState);
        Assert.Equal(rc, frm.Bounds);
        frm.Location = new Point(100, 100);
        // Pressing at (10,10) and moving to (40,25) shifts the window by (30,15), from (100,100)
        // to (130,115).
        TestEnv.Call(frm, "toolStrip_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        TestEnv.Call(frm, "toolStrip_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 40, 25, 0));
        Assert.Equal(new Point(130, 115), frm.Location);
        TestEnv.Call(frm, "btnMinimize_Click", null, EventArgs.Empty);
        Assert.False(frm.Visible);
        MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        // A left click on the tray icon shows the window again in normal state.
        TestEnv.Call(frm, "CryptBoxTray_MouseDown", null, left);
        TestEnv.Call(frm, "CryptBoxTray_MouseClick", null, left);
        Assert.True(frm.Visible);
        Assert.Equal(FormWindowState.Normal, frm.WindowState);
        // The tray menu opens on the right button; its Open shows the window.
        TestEnv.Call(frm, "btnMinimize_Click", null, EventArgs.Empty);
        TestEnv.Call(frm, "CryptBoxTray_MouseDown", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
        TestEnv.Call(frm, "toolStripMenuItemOpen_Click", null, EventArgs.Empty);
        Assert.True(frm.Visible);
        Assert.Equal(FormWindowState.Normal, frm.WindowState);
        // Closed while maximized, the normal rectangle stays the saved one.
        TestEnv.Call(frm, "btnMaximize_Click", null, EventArgs.Empty);
        TestEnv.Call(frm, "btnClose_Click", null, EventArgs.Empty);
        Assert.True(TestEnv.Pump(() => frm.IsDisposed));
        TfrmCryptBox frmNext = new TfrmCryptBox();
        // The next form gets the last normal rectangle: the dragged location with the original
        // size, not the maximized one.
        Assert.Equal(new Rectangle(new Point(130, 115), rc.Size), frmNext.Bounds);
        frmNext.Dispose();
    }

    [Fact]
    public void TrayCloseEndsTheProgramSavesTheRectangleAndDeletesTheCopies()
    {
        string sBox = TestEnv.NewDir("Docs");
        File.WriteAllText(Path.Combine(sBox, "plain.txt"), "secret text");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        frm.DoCryptFiles(sBox, new[] { Path.Combine(sBox, "plain.txt") }, Path.Combine(sBox, "Docs"), true);
        TestEnv.Show(frm);
        frm.Bounds = new Rectangle(40, 50, 700, 500);
        // Decrypting leaves a copy in the temp folder, so closing has something to delete.
        Assert.Equal("secret text", File.ReadAllText(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "Docs", "plain.txt"))));
        // The tray's Close item ends the program rather than only hiding the window.
        TestEnv.Call(frm, "contextMenuStripTray_ItemClicked", null, new ToolStripItemClickedEventArgs(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemClose")));
        Assert.True(TestEnv.Pump(() => frm.IsDisposed));
        // Closing removed the temp folder with its decrypted copy.
        Assert.False(Directory.Exists(Module1.GetTempFolder()));
        TfrmCryptBox frmNext = new TfrmCryptBox();
        // The bounds set before closing come back in the next form.
        Assert.Equal(new Rectangle(40, 50, 700, 500), frmNext.Bounds);
        frmNext.Dispose();
    }
}
