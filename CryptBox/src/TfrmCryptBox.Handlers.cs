/*
 * Event handlers of the main window. Most of them pass straight on to the worker methods in the
 * other part of the class, such as DoLSUpdate, SetFullPath, DoCryptFiles, DoCopyFile and
 * DoPasteFile. Five timers poll while the window runs. tmrUpdate moves settled files out of the
 * auto-crypt folder. tmrPaste and tmrStatus refresh button states. tmrOnNotify reacts to
 * Module1.g_bDoShowNormal, and tmrCheckCloseEvent watches for a close request; each of these stops
 * itself while it works and restarts at the end. Closing runs btnClose_Click, then
 * toolStripButtonClose2_Click and OnCloseApp, which starts tmrClose, whose tick calls Close;
 * FormClosed then runs OnClosedApp, and Dispose frees the native records. The handlers share the
 * m_ fields: press points for dragging files and moving the window, m_bGlobalAbort for cancelling,
 * and the m_AutoCryptFiles snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CryptBoxx64;

namespace CryptBox
{
    public partial class TfrmCryptBox : Form
    {
        /// <summary>
        /// OnMsgApp gets a copy of each message; a true result would count the message as handled
        /// and skip the default processing.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (!OnMsgApp(m))
                base.WndProc(ref m);
        }

        /// <summary>
        /// OnStartUpTimer stops this timer first, so the startup work runs only once.
        /// </summary>
        private void tmrStartUp_Tick(object sender, System.EventArgs e)
        {
            OnStartUpTimer();
        }

        /// <summary>
        /// OnShowApp sets the titles and starts tmrStartUp, so the heavier first load runs a tick
        /// after the window has been shown.
        /// </summary>
        private void TfrmCryptBox_Shown(object sender, System.EventArgs e)
        {
            OnShowApp();
        }
  
        private void btnFacebook_Click(object sender, System.EventArgs e)
        {
            OnFacebook();
        }

        private void btnTwitter_Click(object sender, System.EventArgs e)
        {
            OnTwitter();
        }

        private void linkHomepage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnHomepage();
        }

        private void btnReg_Click(object sender, System.EventArgs e)
        {
            OnReg();
        }

        private void btnAbout_Click(object sender, System.EventArgs e)
        {
            OnAbout();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            OnHelp();
        }

        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            // Module1.DoDeleteTempFolder runs before DoLSUpdate reads the box again and, while the
            // box is locked, asks for the password.
            OnUpdate();
            DoSetEnable(m_SessionKeyValid, true);
        }

        private void toolStripButtonClose_Click(object sender, System.EventArgs e)
        {
            OnCloseApp();
        }

        private void TfrmCryptBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            OnClosedApp();
        }

        private void linkHomepage_Click(object sender, System.EventArgs e)
        {
            OnHomepage();
        }

        private void lvCryptBox_MouseMove(object sender, MouseEventArgs e)
        {
            DoDragFiles(e);
        }

        private void lvCryptBox_MouseDown(object sender, MouseEventArgs e)
        {
            // The press point is the origin that DoDragFiles measures the drag distance from.
            this.m_xDown = e.X;
            this.m_yDown = e.Y;
            this.m_bMouseDown = true;
        }

        private void lvCryptBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing m_bMouseDown means a later mouse move without a press cannot start a drag.
            this.m_xDown = e.X;
            this.m_yDown = e.Y;
            this.m_bMouseDown = false;
        }

        private void lvCryptBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Ctrl+A does not return here, but A matches none of the keys in the chain below, so
            // nothing else runs for it.
            if ((e.Control) && (e.KeyCode == Keys.A))
            {
                e.Handled = true;
                DoSelectAllLVItems();
            }
            // Enter behaves like a double click: a folder opens in the list, and a file is
            // decrypted and started.
            if (e.KeyCode == Keys.Enter)
            {
                lvCryptBox_DoubleClick(sender, e);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Esc stops a running DoCryptFiles between files. The null event arguments are
                // never read by btnCancelProgress_Click.
                btnCancelProgress_Click(sender, null);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // The Remove button is enabled only while at least one row is selected, so Delete
                // with an empty selection does nothing. The removal still asks for confirmation.
                if (toolStripButtonRemoveLV.Enabled)
                {
                    toolStripButtonRemove_Click(sender, e);
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.F5)
            {
                // F5 reloads the whole box and asks for the password if the box is locked.
                DoLSUpdate(false);
                e.Handled = true;
            }
        }
        private void tvCryptBox_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // m_bExpanding is true from a BeforeExpand until the next collapse.
            this.m_bExpanding = false;
        }

        /// <summary>
        /// Opens the selected node's folder in the list. bSelectNode is false because the node is
        /// already selected. Nodes without a Tag, or with an invalid or empty item, do nothing.
        /// </summary>
        unsafe private void tvCryptBox_DoubleClick(object sender, System.EventArgs e)
        {
            if (tvCryptBox != null)
            {
                if (tvCryptBox.SelectedNode != null)
                {
                    TCryptBoxItem pBI = (TCryptBoxItem)tvCryptBox.SelectedNode.Tag;
                    if (pBI != null)
                    {
                        if (pBI.bValid && (pBI.pCrypttem != null))
                        {
                            // The node's PCrypttem holds the folder's full path, which
                            // DoAddTreeNode wrote.
                            SetFullPath(tvCryptBox, m_pTVFIDList, m_FIShellFolder, m_FIDesktopFolder, m_FPIDL, pBI.pCrypttem->abyCryptFile, false);
                        }
                    }
                }
            }
        }

        unsafe private void tvCryptBox_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            this.m_bExpanding = true;
            // A child without Tag stands for the subfolders, read now.
            if ((e.Node.Nodes.Count == 1) && (e.Node.Nodes[0].Tag == null))
            {
                TCryptBoxItem pBI = (TCryptBoxItem)e.Node.Tag;
                // The placeholder child goes, and one real node is added per subfolder, sorted by
                // path. Each new node gets its own placeholder if it has subfolders.
                e.Node.Nodes.Clear();
                foreach (string sDir in Directory.GetDirectories(Module1.GetString(pBI.pCrypttem->abyCryptFile)).OrderBy(s => s))
                {
                    DoAddTreeNode(e.Node.Nodes, sDir);
                }
                // The new nodes carry new PCrypttem pointers, so the flat list is rebuilt from the
                // whole tree. It is cleared with false and rebuilt with bOwnAlloc false, because
                // its entries are the nodes' own items.
                Module1.LSListClear(m_pTVFIDList, false);
                DoConvertTreeView2List(tvCryptBox, null, m_pTVFIDList, 1u, false);
            }
        }

        unsafe private void tvCryptBox_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node that SetFullPath selects shows its folder already.
            TCryptBoxItem pBI = (TCryptBoxItem)e.Node.Tag;
            // _stricmp returns 0 for paths equal apart from case, so selecting the node of the
            // folder already shown does not read the list again.
            if ((pBI != null) && (pBI.pCrypttem != null) && (Module1._stricmp((sbyte*)pBI.pCrypttem->abyCryptFile, m_pCurPath) != 0))
            {
                tvCryptBox_DoubleClick(sender, e);
            }
        }

        private void tvCryptBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the tree opens the selected folder, the same as a double click; Handled
            // stops the default key processing.
            if (e.KeyChar == '\r')
            {
                tvCryptBox_DoubleClick(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Both the button and the double-click on the info labels let the user pick another box
        /// folder. DoChangeCryptBoxFolder then saves it, locks the box and opens it there.
        /// </summary>
        private void btnBoxCurFolder_Click(object sender, System.EventArgs e)
        {
            DoChangeCryptBoxFolder();
        }

        private void lblCryptBoxInfo_DoubleClick(object sender, System.EventArgs e)
        {
            DoChangeCryptBoxFolder();
        }
        unsafe private void lvCryptBox_DoubleClick(object sender, System.EventArgs e)
        {
            // The row's Tag is its index in m_FIDFileList, as SetFullPath assigned it.
            System.Windows.Forms.ListViewItem lvi = GetFirstSelected(lvCryptBox);
            if (lvi != null)
            {
                PAPMExplorerItem* pItem = GetExplorerItem(m_FIDFileList, (int)lvi.Tag);
                // A folder row moves the list into that folder. bSelectNode true makes the tree
                // select and expand down to it.
                if (pItem->bFolder)
                {
                    SetFullPath(tvCryptBox, m_pTVFIDList, m_FIShellFolder, m_FIDesktopFolder, m_FPIDL, pItem->abyPath, true);
                }
                else
                {
                    // A file is decrypted to the temporary folder and started with the system's handler.
                    try
                    {
                        // Only a Win32Exception is reported in a message box; any other exception
                        // passes on to the caller.
                        Module1.LSStartFile(Module1.DoDecryptToTemp(m_pLSCryptAPI, Module1.GetString(pItem->abyPath)));
                    }
                    catch (Win32Exception ex)
                    {
                        MessageBox.Show(ex.Message, Text);
                    }
                }
            }
        }

        unsafe private void lvCryptBox_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit ends without a change.
            if (e.Label == null)
                return;
            // The list is read again after a rename, so the edit itself is never applied.
            e.CancelEdit = true;
            PAPMExplorerItem* pItem = GetExplorerItem(m_FIDFileList, (int)lvCryptBox.Items[e.Item].Tag);
            string sOld = Module1.GetString(pItem->abyPath);
            // The new name stays in the same folder. For example, renaming C:\Box\Docs\a.txt to
            // b.txt targets C:\Box\Docs\b.txt.
            string sNew = Path.Combine(Path.GetDirectoryName(sOld), e.Label);
            // A blank name, a name with invalid file-name characters, or a name already taken by a
            // file or folder leaves the item unchanged. Because CancelEdit is already set, the old
            // label is shown again.
            if ((e.Label.Trim().Length == 0) || (e.Label.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) || File.Exists(sNew) || Directory.Exists(sNew))
                return;
            if (pItem->bFolder)
                Directory.Move(sOld, sNew);
            else
                File.Move(sOld, sNew);
            // The list and the tree are rebuilt, so the renamed entry appears under its new name.
            DoLSUpdate(false);
        }

        private void toolStripButtonRemove_Click(object sender, System.EventArgs e)
        {
            // bAsk true shows the confirmation box before anything is deleted.
            DoRemoveFile(lvCryptBox, true);
        }

        private void toolStripButtonRename_Click(object sender, System.EventArgs e)
        {
            // Only the first selected row is edited; lvCryptBox_AfterLabelEdit applies the result.
            System.Windows.Forms.ListViewItem lvi = GetFirstSelected(lvCryptBox);
            if (lvi != null)
            {
                lvi.BeginEdit();
            }
        }
        private void toolStripButtonCopy_Click(object sender, EventArgs e)
        {
            // Copy and Cut only record the selected paths in m_pZenritorTools. Nothing moves until
            // Paste.
            DoCopyFile(lvCryptBox, false);
        }

        private void toolStripButtonCut_Click(object sender, EventArgs e)
        {
            DoCopyFile(lvCryptBox, true);
        }

        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            DoPasteFile(lvCryptBox);
        }

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
        }

        unsafe private void toolStripButtonChgPass_Click(object sender, EventArgs e)
        {
            // This is the same dialog that DoLSUpdate shows for unlocking, called here with 4u
            // instead of 1u.
            Module1.LSPasswordDialog(m_pLSOwner, 4u, Module1.XLS_TXT_BZN_CRYPTBOX(m_pLSOwner), false, 0, 0);
        }

        unsafe private void toolStripButtonLockAllTV_Click(object sender, EventArgs e)
        {
            // The session key is forgotten and the decrypted copies are deleted.
            m_pLSCryptAPI->bKeyValid = false;
            // The first 32 bytes of the master key are overwritten in place with zeros.
            for (int i = 0; i < 32; i++)
                m_pLSCryptAPI->abyMasterKey[i] = 0;
            Module1.DoDeleteTempFolder(m_pCryptBox);
            // bNoAsk true: with bKeyValid now false, DoLSUpdate clears the views without a
            // password prompt. It disables them, and DoSetEnable enables only Unlock all.
            DoLSUpdate(true);
        }

        unsafe private void toolStripButtonAutoCryptFolder_Click(object sender, EventArgs e)
        {
            // The dialog starts at the folder currently set. Cancelling returns null and keeps the
            // old folder.
            string sFolder = DoSelectFolder(Module1.GetString(m_pCryptBox->abyAutoCryptFolder));
            if (sFolder != null)
            {
                Module1.SetString(m_pCryptBox->abyAutoCryptFolder, Module1.MAX_PATH, sFolder);
                Module1.DoSaveSettings(m_pCryptBox, m_bTrayModeActive);
            }
        }

        unsafe private void toolStripButtonReset_Click(object sender, EventArgs e)
        {
            // DoChangeCryptBoxFolder saves the default settings and locks the box, so after a
            // reset the password is asked again.
            Module1.DoSetDefaultSettings(m_pCryptBox);
            DoChangeCryptBoxFolder(Module1.GetString(m_pCryptBox->abyBoxFolder));
        }

        // While the box is open, each file in the auto-crypt folder that did not change for a whole
        // tick is moved, encrypted, into the box.
        unsafe private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // DoCryptFiles pumps messages with DoEvents. Stopping the timer keeps another tick
            // from starting inside this one.
            tmrUpdate.Stop();
            string sFolder = Module1.GetString(m_pCryptBox->abyAutoCryptFolder);
            // While the box is locked, or the folder is missing, the list is empty. That also
            // empties the snapshot, so a file needs two matching ticks after unlocking before it
            // moves.
            string[] asFiles = (m_SessionKeyValid && Directory.Exists(sFolder)) ? Directory.GetFiles(sFolder) : new string[0];
            // Signature of each file as "length/write-time ticks", for example
            // "1024/638000000000000000" for a 1024-byte file.
            Dictionary<string, string> files = asFiles.ToDictionary(s => s, s => { FileInfo fi = new FileInfo(s); return fi.Length + "/" + fi.LastWriteTimeUtc.Ticks; });
            // A file moves only if the last tick saw it with the same signature. A file still
            // being written, with signature A at one tick and B at the next, waits. If B repeats
            // on the following tick, the file is moved.
            asFiles = asFiles.Where(s => m_AutoCryptFiles.TryGetValue(s, out string sSeen) && (sSeen == files[s])).ToArray();
            // The snapshot is replaced, not merged, so files that vanished drop out of it.
            m_AutoCryptFiles = files;
            if (asFiles.Length > 0)
            {
                // Directory.GetFiles reads only the top level, so files in subfolders of the
                // auto-crypt folder are not moved. bMove true deletes each original once its
                // encrypted copy is written.
                DoCryptFiles(sFolder, asFiles, Module1.GetString(m_pCryptBox->abyBoxFolder), true);
            }
            // The timer restarts only after the move has finished, so ticks never overlap.
            tmrUpdate.Start();
        }

        private void toolStripButtonNewFolder_Click(object sender, EventArgs e)
        {
            DoCreateFolder();
        }

        private void toolStripButtonNewFileLV_Click(object sender, EventArgs e)
        {
            DoCreateFile();
        }

        unsafe private void lvCryptBox_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Also called with a null e from DoSetEnable and SetFullPath, so the method reads only
            // the control's state.
            bool bOneIsSel = false;
            // The state follows the whole selection, not only the item that just changed: a
            // Ctrl+click that deselects one item leaves the others selected.
            if (lvCryptBox.SelectedItems.Count > 0)
            {
                bOneIsSel = true;
            }
            // New folder, New file and Add apply only with nothing selected. Remove, Rename, Copy
            // and Cut apply only with a selection.
            toolStripButtonNewFolderLV.Enabled = bOneIsSel == false;
            toolStripButtonNewFileLV.Enabled = bOneIsSel == false;
            toolStripButtonRemoveLV.Enabled = bOneIsSel;
            toolStripButtonRenameLV.Enabled = bOneIsSel;
            toolStripButtonCopyLV.Enabled = bOneIsSel;
            toolStripButtonCutLV.Enabled = bOneIsSel;
            // Paste does not depend on the selection; it is re-read from m_pZenritorTools each
            // time.
            toolStripButtonPasteLV.Enabled = Module1.LSCanPaste(m_pZenritorTools);
            toolStripButtonAdd.Enabled = bOneIsSel == false;
            // Visible mirrors Enabled, so the toolbar shows only the actions that apply right now.
            toolStripButtonNewFolderLV.Visible = toolStripButtonNewFolderLV.Enabled;
            toolStripButtonNewFileLV.Visible = toolStripButtonNewFileLV.Enabled;
            toolStripButtonRemoveLV.Visible = toolStripButtonRemoveLV.Enabled;
            toolStripButtonRenameLV.Visible = toolStripButtonRenameLV.Enabled;
            toolStripButtonCopyLV.Visible = toolStripButtonCopyLV.Enabled;
            toolStripButtonCutLV.Visible = toolStripButtonCutLV.Enabled;
            toolStripButtonPasteLV.Visible = toolStripButtonPasteLV.Enabled;
            toolStripButtonAdd.Visible = toolStripButtonAdd.Enabled;
        }
        private void contextMenuStripCryptBox_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu is closed and the thread waits 100 ms before the chosen action runs.
            contextMenuStripCryptBox.Close();
            Thread.Sleep(100);
            if (e != null)
            {
                // Items are matched by their displayed Text, not by reference, so the menu texts
                // must stay distinct for this to pick the right action.
                if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemCopy.Text))
                {
                    toolStripButtonCopy_Click(sender, e);
                }
                else if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemCut.Text))
                {
                    toolStripButtonCut_Click(sender, e);
                }
                else if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemPaste.Text))
                {
                    toolStripButtonPaste_Click(sender, e);
                }

                // Del is checked in a separate if, so it runs regardless of the branches above.
                // Only one text can match anyway.
                if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemDel.Text))
                {
                    toolStripButtonRemove_Click(sender, e);
                }
                if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemDoOpen.Text))
                {
                    lvCryptBox_DoubleClick(sender, e);
                }
                else if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemRename.Text))
                {
                    toolStripButtonRename_Click(sender, e);
                }
                else if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemNewFolder.Text))
                {
                    toolStripButtonNewFolder_Click(sender, e);
                }
                else if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemNewFile.Text))
                {
                    toolStripButtonNewFileLV_Click(sender, e);
                }
                else if ((e.ClickedItem != null) && (e.ClickedItem.Text == toolStripMenuItemSelectAll.Text))
                {
                    DoSelectAllLVItems();
                }
            }
        }

        private void contextMenuStripCryptBox_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu copies the enabled state that lvCryptBox_ItemSelectionChanged last gave the
            // toolbar buttons.
            toolStripMenuItemNewFolder.Enabled = this.toolStripButtonNewFolderLV.Enabled;
            toolStripMenuItemNewFile.Enabled = this.toolStripButtonNewFileLV.Enabled;
            toolStripMenuItemDel.Enabled = this.toolStripButtonRemoveLV.Enabled;
            // Open shares Remove's state, so it is enabled whenever at least one row is selected.
            toolStripMenuItemDoOpen.Enabled = this.toolStripButtonRemoveLV.Enabled;
            // Select all needs at least one row in the list.
            toolStripMenuItemSelectAll.Enabled = (((lvCryptBox.Items != null) && (lvCryptBox.Items.Count > 0)));
            toolStripMenuItemRename.Enabled = this.toolStripButtonRenameLV.Enabled;
            toolStripMenuItemCopy.Enabled = this.toolStripButtonCopyLV.Enabled;
            toolStripMenuItemCut.Enabled = this.toolStripButtonCutLV.Enabled;
            toolStripMenuItemPaste.Enabled = this.toolStripButtonPasteLV.Enabled;
        }

        private void btnBoxCurFolder_MouseHover(object sender, System.EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void btnBoxCurFolder_MouseLeave(object sender, System.EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void lblInfo_MouseHover(object sender, System.EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void lblInfo_MouseLeave(object sender, System.EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void TfrmCryptBox_Resize(object sender, System.EventArgs e)
        {
        }

        private void tmrClose_Tick(object sender, EventArgs e)
        {
            // One-shot timer: OnCloseApp starts it with a 500 ms interval, and Close runs from
            // this tick, not from inside the click that requested it.
            tmrClose.Stop();
            Close();
        }

        private void contextMenuStripTray_Opening(object sender, CancelEventArgs e)
        {
            // Close and reset is always offered.
            toolStripMenuItemCloseAndReset.Enabled = true;
        }

        unsafe private void contextMenuStripTray_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            contextMenuStripTray.Close();
            // Unlike the box's menu, the tray menu matches items by reference.
            if (e.ClickedItem == toolStripMenuItemClose)
            {
                btnClose_Click(sender, e);
            }
            else if (e.ClickedItem == toolStripMenuItemCloseAndReset)
            {
                // The defaults are written into m_pCryptBox before btnClose_Click saves the
                // settings, so the defaults are what gets stored.
                Module1.DoSetDefaultSettings(m_pCryptBox);
                btnClose_Click(sender, e);
            }
        }

        private void CryptBoxTray_MouseDown(object sender, MouseEventArgs e)
        {
            // CryptBoxTray_MouseClick checks this flag as well as the click's own button.
            m_bLeftPressed = (e.Button == MouseButtons.Left);
        }

        unsafe private void btnChkUpdate_Click(object sender, EventArgs e)
        {
            Module1.LSCheckUpdate(m_pCryptBox, true);
         }

        unsafe private void tbbtnSupport_Click(object sender, EventArgs e)
        {
            Module1.LSOpenURL(m_pLSOwner, Module1.XLS_MAIL_Support(m_pLSOwner, 0), false);
        }

        unsafe private void tbbtnDSGVO_Click(object sender, EventArgs e)
        {
            Module1.LSOpenURL(m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(m_pLSOwner, "privacy"), false);
        }

        unsafe private void toolStripButtonService_Click(object sender, EventArgs e)
        {
            // Start and Stop share this handler; the sender decides, giving true for Start and
            // false for Stop.
            Module1.LSStartService(m_pLSOwner, sender == toolStripButtonServiceStart);
        }

        private void toolStripMenuItemAutostart_Click(object sender, EventArgs e)
        {
            // GetAutostartKey opens or creates the current user's Run key with write access, and
            // the using block closes it.
            using (Microsoft.Win32.RegistryKey key = GetAutostartKey())
            {
                // The value named "CryptBox" is toggled. The path is quoted so that an executable
                // path containing spaces still starts.
                if (key.GetValue("CryptBox") != null)
                    key.DeleteValue("CryptBox");
                else
                    key.SetValue("CryptBox", "\"" + Application.ExecutablePath + "\"");
                // The check mark is read back from the registry, not flipped, so it shows what was
                // actually stored.
                toolStripMenuItemAutostart.Checked = (key.GetValue("CryptBox") != null);
            }
        }

        // Both close this window the normal way; Main then starts the program again.
        private void btnAdminCall_Click(object sender, EventArgs e)
        {
            // "/admin" asks for the elevated restart, and the empty string asks for a normal one.
            Program.g_sRestartArgs = "/admin";
            btnClose_Click(sender, e);
        }

        private void tbbtnRunAsUser_Click(object sender, EventArgs e)
        {
            Program.g_sRestartArgs = "";
            btnClose_Click(sender, e);
        }

        private void toolStripButtonClose2_Click(object sender, System.EventArgs e)
        {
            // A running encryption is cancelled first.
            btnCancelProgress_Click(sender, e);
            if (WindowState != FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Minimized;
            }
            // With the window minimized just before, OnCloseApp stores bInTray = 1 on this path.
            toolStripButtonClose_Click(sender, e);
        }

        unsafe private void tmrPaste_Tick(object sender, EventArgs e)
        {
            // Every 1000 ms only the Paste button's Enabled is refreshed. Its Visible changes only
            // in lvCryptBox_ItemSelectionChanged and DoCopyFile.
            tmrPaste.Enabled =false;
            toolStripButtonPasteLV.Enabled = Module1.LSCanPaste(m_pZenritorTools);
            tmrPaste.Enabled = true;
        }

        private void toolStripButtonUnLockAllTV_Click(object sender, EventArgs e)
        {
            // The button stays disabled during the password prompt. DoLSUpdate calls DoSetEnable,
            // which enables it again if the box is still locked.
            toolStripButtonUnLockAllTV.Enabled = false;
            // bNoAsk false, so the password dialog opens while the key is not valid.
            DoLSUpdate(false);
        }

        private void contextMenuStripCryptBox_MouseLeave(object sender, System.EventArgs e)
        {
            contextMenuStripCryptBox.Close();
            Thread.Sleep(100);
        }

        private void contextMenuStripTray_MouseLeave(object sender, System.EventArgs e)
        {
            contextMenuStripTray.Close();
            Thread.Sleep(100);
        }

        private void tmrOnNotify_Tick(object sender, EventArgs e)
        {
            tmrOnNotify.Enabled = false;
            // The flag is cleared before the window is shown, so each request shows the window
            // once.
            if (Module1.g_bDoShowNormal)
            {
                // The timer keeps the default interval of 100 ms, so a request is served within
                // about that time.
                Module1.g_bDoShowNormal = false;
                DoShowNormal();
            }
            tmrOnNotify.Enabled = true;
        }

        unsafe private void tmrStatus_Tick(object sender, System.EventArgs e)
        {
            tmrStatus.Stop();
            // Service items are updated every 2000 ms, and only while the window is visible and
            // not minimized.
            if (this.Visible)
            {
                if ((WindowState == FormWindowState.Normal) || (WindowState == FormWindowState.Maximized))
                {
                    // At most one of Start and Stop is visible. Neither is visible unless the
                    // program runs with bAdminCall set and the service is installed.
                    if (Module1.LSIsServiceRunning(m_pLSOwner))
                    {
                        toolStripButtonServiceStart.Visible = false;
                        toolStripButtonServiceStop.Visible = ((m_pCryptBox->bAdminCall && (Module1.LSIsServiceInstalled(m_pLSOwner))));
                    }
                    else
                    {
                        toolStripButtonServiceStart.Visible = ((m_pCryptBox->bAdminCall && (Module1.LSIsServiceInstalled(m_pLSOwner))));
                        toolStripButtonServiceStop.Visible = false;
                    }
                }
            }
            tmrStatus.Start();
        }

        unsafe private void btnCancelProgress_Click(object sender, EventArgs e)
        {
            // The Enabled check makes repeated requests from the button, Esc or closing act only
            // once per run. DoCryptFiles enables the button again when it starts.
            if (btnCancelProgress.Enabled)
            { 
                btnCancelProgress.Enabled = false;
                // DoCryptFiles reads m_bGlobalAbort before each file; fAbort is the owner record's
                // abort flag.
                m_bGlobalAbort = true;
                if (m_pLSOwner != null)
                {
                    m_pLSOwner->fAbort = 1;
                }
                // Pending messages are processed, then the UI thread waits one second.
                Application.DoEvents();
                Thread.Sleep(1000);
            }
        }

        private void lvCryptBox_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            if ((e != null) && (m_bEnable) && (Visible))
            {
                System.Windows.Forms.ListView lv = lvCryptBox;
                if ((lv != null) && (lv.Items != null) && (lvCryptBox.Items.Count > 1))
                {
                    // The columns come from OnStartUpTimer: 0 Name, 1 Size, 2 Type, 3 Modified.
                    // Size gets 3, Modified gets 2, and every other column gets 1, and the value
                    // is passed to ListViewItemComparer.
                    uint dwEnumArt = 1;
                    int iCurColumn = e.Column;
                    m_iCurColumn = iCurColumn;
                    // Every click flips the order, whichever column it is on. A click on another
                    // column therefore keeps the flipped direction instead of starting afresh.
                    if (m_bOrderMode)
                        m_bOrderMode = false;
                    else
                        m_bOrderMode = true;
                    // Sorting needs the box unlocked, the window visible and at least two rows.
                    switch (iCurColumn)
                    {
                        case 1:
                            dwEnumArt = 3;
                            break;
                        case 3:
                            dwEnumArt = 2;
                            break;
                        default:
                            break;
                    }
                    // Setting ListViewItemSorter sorts the rows at once.
                    lvCryptBox.ListViewItemSorter = new ListViewItemComparer(e.Column,
                                                               m_bOrderMode, dwEnumArt);
                }
            }
        }

        unsafe private void btnNews_Click(object sender, System.EventArgs e)
        {
            Module1.LSOpenURL(m_pLSOwner, Module1.XLS_TXT_NEWSLETTERLINK(m_pLSOwner), false);
            Thread.Sleep(100);
        }

        private void toolStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnMaximize_Click(this, e);
        }

        private void toolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a window move. The point is in the coordinates of the
            // control pressed, either the strip or the title label.
            if ((e != null) && (e.Button == MouseButtons.Left))
            {
                m_LocPoint = e.Location;
                m_bLocPointValid = true;
            }
        }

        private void toolStrip_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bLocPointValid)
            {
                if ((e != null) && (e.Button == MouseButtons.Left))
                {
                    // The window moves by the distance between the mouse and the press point. For
                    // example, pressed at x = 50 and now at x = 60, Left grows by 10. The strip
                    // moves with the window, so the next event is again measured from the same
                    // press point.
                    int DeltaPosX = Left - m_LocPoint.X;
                    Left = e.Location.X + DeltaPosX;
                    int DeltaPosY = Top - m_LocPoint.Y;
                    Top = e.Location.Y + DeltaPosY;
                }
            }
        }

        unsafe private void btnMaximize_Click(object sender, EventArgs e)
        {
            // The normal rectangle is saved before the window is maximized.
            if (WindowState == FormWindowState.Normal)
            {
                APMSaveWindowRect();
            }
            Rectangle rc = Bounds;
            WindowState = (WindowState == FormWindowState.Maximized) ? FormWindowState.Normal : FormWindowState.Maximized;
            // m_bMaximized keeps APMSaveWindowRect from overwriting the saved normal rectangle
            // while the window is maximized.
            m_bMaximized = (WindowState == FormWindowState.Maximized);
            // Mono keeps a tool window's size whatever its state, so there the bounds follow here.
            if (Bounds == rc)
            {
                // Restoring uses the rectangle saved in m_pCryptBox, not the bounds the window had
                // before.
                Bounds = (WindowState == FormWindowState.Maximized) ? Screen.FromControl(this).WorkingArea
                    : new Rectangle(m_pCryptBox->iLeft, m_pCryptBox->iTop, m_pCryptBox->iWidth, m_pCryptBox->iHeight);
            }
        }

        private void lblTitle_DoubleClick(object sender, EventArgs e)
        {
            btnMaximize_Click(this, e);
       }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            // Hidden first: Mono reports no VisibleChanged for hiding a window already minimized,
            // and the balloon tip waits for it.
            Hide();
            WindowState = FormWindowState.Minimized;
       }

        unsafe private void btnClose_Click(object sender, EventArgs e)
        {
            // Settings are saved with the tray mode before the close path begins.
            Module1.DoSaveSettings(m_pCryptBox, m_bTrayModeActive);
            // The null or real event arguments pass through unread.
            toolStripButtonClose2_Click(sender, e);
        }

        private void CryptBoxTray_MouseClick(object sender, MouseEventArgs e)
        {
            // The tray menu is shown only when neither the press nor the click used the left
            // button, and only while minimized.
            if ((!m_bLeftPressed) && (e != null) && (e.Button != MouseButtons.Left))
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    // Any left click toggles between shown and minimized.
                    contextMenuStripTray.Show();
                }
            }
            else
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    Show();
                    WindowState = FormWindowState.Normal;
                }
                else
                {
                    // The window is hidden as it is minimized, so it leaves the taskbar and stays
                    // reachable through the tray icon.
                    Hide();
                    WindowState = FormWindowState.Minimized;
                }
            }
        }

        private void toolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            DoShowNormal();
        }

        private void TfrmCryptBox_Deactivate(object sender, System.EventArgs e)
        {
            // Clearing the flag makes a mouse move after switching back to the window not move the
            // window until a new press.
            m_bLocPointValid = false;
        }

        private void TfrmCryptBox_Activated(object sender, System.EventArgs e)
        {
        }

        private void TfrmCryptBox_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void TfrmCryptBox_SizeChanged(object sender, System.EventArgs e)
        {
            // The toolbar and the texts of the three caption buttons are set again after every
            // size change, including minimizing and maximizing.
            toolStrip.Visible = true;
            btnMinimize.Text= "0";
            btnMaximize.Text = "1";
            btnClose.Text = "r";
        }

        private void toolStripMenuItemAddFiles_Click(object sender, System.EventArgs e)
        {
            DoAddFile(lvCryptBox);
        }

        private void toolStripMenuItemAddFolder_Click(object sender, System.EventArgs e)
        {
            DoAddFolder(lvCryptBox);
        }

        unsafe private void TfrmCryptBox_VisibleChanged(object sender, EventArgs e)
        {
            // m_bNotifyTrayOK is set in OnStartUpTimer and cleared here, so the balloon appears at
            // most once per start.
            if (m_bNotifyTrayOK)
            {
                // ShowInTaskbar is false only in tray mode, as the constructor set it from
                // m_bTrayModeActive.
                if (ShowInTaskbar == false)
                {
                    m_bNotifyTrayOK = false;
                    string sTitle = new string(Module1.XLS_TXT_BZN_CRYPTBOX(m_pLSOwner));
                    string sInfo = new string(Module1.XLS_TXT_BALLOONTIP_TEXT(m_pLSOwner));
                    CryptBoxTray.Visible = true;
                    // The balloon is asked to stay for 3000 ms.
                    CryptBoxTray.ShowBalloonTip(3000, sTitle, sInfo, System.Windows.Forms.ToolTipIcon.Info);
                }
            }
        }

        private void TfrmCryptBox_Load(object sender, System.EventArgs e)
        {
            // User painting with double buffering, plus redrawing on every resize.
            this.SetStyle(ControlStyles.UserPaint
                        | ControlStyles.AllPaintingInWmPaint
                        | ControlStyles.DoubleBuffer, true);

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        unsafe private void tmrCheckCloseEvent_Tick(object sender, EventArgs e)
        {
            tmrCheckCloseEvent.Stop();
            // Polled every 1000 ms. Once LSIsCloseRequested reports true, the normal close path
            // runs and the timer is not restarted.
            if (Module1.LSIsCloseRequested(m_pLSOwner, false))
            {
                // null sender and arguments are safe here: no method on the close path reads them.
                btnClose_Click(null, null);
            }
            else
            {
                tmrCheckCloseEvent.Start();
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Native records are freed only on an explicit Dispose, not from the finalizer.
            if (disposing)
            {
                try
                {
                    ReleaseFormResources();
                }
                finally
                {
                    // finally makes sure the base form is disposed even if freeing the native
                    // records throws.
                    base.Dispose(true);
                }
            }
            else
            {
                // The finalizer path leaves the native records alone.
                base.Dispose(false);
            }
        }
    }
}
