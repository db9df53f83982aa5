/*
 * Drives the box form end to end under xUnit. Each test sets up a box in fresh folders and works
 * it through the form's handlers, called by name, and through Module1. It then checks the
 * controls, the encrypted files, the key file and the settings. Dialog replies are set with
 * TestEnv.Answer before the step that shows the dialog. The expected messages and sizes follow
 * from DoApplyPassword's order of checks and from the IV-plus-padding file layout.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CryptBox;
using Xunit;

public unsafe class BoxTests
{
    // A box with folders and files, made through the program's own encryption.
    static TfrmCryptBox OpenFilledBox(out string sBox)
    {
        // A box with folders Docs/Sub and Pics, plus a.txt ("alpha") and big.bin (5000 zero bytes)
        // encrypted into its root. The change-password test shows that the box opens with
        // "secret".
        sBox = TestEnv.NewDir("Docs/Sub", "Pics");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        string sSrc = TestEnv.NewDir();
        File.WriteAllText(Path.Combine(sSrc, "a.txt"), "alpha");
        File.WriteAllBytes(Path.Combine(sSrc, "big.bin"), new byte[5000]);
        frm.DoCryptFiles(sSrc, Directory.GetFiles(sSrc), sBox, false);
        return frm;
    }

    [Fact]
    public void WrongOrEmptyPasswordIsToldAndTheBoxStaysLocked()
    {
        string sBox = TestEnv.NewDir();
        // Writes a key file for "right" and closes that form. The second form points at the same
        // folder without being unlocked.
        TestEnv.Open(sBox, "right").Dispose();
        TfrmCryptBox frm = new TfrmCryptBox();
        Module1.SetString(frm.m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, sBox);
        System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
        TestEnv.Answer(TestEnv.Enter("wrong"), TestEnv.Note(seen));
        // "wrong" fails the password check, so the update fails. The warning's caption and text
        // are recorded, the tree stays empty and only unlocking is offered.
        Assert.False(frm.DoLSUpdate(false));
        Assert.Equal(new[] { "CryptBox: The password is wrong." }, seen);
        Assert.Empty(TestEnv.Get<TreeView>(frm, "tvCryptBox").Nodes);
        Assert.True(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonUnLockAllTV").Enabled);
        Assert.False(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonLockAllTV").Enabled);
        // An empty entry is rejected before any key work. "Right" differs from "right" in case, so
        // the check fails and bKeyValid stays false.
        Assert.Equal("Please enter the password.", Module1.DoApplyPassword(frm.m_pLSOwner, 1u, new[] { "" }));
        Assert.Equal("The password is wrong.", Module1.DoApplyPassword(frm.m_pLSOwner, 1u, new[] { "Right" }));
        Assert.False(frm.m_pLSCryptAPI->bKeyValid);
        // A new box: two unequal entries create no key file.
        Module1.SetString(frm.m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, TestEnv.NewDir());
        // The new folder has no key file, so two entries are expected, and the mismatch returns
        // before DoWriteKeyFile runs.
        Assert.Equal("The passwords are not equal.", Module1.DoApplyPassword(frm.m_pLSOwner, 1u, new[] { "a", "b" }));
        Assert.False(File.Exists(Module1.GetKeyFile(frm.m_pCryptBox)));
        frm.Dispose();
    }

    [Fact]
    public void FilesAreStoredEncryptedAndTheKeyFileOpensThemAgain()
    {
        string sBox;
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        byte[] abyDisk = File.ReadAllBytes(Path.Combine(sBox, "big.bin"));
        // 5000 bytes pad to 313 blocks of 16, which is 5008, plus the 16-byte IV.
        Assert.Equal(16 + 5008, abyDisk.Length);
        // Plaintext of all zeros does not stay zero on disk.
        Assert.Contains(abyDisk, b => b != 0);
        frm.DoCryptFiles(sBox, new[] { Path.Combine(sBox, "big.bin") }, Path.Combine(sBox, "Pics"), false);
        // Encrypting the same plaintext again, into Pics, uses a new random IV, so the first 16
        // bytes differ.
        Assert.NotEqual(abyDisk.Take(16), File.ReadAllBytes(Path.Combine(sBox, "Pics", "big.bin")).Take(16));
        frm.Dispose();
        // A new form unlocks from the key file alone and gets a.txt back as "alpha".
        TfrmCryptBox frm2 = TestEnv.Open(sBox);
        Assert.Equal("alpha", File.ReadAllText(Module1.DoDecryptToTemp(frm2.m_pLSCryptAPI, Path.Combine(sBox, "a.txt"))));
        frm2.Dispose();
    }

    [Fact]
    public void TreeShowsTheBoxAndSelectingOrEnterShowsTheFolder()
    {
        string sBox;
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        TestEnv.Show(frm);
        TreeView tv = TestEnv.Get<TreeView>(frm, "tvCryptBox");
        TreeNode root = tv.Nodes[0];
        Assert.Equal(Path.GetFileName(sBox), root.Text);
        Assert.Equal(new[] { "Docs", "Pics" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
        // Three tree items: the root, Docs and Pics. Reading Sub's node adds a fourth, as checked
        // below.
        Assert.Equal(3u, Module1.LSListCount(frm.m_pTVFIDList));
        tv.SelectedNode = root.Nodes[0];
        Assert.Equal(Path.Combine(sBox, "Docs"), TestEnv.Get<Label>(frm, "lblCurPath").Text);
        Assert.Equal(new[] { "Sub" }, TestEnv.Rows(frm));
        // Opening Sub from the list selects its node, read on the way.
        TestEnv.Get<ListView>(frm, "lvCryptBox").Items[0].Selected = true;
        TestEnv.Call(frm, "lvCryptBox_KeyDown", null, new KeyEventArgs(Keys.Enter));
        Assert.Equal("Sub", tv.SelectedNode.Text);
        Assert.Equal(4u, Module1.LSListCount(frm.m_pTVFIDList));
        tv.SelectedNode = root;
        // Character 13 is Enter. On the root it lists folders and files. Ordinal order puts the
        // upper-case D and P before the lower-case a and b.
        TestEnv.Call(frm, "tvCryptBox_KeyPress", null, new KeyPressEventArgs((char)13));
        Assert.Equal(new[] { "Docs", "Pics", "a.txt", "big.bin" }, TestEnv.Rows(frm).OrderBy(s => s, StringComparer.Ordinal));
        frm.Dispose();
    }

    [Fact]
    public void ListShowsTheColumnsReadsAgainOnF5AndSortsByAClickedColumn()
    {
        string sBox;
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        TestEnv.Show(frm);
        ListView lv = TestEnv.Get<ListView>(frm, "lvCryptBox");
        // The first three columns are name, size and type.
        Assert.Equal(new[] { "big.bin", "5 KB", "BIN file" }, lv.FindItemWithText("big.bin").SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text));
        File.Copy(Path.Combine(sBox, "a.txt"), Path.Combine(sBox, "c.txt"));
        // F5 reads the folder again, so the copied c.txt shows up.
        TestEnv.Call(frm, "lvCryptBox_KeyDown", null, new KeyEventArgs(Keys.F5));
        Assert.Contains("c.txt", TestEnv.Rows(frm));
        // The first click on the size column sorts ascending, which puts big.bin, the largest,
        // last. The second click reverses the order.
        TestEnv.Call(frm, "lvCryptBox_ColumnClick", null, new ColumnClickEventArgs(1));
        Assert.Equal("big.bin", lv.Items[lv.Items.Count - 1].Text);
        TestEnv.Call(frm, "lvCryptBox_ColumnClick", null, new ColumnClickEventArgs(1));
        Assert.Equal("big.bin", lv.Items[0].Text);
        frm.OnClosedApp();
        frm.Dispose();
    }

    [Fact]
    public void LockAllForgetsTheKeyEmptiesTheViewsAndDeletesTheCopies()
    {
        string sBox;
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "a.txt"));
        TestEnv.Call(frm, "toolStripButtonLockAllTV_Click", null, EventArgs.Empty);
        Assert.False(frm.m_SessionKeyValid || frm.m_pLSCryptAPI->bKeyValid || frm.m_bEnable);
        // Probes the wiped master key: the OR of its first and last bytes is 0 only when both are
        // 0.
        Assert.Equal(0, frm.m_pLSCryptAPI->abyMasterKey[0] | frm.m_pLSCryptAPI->abyMasterKey[31]);
        Assert.Empty(TestEnv.Rows(frm));
        Assert.Empty(TestEnv.Get<TreeView>(frm, "tvCryptBox").Nodes);
        // The copy that DoDecryptToTemp made is gone along with the whole temp folder.
        Assert.False(Directory.Exists(Module1.GetTempFolder()));
        Assert.False(TestEnv.Get<ToolStrip>(frm, "toolStripLV").Enabled || TestEnv.Get<ToolStripButton>(frm, "toolStripButtonReset").Enabled);
        Assert.True(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonUnLockAllTV").Enabled);
        frm.Dispose();
    }

    [Fact]
    public void ChangePasswordKeepsTheFilesAndOnlyTheNewOneUnlocks()
    {
        string sBox;
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        byte[] abyKeyFile = File.ReadAllBytes(Module1.GetKeyFile(frm.m_pCryptBox));
        // The matching new entries pass the match check and fail at unlock. The next call fails
        // the match check before any unlock. Neither reaches DoWriteKeyFile, so the key file keeps
        // its bytes.
        Assert.Equal("The password is wrong.", Module1.DoApplyPassword(frm.m_pLSOwner, 4u, new[] { "nope", "new", "new" }));
        Assert.Equal("The passwords are not equal.", Module1.DoApplyPassword(frm.m_pLSOwner, 4u, new[] { "secret", "new", "other" }));
        Assert.Equal(abyKeyFile, File.ReadAllBytes(Module1.GetKeyFile(frm.m_pCryptBox)));
        TestEnv.Answer(TestEnv.Enter("secret", "new pw", "new pw"));
        TestEnv.Call(frm, "toolStripButtonChgPass_Click", null, EventArgs.Empty);
        // The new salt and IV make the key file differ.
        Assert.NotEqual(abyKeyFile, File.ReadAllBytes(Module1.GetKeyFile(frm.m_pCryptBox)));
        frm.Dispose();
        TfrmCryptBox frm2 = new TfrmCryptBox();
        Module1.SetString(frm2.m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, sBox);
        // The old password no longer passes the check. The new one unwraps the same master key, so
        // a.txt from before still decrypts.
        Assert.Equal("The password is wrong.", Module1.DoApplyPassword(frm2.m_pLSOwner, 1u, new[] { "secret" }));
        Assert.Null(Module1.DoApplyPassword(frm2.m_pLSOwner, 1u, new[] { "new pw" }));
        Assert.Equal("alpha", File.ReadAllText(Module1.DoDecryptToTemp(frm2.m_pLSCryptAPI, Path.Combine(sBox, "a.txt"))));
        frm2.Dispose();
    }

    [Fact]
    public void AnotherBoxFolderIsSavedLockedAndOpenedWhileCancelChangesNothing()
    {
        string sBox, sOther = TestEnv.NewDir();
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        // Cancel keeps the box folder and the unlocked session.
        TestEnv.Answer(TestEnv.Press(DialogResult.Cancel));
        TestEnv.Call(frm, "lblCryptBoxInfo_DoubleClick", null, EventArgs.Empty);
        Assert.Equal(sBox, Module1.GetString(frm.m_pCryptBox->abyBoxFolder));
        Assert.True(frm.m_SessionKeyValid);
        // sOther has no key file, so "other" is asked twice and a new box gets a fresh master key.
        // The session stays valid and the view starts empty.
        TestEnv.Answer(TestEnv.Enter("other", "other"));
        frm.DoChangeCryptBoxFolder(sOther);
        Assert.True(frm.m_SessionKeyValid);
        Assert.Empty(TestEnv.Rows(frm));
        Assert.StartsWith(sOther, TestEnv.Get<Label>(frm, "lblCryptBoxInfo").Text);
        Assert.Contains("BoxFolder=" + sOther, File.ReadAllLines(Path.Combine(Module1.GetSettingsFolder(), "CryptBox.ini")));
        frm.Dispose();
    }

    [Fact]
    public void AutoCryptFolderFilesMoveEncryptedIntoTheBox()
    {
        string sBox, sAuto = TestEnv.NewDir();
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        // Cancel leaves the auto-crypt folder empty.
        TestEnv.Answer(TestEnv.Press(DialogResult.Cancel));
        TestEnv.Call(frm, "toolStripButtonAutoCryptFolder_Click", null, EventArgs.Empty);
        Assert.Equal("", Module1.GetString(frm.m_pCryptBox->abyAutoCryptFolder));
        Module1.SetString(frm.m_pCryptBox->abyAutoCryptFolder, Module1.MAX_PATH, sAuto);
        // A file moves once it did not change for a whole tick.
        File.WriteAllText(Path.Combine(sAuto, "scan.txt"), "scan");
        // The first tick sees scan.txt. The append changes the file, so the second tick leaves it
        // in place. The third tick, with no change since, moves it.
        TestEnv.Call(frm, "tmrUpdate_Tick", null, EventArgs.Empty);
        File.AppendAllText(Path.Combine(sAuto, "scan.txt"), "ned");
        TestEnv.Call(frm, "tmrUpdate_Tick", null, EventArgs.Empty);
        Assert.Single(Directory.GetFiles(sAuto));
        TestEnv.Call(frm, "tmrUpdate_Tick", null, EventArgs.Empty);
        Assert.Empty(Directory.GetFiles(sAuto));
        Assert.Contains("scan.txt", TestEnv.Rows(frm));
        // The box holds ciphertext; decrypted, it reads "scan" plus "ned".
        Assert.NotEqual("scanned", File.ReadAllText(Path.Combine(sBox, "scan.txt")));
        Assert.Equal("scanned", File.ReadAllText(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "scan.txt"))));
        frm.Dispose();
    }

    [Fact]
    public void CloseAndResetSavesTheDefaultsAndClosesWithoutAPrompt()
    {
        string sBox, sDefault = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CryptBox");
        bool bHadDefault = Directory.Exists(sDefault);
        TfrmCryptBox frm = OpenFilledBox(out sBox);
        Module1.SetString(frm.m_pCryptBox->abyAutoCryptFolder, Module1.MAX_PATH, TestEnv.NewDir());
        TestEnv.Show(frm);
        System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
        // Records and cancels every form that is shown; an empty list means no prompt appeared.
        TestEnv.Answer(f => { seen.Add(f.Text); f.DialogResult = DialogResult.Cancel; });
        TestEnv.Call(frm, "contextMenuStripTray_ItemClicked", null, new ToolStripItemClickedEventArgs(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemCloseAndReset")));
        Assert.True(TestEnv.Pump(() => frm.IsDisposed));
        Assert.Empty(seen);
        // The reset does not create the default box folder.
        Assert.Equal(bHadDefault, Directory.Exists(sDefault));
        string[] asSettings = File.ReadAllLines(Path.Combine(Module1.GetSettingsFolder(), "CryptBox.ini"));
        Assert.Contains("BoxFolder=" + sDefault, asSettings);
        // An empty auto-crypt folder is saved as a key with no value.
        Assert.Contains("AutoCryptFolder=", asSettings);
    }
}
