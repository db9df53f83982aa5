/*
 * Tests the box window's file operations by calling its private event handlers through
 * TestEnv.Call, then checking the folders on disk and the listed rows. Each test makes a fresh box
 * folder and opens a form on it. Plain files are written with Plain and brought in with
 * DoCryptFiles or the add handlers. Results are read back by decrypting stored files to the temp
 * folder. Select sets the list view's selection by row text before a handler runs, because the
 * handlers work on the selected rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CryptBox;
using Xunit;

public unsafe class FileTests
{
    /// <summary>
    /// Writes each named file into one new directory and returns their full paths in argument
    /// order. Each file holds "text of " plus its name, so "a.txt" holds "text of a.txt", which the
    /// later decrypt checks compare against.
    /// </summary>
    static string[] Plain(params string[] asNames)
    {
        string sDir = TestEnv.NewDir();
        return asNames.Select(s => { string p = Path.Combine(sDir, s); File.WriteAllText(p, "text of " + s); return p; }).ToArray();
    }

    /// <summary>
    /// Selects exactly the rows whose text is one of the names and deselects every other row, so an
    /// earlier selection never carries over into the next handler call.
    /// </summary>
    static void Select(TfrmCryptBox frm, params string[] asNames)
    {
        foreach (ListViewItem lvi in TestEnv.Get<ListView>(frm, "lvCryptBox").Items)
            lvi.Selected = asNames.Contains(lvi.Text);
    }

    [Fact]
    public void AddedFilesAreEncryptedIntoTheCurrentFolderAndCancelStopsBetweenFiles()
    {
        string sBox = TestEnv.NewDir("Docs");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        string[] asFiles = Plain("a.txt", "b.txt", "c.txt");
        // Typed into Mono's dialog from two folders, each file lands in the current folder under its own name.
        string sSub = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(asFiles[0]), "src")).FullName;
        File.WriteAllText(Path.Combine(sSub, "d.txt"), "d");
        // Quotes every path and joins them with spaces, with src/d.txt first. The four files
        // therefore come from two different folders and are not typed in name order.
        string sNames = string.Join(" ", new[] { Path.Combine(sSub, "d.txt") }.Concat(asFiles).Select(s => "\"" + s + "\""));
        // The handler given here fills the dialog's editable combo box (the one not in
        // DropDownList style) with the quoted names and clicks its Open button.
        TestEnv.Answer(f =>
        {
            f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = sNames;
            f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
        });
        TestEnv.Call(frm, "toolStripMenuItemAddFiles_Click", null, EventArgs.Empty);
        // The expected rows put the existing folder first and then the files in name order, not in
        // the typed order.
        Assert.Equal(new[] { "Docs", "a.txt", "b.txt", "c.txt", "d.txt" }, TestEnv.Rows(frm));
        // Adding stores encrypted copies, and the plain originals stay where they were.
        Assert.True(asFiles.All(File.Exists));
        Assert.Equal("text of b.txt", File.ReadAllText(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "b.txt"))));
        // The cancel button, pressed while the first file goes in, stops before the second.
        Label lbl = TestEnv.Get<Label>(frm, "lblProgressInfo");
        // Every change of the progress label calls the cancel handler from inside DoCryptFiles.
        lbl.TextChanged += (s, e) => TestEnv.Call(frm, "btnCancelProgress_Click", null, EventArgs.Empty);
        Assert.False(frm.DoCryptFiles(Path.GetDirectoryName(asFiles[0]), asFiles, Path.Combine(sBox, "Docs"), false));
        // Only a.txt reached Docs: the file in progress when cancel came is finished, and b.txt
        // and c.txt are never started; DoCryptFiles returned false for the cancelled run.
        Assert.Equal(new[] { "a.txt" }, Directory.GetFiles(Path.Combine(sBox, "Docs")).Select(Path.GetFileName));
        frm.Dispose();
    }

    [Fact]
    public void AddedFolderKeepsItsSubfoldersUnderAFreeName()
    {
        // The source holds Photos/2024 and an empty Photos/Empty, while the box already has its
        // own Photos, so the added folder's name is taken.
        string sBox = TestEnv.NewDir("Photos"), sSrc = TestEnv.NewDir("Photos/2024", "Photos/Empty");
        File.WriteAllText(Path.Combine(sSrc, "Photos", "2024", "x.txt"), "x");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        // The added tree lands under the first free name, Photos (2), keeping its subfolders.
        frm.DoAddFolder(null, Path.Combine(sSrc, "Photos"));
        // The empty subfolder is created too, not only the folders that hold files.
        Assert.True(Directory.Exists(Path.Combine(sBox, "Photos (2)", "Empty")));
        Assert.Equal("x", File.ReadAllText(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "Photos (2)", "2024", "x.txt"))));
        Assert.Contains("Photos (2)", TestEnv.Rows(frm));
        frm.Dispose();
    }

    [Fact]
    public void OpenStartsTheDecryptedCopyOfAFileAndEntersAFolder()
    {
        string sBox = TestEnv.NewDir("Docs");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        TestEnv.Show(frm);
        string[] asPlain = Plain("a.txt");
        frm.DoCryptFiles(Path.GetDirectoryName(asPlain[0]), asPlain, sBox, false);
        // Deleting TestEnv.Opened first lets the wait below see only what this open writes.
        File.Delete(TestEnv.Opened);
        Select(frm, "a.txt");
        TestEnv.Call(frm, "contextMenuStripCryptBox_ItemClicked", null, new ToolStripItemClickedEventArgs(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemDoOpen")));
        // Opening completes asynchronously, so the test waits through Pump until the file appears.
        Assert.True(TestEnv.Pump(() => File.Exists(TestEnv.Opened)));
        string sCopy = File.ReadAllText(TestEnv.Opened).Trim();
        // What gets opened is the decrypted copy in the temp folder under its plain name, not the
        // encrypted file in the box.
        Assert.Equal(Path.Combine(Module1.GetTempFolder(), "a.txt"), sCopy);
        Assert.Equal("text of a.txt", File.ReadAllText(sCopy));
        Select(frm, "Docs");
        // Double-clicking a folder row enters it, and the path label shows the new current folder.
        TestEnv.Call(frm, "lvCryptBox_DoubleClick", null, EventArgs.Empty);
        Assert.Equal(Path.Combine(sBox, "Docs"), TestEnv.Get<Label>(frm, "lblCurPath").Text);
        frm.Dispose();
    }

    [Fact]
    public void NewFolderAndNewFileTakeFreeNamesAndStartTheirLabelEdit()
    {
        // The box already holds New folder, so the new one must take New folder (2).
        string sBox = TestEnv.NewDir("New folder");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        TestEnv.Show(frm);
        TestEnv.Call(frm, "toolStripButtonNewFolder_Click", null, EventArgs.Empty);
        Assert.True(Directory.Exists(Path.Combine(sBox, "New folder (2)")));
        // The new folder's row is selected, ready for its label edit.
        Assert.Equal("New folder (2)", TestEnv.Get<ListView>(frm, "lvCryptBox").SelectedItems[0].Text);
        TestEnv.Call(frm, "contextMenuStripCryptBox_ItemClicked", null, new ToolStripItemClickedEventArgs(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemNewFile")));
        // The new file is 32 bytes on disk, yet it decrypts to no bytes at all.
        Assert.Equal(32, new FileInfo(Path.Combine(sBox, "New file.txt")).Length);
        Assert.Empty(File.ReadAllBytes(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "New file.txt"))));
        frm.Close();
    }

    [Fact]
    public void RenameMovesTheItemOnDiskAndAnEmptyOrTakenNameCancels()
    {
        string sBox = TestEnv.NewDir("Docs");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        ListView lv = TestEnv.Get<ListView>(frm, "lvCryptBox");
        // An empty name, the name of an existing item, and a name containing a slash must each
        // cancel the edit.
        foreach (string sLabel in new[] { "", "Docs", "a/b" })
        {
            LabelEditEventArgs e = new LabelEditEventArgs(0, sLabel);
            TestEnv.Call(frm, "lvCryptBox_AfterLabelEdit", null, e);
            Assert.True(e.CancelEdit);
        }
        // None of the refused names changed anything on disk.
        Assert.Equal(new[] { "Docs" }, Directory.GetDirectories(sBox).Select(Path.GetFileName));
        // A free, valid name renames the folder both on disk and in the list.
        TestEnv.Call(frm, "lvCryptBox_AfterLabelEdit", null, new LabelEditEventArgs(0, "Letters"));
        Assert.Equal(new[] { "Letters" }, Directory.GetDirectories(sBox).Select(Path.GetFileName));
        Assert.Equal(new[] { "Letters" }, TestEnv.Rows(frm));
        frm.Dispose();
    }

    [Fact]
    public void RemoveAsksFirstAndNoKeepsTheItems()
    {
        // Docs holds a subfolder, so removing it must delete a folder that is not empty.
        string sBox = TestEnv.NewDir("Docs/Sub", "Pics");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        TestEnv.Show(frm);
        Select(frm, "Docs", "Pics");
        // Answering No to the confirmation keeps both selected folders.
        TestEnv.Answer(TestEnv.Press(DialogResult.No));
        TestEnv.Call(frm, "toolStripButtonRemove_Click", null, EventArgs.Empty);
        Assert.Equal(2, Directory.GetDirectories(sBox).Length);
        Select(frm, "Docs");
        TestEnv.Answer(TestEnv.Press(DialogResult.Yes));
        // The Delete key takes the same route as the remove button; with Yes, only the selected
        // Docs goes.
        TestEnv.Call(frm, "lvCryptBox_KeyDown", null, new KeyEventArgs(Keys.Delete));
        Assert.Equal(new[] { "Pics" }, TestEnv.Rows(frm));
        Assert.False(Directory.Exists(Path.Combine(sBox, "Docs")));
        frm.Dispose();
    }

    [Fact]
    public void CopyAndCutPasteIntoTheCurrentFolderUnderFreeNames()
    {
        string sBox = TestEnv.NewDir("Docs", "Pics/Sub");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        TestEnv.Show(frm);
        string[] asPlain = Plain("a.txt");
        frm.DoCryptFiles(Path.GetDirectoryName(asPlain[0]), asPlain, sBox, false);
        Select(frm, "a.txt");
        TestEnv.Call(frm, "toolStripButtonCopy_Click", null, EventArgs.Empty);
        Assert.True(Module1.LSCanPaste(frm.m_pZenritorTools));
        // Pasting into the source's own folder gives the copy the free name a (2).txt, with the
        // number placed before the extension.
        TestEnv.Call(frm, "toolStripButtonPaste_Click", null, EventArgs.Empty);
        Assert.Equal("text of a.txt", File.ReadAllText(Module1.DoDecryptToTemp(frm.m_pLSCryptAPI, Path.Combine(sBox, "a (2).txt"))));
        Select(frm, "Pics");
        // Pics is cut from the root, Docs is entered, and the paste moves Pics with its subfolder
        // into Docs.
        TestEnv.Call(frm, "contextMenuStripCryptBox_ItemClicked", null, new ToolStripItemClickedEventArgs(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemCut")));
        Select(frm, "Docs");
        TestEnv.Call(frm, "lvCryptBox_DoubleClick", null, EventArgs.Empty);
        TestEnv.Call(frm, "contextMenuStripCryptBox_ItemClicked", null, new ToolStripItemClickedEventArgs(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemPaste")));
        Assert.True(Directory.Exists(Path.Combine(sBox, "Docs", "Pics", "Sub")));
        Assert.False(Directory.Exists(Path.Combine(sBox, "Pics")));
        // A cut is used up by its paste, so nothing is left to paste.
        Assert.False(Module1.LSCanPaste(frm.m_pZenritorTools));
        // A cut folder pasted into its own folder, or into itself, stays where it is.
        Select(frm, "Pics");
        TestEnv.Call(frm, "toolStripButtonCut_Click", null, EventArgs.Empty);
        // First case: Pics is pasted into Docs, the folder that already holds it.
        TestEnv.Call(frm, "toolStripButtonPaste_Click", null, EventArgs.Empty);
        Select(frm, "Pics");
        TestEnv.Call(frm, "toolStripButtonCut_Click", null, EventArgs.Empty);
        // Second case: Pics is entered and then pasted into itself.
        TestEnv.Call(frm, "lvCryptBox_DoubleClick", null, EventArgs.Empty);
        TestEnv.Call(frm, "toolStripButtonPaste_Click", null, EventArgs.Empty);
        // Neither paste changed the tree: Pics still holds only Sub, and Docs holds only Pics.
        Assert.Equal(new[] { "Sub" }, Directory.GetDirectories(Path.Combine(sBox, "Docs", "Pics")).Select(Path.GetFileName));
        Assert.Equal(new[] { "Pics" }, Directory.GetDirectories(Path.Combine(sBox, "Docs")).Select(Path.GetFileName));
        // The paste timer refreshes the list's paste button, which is now disabled.
        TestEnv.Call(frm, "tmrPaste_Tick", null, EventArgs.Empty);
        Assert.False(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonPasteLV").Enabled);
        frm.Dispose();
    }

    [Fact]
    public void SelectAllAndCtrlClickKeepTheToolbarAndMenuRight()
    {
        string sBox = TestEnv.NewDir("A", "B", "C");
        TfrmCryptBox frm = TestEnv.Open(sBox);
        TestEnv.Show(frm);
        ListView lv = TestEnv.Get<ListView>(frm, "lvCryptBox");
        // Ctrl+A selects all three rows.
        TestEnv.Call(frm, "lvCryptBox_KeyDown", null, new KeyEventArgs(Keys.Control | Keys.A));
        Assert.Equal(3, lv.SelectedItems.Count);
        // Deselecting the middle row works like a Ctrl-click, leaving two separate rows selected.
        lv.Items[1].Selected = false;
        // With two rows selected, remove and copy are enabled and New folder is disabled.
        TestEnv.Call(frm, "contextMenuStripCryptBox_Opening", null, new System.ComponentModel.CancelEventArgs());
        Assert.True(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonRemoveLV").Enabled);
        Assert.True(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemCopy").Enabled);
        Assert.False(TestEnv.Get<ToolStripItem>(frm, "toolStripMenuItemNewFolder").Enabled);
        // With nothing selected the toolbar updates without the menu opening: remove turns off and
        // new folder turns on.
        lv.Items[0].Selected = lv.Items[2].Selected = false;
        Assert.False(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonRemoveLV").Enabled);
        Assert.True(TestEnv.Get<ToolStripButton>(frm, "toolStripButtonNewFolderLV").Enabled);
        frm.Close();
    }

    [Fact]
    public void DraggingSelectedItemsPastTheDragSizeDragsTheirDecryptedCopies()
    {
        string sBox = TestEnv.NewDir();
        TfrmCryptBox frm = TestEnv.Open(sBox);
        string[] asPlain = Plain("a.txt");
        frm.DoCryptFiles(Path.GetDirectoryName(asPlain[0]), asPlain, sBox, false);
        TestEnv.Show(frm);
        // Deleting the temp folder first shows that the decrypted copy comes from the drag itself.
        Module1.DoDeleteTempFolder(frm.m_pCryptBox);
        Select(frm, "a.txt");
        // Pressing at (50,50) and moving one pixel stays inside the drag size, so no drag starts
        // and no temp copy exists yet.
        TestEnv.Call(frm, "lvCryptBox_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
        TestEnv.Call(frm, "lvCryptBox_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 51, 51, 0));
        Assert.False(Directory.Exists(Module1.GetTempFolder()));
        // A real button is down while the drag runs; it ends when it comes up.
        System.Diagnostics.Process.Start("xdotool", "mousemove " + (frm.Left + 300) + " " + (frm.Top + 300) + " mousedown 1").WaitForExit();
        System.Diagnostics.Process.Start("sh", "-c \"sleep 1; xdotool mouseup 1\"");
        // The move to (80,80), 30 pixels from the press, passes the drag size and starts the drag,
        // which decrypts a.txt into the temp folder.
        TestEnv.Call(frm, "lvCryptBox_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 0, 80, 80, 0));
        Assert.Equal("text of a.txt", File.ReadAllText(Path.Combine(Module1.GetTempFolder(), "a.txt")));
        frm.Close();
    }
}
