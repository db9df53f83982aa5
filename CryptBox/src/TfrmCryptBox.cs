/*
 * Core of the main window. It holds the native records that the constructor allocates with
 * Module1.LSAlloc and that ReleaseFormResources frees. DoLSUpdate rebuilds the tree from the box
 * folder, and SetFullPath fills the list with one folder's entries. Each tree node carries a
 * TCryptBoxItem with a PCrypttem path, and m_pTVFIDList flattens those pointers for
 * DoFindFolderNode. Each list row carries its index in m_FIDFileList. File operations such as
 * create, remove, copy and paste, add, and drag work on the paths and then call DoLSUpdate to
 * rebuild both views. The order of calls runs from the constructor through OnShowApp and
 * OnStartUpTimer, which does the first load and starts the timers. Closing goes from OnCloseApp
 * through OnClosedApp to ReleaseFormResources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace CryptBox
{
    public partial class TfrmCryptBox
    {
        /// <summary>
        /// Returns the C string cut to at most iMaxLen bytes, or null for a null pointer or an
        /// iMaxLen of 0. For example, "abcdef" with 3 gives "abc". A negative iMaxLen becomes a
        /// huge unsigned value, so no cut is made.
        /// </summary>
        unsafe public string LSSetTextWithLen(sbyte* pStr, int iMaxLen)
        {
            string sTemp = null;
            if ((pStr != null) && (iMaxLen != 0))
            {
                sbyte* pTest = null;
                pTest = pStr; while (*pTest != '\0') pTest++;
                // One byte beyond the measured length holds the terminating zero.
                sbyte* pWork = (sbyte*)Module1.LSAlloc(1 + (uint)(pTest - pStr));
                if (pWork != null)
                {
                    for (int i = 0; ; i++)
                    {
                        sbyte c = pStr[i];
                        pWork[i] = c;
                        if (c == 0)
                            break;
                    }
                    // The length is measured again on the copy, which equals the source length.
                    sbyte* pEnd = pWork; while (*pEnd != '\0') pEnd++;
                    // Writing a zero at index iMaxLen ends the string there.
                    if ((uint)(pEnd - pWork) > (uint)iMaxLen)
                    {
                        pWork[iMaxLen] = 0;
                    }
                    sTemp = new string(pWork);
                    Module1.LSFree(pWork);
                }
                return sTemp;
            }
            return sTemp;
        }

        /// <summary>
        /// Same cut as the pointer overload, applied to the ANSI bytes of a managed string.
        /// </summary>
        unsafe public string LSSetTextWithLen(string pStr, int iMaxLen)
        {
            string sTemp = null;
            if ((pStr != null) && (iMaxLen != 0))
            {
                // The managed string is converted to a zero-terminated ANSI copy in unmanaged
                // memory.
                sbyte* pWork = (sbyte*)Marshal.StringToHGlobalAnsi(pStr);
                if (pWork != null)
                {
                    sbyte* pEnd = pWork; while (*pEnd != '\0') pEnd++;
                    // iMaxLen counts ANSI bytes, not characters.
                    if ((uint)(pEnd - pWork) > (uint)iMaxLen)
                    {
                        pWork[iMaxLen] = 0;
                    }
                    sTemp = new string(pWork);
                }
                // The unmanaged copy is released whether or not a string was built.
                Marshal.FreeHGlobal((IntPtr)pWork);
                return sTemp;
            }
            return sTemp;
        }

        /// <summary>
        /// Reports whether InitializeComponent ran without throwing, instead of passing the
        /// exception on.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [HandleProcessCorruptedStateExceptions]
        public bool LSInitializeComponent()
        {
            bool bRetVal = true;
            try
            {
                InitializeComponent();
            }
            catch {
               bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// The cast to uint turns a negative index into a huge value, so -1 fails the bound check
        /// just as an index past the end does. Both return null.
        /// </summary>
        unsafe public PAPMExplorerItem* GetExplorerItem(TLSList* pList, int Index)
        {
            // The pointer is the list's own entry, not a copy.
            if ((pList != null) && ((uint)Index < Module1.LSListCount(pList)))
                return (PAPMExplorerItem*)Module1.LSListItem(pList, (uint)Index);
            return null;
        }

        unsafe public PCrypttem* GetCrypttem(TLSList* pTVFIDList, int Index)
        {
            if ((pTVFIDList != null) && ((uint)Index < Module1.LSListCount(pTVFIDList)))
                return (PCrypttem*)Module1.LSListItem(pTVFIDList, (uint)Index);
            return null;
        }

        /// <summary>
        /// The first ushort of each item ID is its size in bytes, so adding it steps to the next
        /// ID. For example, an ID of 20 bytes at p leads to p + 20.
        /// </summary>
        unsafe public _ITEMIDLIST* NextPIDL(_ITEMIDLIST* IDList)
        {
            return (_ITEMIDLIST*)((byte*)IDList + *(ushort*)IDList);
        }

        /// <summary>
        /// Total byte size of the ID list, including the 2-byte zero terminator. IDs of 20 and 14
        /// bytes give 2 + 20 + 14 = 36; a null list gives 0.
        /// </summary>
        unsafe public int GetPIDLSize(_ITEMIDLIST* IDList)
        {
            int CB = 0;
            if (IDList != null)
            {
                // The count starts at the size of the terminating zero field.
                CB = sizeof(ushort);
                while (*(ushort*)IDList != 0)
                {
                    CB += *(ushort*)IDList;
                    IDList = NextPIDL(IDList);
                }
            }
            return CB;
        }

        /// <summary>
        /// Cuts the last ID off the list in place, by writing 0 into its size field, and returns
        /// where the new end is.
        /// </summary>
        unsafe public  _ITEMIDLIST* StripLastID(_ITEMIDLIST* IDList)
        {
            _ITEMIDLIST* StripList = IDList;
            if (IDList != null)
            {
                // For IDs of 20 and 14 bytes, the loop stops with StripList on the 14-byte ID,
                // which becomes the terminator. An already empty list is left empty, and the list
                // itself is returned.
                while (*(ushort*)IDList != 0)
                {
                    StripList = IDList;
                    IDList = NextPIDL(IDList);
                }
                *(ushort*)StripList = 0;
            }
            return StripList;
        }

        /// <summary>
        /// First selected row in the control's order, or null when nothing is selected.
        /// </summary>
        public System.Windows.Forms.ListViewItem GetFirstSelected(System.Windows.Forms.ListView pLV)
        {
            if (pLV != null)
            {
                if ((pLV.Items.Count > 0) && (pLV.SelectedItems != null) && (pLV.SelectedItems.Count > 0))
                {
                    foreach (System.Windows.Forms.ListViewItem lvi in pLV.SelectedItems)
                    {
                        if (lvi != null)
                            return lvi;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Appends to pLSList without clearing it, so the callers clear it first. Returns false
        /// when there is no list, or neither a tree nor a collection.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool DoConvertTreeView2List(System.Windows.Forms.TreeView ptv, System.Windows.Forms.TreeNodeCollection pNodes, TLSList* pLSList, uint dwType, [MarshalAs(UnmanagedType.U1)] bool bOwnAlloc)
        {
            // When both are given, the collection is walked instead of the whole tree.
            if ((ptv != null) || (pNodes != null))
            {
                if (pLSList != null)
                {
                    CallRecursive(ptv, pNodes, pLSList, dwType, bOwnAlloc);
                    return true;
                }
            }
            return false;
        }

        public unsafe void CallRecursive(System.Windows.Forms.TreeView treeView, System.Windows.Forms.TreeNodeCollection pNodes, TLSList* pLSList, uint dwType, [MarshalAs(UnmanagedType.U1)] bool bOwnAlloc)
        {
            // The walk starts at pNodes when given, otherwise at the tree's root nodes.
            System.Windows.Forms.TreeNodeCollection SearchNodes = null;
            if (pNodes != null)
            {
                SearchNodes = pNodes;
            }
            else
            {
                SearchNodes = treeView.Nodes;
            }
            foreach (System.Windows.Forms.TreeNode treeNode in SearchNodes)
            {
                SetRecursive(treeNode, pLSList, dwType, bOwnAlloc);
            }
        }

        /// <summary>
        /// Depth-first search in which the first match wins. Null when the tree or the item is
        /// missing or dwType is 0.
        /// </summary>
        unsafe public System.Windows.Forms.TreeNode DoFindTreeViewNode(System.Windows.Forms.TreeView ptv, void* pItem, uint dwType)
        {
            System.Windows.Forms.TreeNode NodeResult = null;
            if ((ptv != null) && (pItem != null) && (dwType != 0))
            {
                NodeResult = CallFindRecursive(ptv, pItem, dwType);
            }
            return NodeResult;
        }

        public unsafe System.Windows.Forms.TreeNode SetFindRecursive(System.Windows.Forms.TreeNode treeNode, void* pItem, uint dwType)
        {
            if ((treeNode != null) && (pItem != null) && (dwType != 0))
            {
                // Only type 1 compares anything. Any other nonzero type walks the whole tree and
                // returns null.
                if (dwType == 1)
                {
                    TCryptBoxItem pBI = (TCryptBoxItem)treeNode.Tag;
                    if (pBI != null)
                    {
                        if (pBI.pCrypttem != null)
                        {
                            // pItem is read as a PCrypttem, and its path is compared without
                            // regard to case.
                            if (Module1._stricmp((sbyte*)pBI.pCrypttem->abyCryptFile, (sbyte*)((PCrypttem*)pItem)->abyCryptFile) == 0)
                            {
                                return treeNode;
                            }
                        }
                    }
                }

                // Children are searched in order after the node itself, so a parent matches before
                // its descendants.
                foreach (System.Windows.Forms.TreeNode tNode in treeNode.Nodes)
                {
                    System.Windows.Forms.TreeNode NodeResult = SetFindRecursive(tNode, pItem, dwType);
                    if (NodeResult != null)
                    {
                        return NodeResult;
                    }
                }
            }
            return null;
        }


        public unsafe System.Windows.Forms.TreeNode CallFindRecursive(System.Windows.Forms.TreeView ptv, void* pItem, uint dwType)
        {
            foreach (System.Windows.Forms.TreeNode treeNode in ptv.Nodes)
            {
                System.Windows.Forms.TreeNode NodeResult = SetFindRecursive(treeNode, pItem, dwType);
                if (NodeResult != null)
                {
                    return NodeResult;
                }
            }
            return null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnFacebook()
        {
            // The link comes from the owner's text tables. The 100 ms pause follows the call
            // whatever it returns.
            bool bRetVal = Module1.LSOpenURL(m_pLSOwner, Module1.XLS_TXT_FACEBOOKLINK(m_pLSOwner), false);
            Thread.Sleep(100);
            return bRetVal;
         }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnTwitter()
        {
            bool bRetVal = Module1.LSOpenURL(m_pLSOwner, Module1.XLS_TXT_TWITTERLINK(m_pLSOwner), false);
            Thread.Sleep(100);
            return bRetVal;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnHomepage()
        {
            bool bRetVal = true;
            // Without bit 1 in the user flags, nothing is opened and the result is true.
            if ((m_pLSUserConfig->dwFlags & 1) != 0)
            {
                bRetVal = Module1.LSOpenURL(m_pLSOwner, null, true);
            }
            return bRetVal;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnReg()
        {
            // The toolbar is refreshed after the call, so the Register button follows the new
            // registration state.
            bool bRetVal = Module1.bbw(m_pLSOwner, (sbyte*)null, true);
            DoSetToolbarVisible();
            return bRetVal;
        }

        unsafe public void DoSetToolbarVisible()
        {
            // With LSCanRunAsAdmin true exactly one of the two restart buttons is visible; without
            // it, neither is.
            tbbtnRunAsAdmin.Visible = (!m_pCryptBox->bAdminCall && Module1.LSCanRunAsAdmin(m_pLSOwner));
            tbbtnRunAsUser.Visible = (m_pCryptBox->bAdminCall && Module1.LSCanRunAsAdmin(m_pLSOwner));
            // btnReg shows while XLS_IsRegOK reports false.
            btnReg.Visible = (!Module1.XLS_IsRegOK(m_pLSOwner, m_pProductID, true));
            // The update check needs an owner record with both bOFFLINE and bNoUpdSyst at 0.
            tbbtnChkUpdate.Visible = ((m_pLSOwner != null ? ((m_pLSOwner->bOFFLINE == 0) && (m_pCryptBox->bNoUpdSyst == 0)) : false));
            tbbtnAbout.Visible = true;
            tbbtnHelp.Visible = true;
            tbbtnUpdate.Visible = true;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnAbout()
        {
            return Module1.LSAbout(m_pLSOwner, null, Module1.XLS_TXT_BZN_CRYPTBOX(m_pLSOwner), false);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnHelp()
        {
            return Module1.LSOpenURL(m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(m_pLSOwner, null), true);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnUpdate()
        {
            // The temporary folder is deleted before the box is read again; the result is
            // DoLSUpdate's key state.
            Module1.DoDeleteTempFolder(m_pCryptBox);
            return DoLSUpdate(false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnCloseApp()
        {
            // bInTray records whether the window was minimized when closing began.
            if ((WindowState == System.Windows.Forms.FormWindowState.Minimized))
            {
                m_pCryptBox->bInTray = 1;
            }
            else
            {
                m_pCryptBox->bInTray = 0;
            }
            // tmrPaste stops so it does not keep polling the clipboard list after closing has
            // begun.
            tmrPaste.Stop();
            // Close runs from tmrClose's tick 500 ms later.
            tmrClose.Start();
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnClosedApp()
        {
            // Close and Minimize stay disabled until the shutdown steps below have run.
            this.btnClose.Enabled = false;
            this.btnMinimize.Enabled = this.btnClose.Enabled;
            // The progress bar goes to 30, 60 and 100 as the stages finish.
            this.progressBar.Maximum = 100;
            this.progressBar.Minimum = 0;
            this.progressBar.Step = 10;
            this.progressBar.Value = 30;
            // The decrypted copies are removed before the notify thread is stopped and the
            // settings are written.
            Module1.DoDeleteTempFolder(m_pCryptBox);
            this.m_bGlobalAbort = true;
            m_pCryptBox->bCloseApp = 1;
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->eYLib = 1;
            // The thread id is passed by address from the box record.
            Module1.DoCloseLSNotifyThread(m_pLSOwner, &(m_pCryptBox->dwNotifyTrayThreadId));

            this.progressBar.Value = 60;
            // Stores the window rectangle in m_pCryptBox and writes the settings.
            this.APMSaveWindowRect();
            this.progressBar.Value = this.progressBar.Maximum;
            // Each write to the owner record first checks that the record still exists.
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->bHandleValid = 0;
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->hParent = this.m_hWndOldAltGauge;
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->hAltGauge = m_hWndParent;

            this.btnClose.Enabled = true;
            this.btnMinimize.Enabled = this.btnClose.Enabled;
            
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoSelectAllLVItems()
        {
            // Selecting each row raises ItemSelectionChanged, so the toolbar follows. The result
            // is always true.
            foreach (System.Windows.Forms.ListViewItem lvi in lvCryptBox.Items)
            {
                if (lvi != null)
                {
                    lvi.Selected = true;
                }
            }
            return true;
        }

        unsafe public TfrmCryptBox()
        {
            // The controls exist before the records are set up, since ShowInTaskbar and Bounds are
            // set below.
            LSInitializeComponent();
            m_pCryptBox = (TCryptBox*)Module1.LSAlloc((uint)sizeof(TCryptBox));
            m_pLSOwner = (TLSOwner*)Module1.LSAlloc((uint)sizeof(TLSOwner));
            m_pLSUserConfig = (TLSUserConfig*)Module1.LSAlloc((uint)sizeof(TLSUserConfig));
            m_pLSCryptAPI = (TLSCryptAPI*)Module1.LSAlloc((uint)sizeof(TLSCryptAPI));
            m_pZenritorTools = (TZenritorTools*)Module1.LSAlloc((uint)sizeof(TZenritorTools));
            m_pZenritorTools->pFileList = (TLSList*)Module1.LSAlloc((uint)sizeof(TLSList));
            m_pTVFIDList = (TLSList*)Module1.LSAlloc((uint)sizeof(TLSList));
            m_FIDFileList = (TLSList*)Module1.LSAlloc((uint)sizeof(TLSList));
            m_pCurPath = (sbyte*)Module1.LSAlloc(Module1.MAX_PATH);
            // The three records are linked from the owner to the crypt API and from it to the box
            // record.
            m_pLSOwner->pLSCryptAPI = m_pLSCryptAPI;
            m_pLSCryptAPI->pCryptBox = m_pCryptBox;
            // AES with a 256-bit key is fixed here; DoLSUpdate shows it as "AES-256".
            m_dwSymmMethode = Module1.SYMM_AES;
            m_dwSymmKeySize = 256;
            // DoReadSettings fills m_pCryptBox and reports the tray mode, which decides whether
            // the window appears in the taskbar.
            m_bTrayModeActive = Module1.DoReadSettings(m_pCryptBox, m_bDefTrayModeActive);
            ShowInTaskbar = !m_bTrayModeActive;
            // The stored rectangle is used only when the record holds a positive width and height.
            // Otherwise the form keeps its default start position.
            if ((m_pCryptBox->iWidth > 0) && (m_pCryptBox->iHeight > 0))
            {
                StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                Bounds = new System.Drawing.Rectangle(m_pCryptBox->iLeft, m_pCryptBox->iTop, m_pCryptBox->iWidth, m_pCryptBox->iHeight);
            }
        }

        unsafe public void ReleaseFormResources()
        {
            // Dispose may come twice; the records are freed once.
            if (m_pCryptBox == null)
                return;
            // Mono takes a visible tray icon down only while it is shown, not when it is disposed.
            CryptBoxTray.Visible = false;
            if (components != null)
                components.Dispose();
            // The nodes' items are disposed first, because m_pTVFIDList only points at them.
            DoFreeTreeNodes(tvCryptBox.Nodes);
            // false matches the list's shared entries. m_FIDFileList and the clipboard list hold
            // their own allocations and are cleared with true.
            Module1.LSListClear(m_pTVFIDList, false);
            // The two lists with their own allocations are then freed, along with the records they
            // hang on.
            Module1.LSListClear(m_FIDFileList, true);
            Module1.LSListClear(m_pZenritorTools->pFileList, true);
            Module1.LSFree(m_pTVFIDList);
            Module1.LSFree(m_FIDFileList);
            Module1.LSFree(m_pZenritorTools->pFileList);
            Module1.LSFree(m_pZenritorTools);
            Module1.LSFree(m_pCurPath);
            // The crypt API record is released with Module1.delete and its size, unlike the
            // others.
            Module1.delete(m_pLSCryptAPI, (ulong)sizeof(TLSCryptAPI));
            Module1.LSFree(m_pLSUserConfig);
            Module1.LSFree(m_pLSOwner);
            Module1.LSFree(m_pCryptBox);
            // The nulled fields make a second call return at the first check.
            m_pTVFIDList = m_FIDFileList = null;
            m_pZenritorTools = null;
            m_pCurPath = null;
            m_pLSCryptAPI = null;
            m_pLSUserConfig = null;
            m_pLSOwner = null;
            m_pCryptBox = null;
        }

        // Every message goes to the default window procedure.
        [return: MarshalAs(UnmanagedType.U1)]
        public bool OnMsgApp(System.Windows.Forms.Message m)
        {
            return false;
        }

        unsafe public void OnShowApp()
        {
            // The same title text goes to the window, the caption label and the tray icon.
            Text = lblTitle.Text = CryptBoxTray.Text = new string(Module1.XLS_TXT_BZN_CRYPTBOX(m_pLSOwner));
            DoSetToolbarVisible();
            // The check mark shows whether the Run key holds a "CryptBox" value.
            using (Microsoft.Win32.RegistryKey key = GetAutostartKey())
                toolStripMenuItemAutostart.Checked = (key.GetValue("CryptBox") != null);
            tmrStartUp.Start();
        }

        unsafe public void OnStartUpTimer()
        {
            tmrStartUp.Stop();
            // The columns are Name, Size, Type and Modified in this order. SetFullPath's sub-items
            // and lvCryptBox_ColumnClick's indices depend on it.
            columnHeader1.Text = "Name";
            columnHeader1.Width = 260;
            lvCryptBox.Columns.Add("Size", 90, System.Windows.Forms.HorizontalAlignment.Right);
            lvCryptBox.Columns.Add("Type", 110);
            lvCryptBox.Columns.Add("Modified", 140);
            // m_bNotifyTrayOK lets TfrmCryptBox_VisibleChanged show the balloon once.
            CryptBoxTray.Visible = true;
            m_bNotifyTrayOK = true;
            // The notify thread's id is stored in the box record, where OnClosedApp finds it to
            // stop the thread.
            Module1.DoStartLSNotifyThread(m_pLSOwner, &(m_pCryptBox->dwNotifyTrayThreadId));
            // The first load, which asks for the password.
            DoLSUpdate(false);
            tmrPaste.Start();
            tmrStatus.Start();
            tmrOnNotify.Start();
            // The polling timers start only after the first load, so they see the session state it
            // set.
            tmrUpdate.Start();
        }

        public Microsoft.Win32.RegistryKey GetAutostartKey()
        {
            // CreateSubKey opens the key with write access, or creates it; the caller disposes it.
            return Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
        }

        public void DoShowNormal()
        {
            // Shows the window, restores it from minimized and brings it to the front.
            Show();
            WindowState = System.Windows.Forms.FormWindowState.Normal;
            Activate();
        }

        unsafe public void APMSaveWindowRect()
        {
            // While maximized, the normal rectangle that btnMaximize_Click saved stays: Mono's
            // RestoreBounds follows the maximized bounds.
            if (!m_bMaximized)
            {
                // A minimized window reports its normal rectangle through RestoreBounds.
                System.Drawing.Rectangle rc = (WindowState == System.Windows.Forms.FormWindowState.Normal) ? Bounds : RestoreBounds;
                m_pCryptBox->iLeft = rc.Left;
                m_pCryptBox->iTop = rc.Top;
                m_pCryptBox->iWidth = rc.Width;
                m_pCryptBox->iHeight = rc.Height;
            }
            // Settings are written even while maximized, keeping the rectangle already stored.
            Module1.DoWriteSettings(m_pCryptBox);
        }

        // The views, their toolbars and the column sort follow bEnable; Unlock all the opposite.
        public void DoSetEnable([MarshalAs(UnmanagedType.U1)] bool bEnable, [MarshalAs(UnmanagedType.U1)] bool bAll)
        {
            m_bEnable = bEnable;
            tvCryptBox.Enabled = bEnable;
            lvCryptBox.Enabled = bEnable;
            if (bAll)
            {
                toolStripLV.Enabled = bEnable;
                toolStripButtonLockAllTV.Enabled = bEnable;
                toolStripButtonChgPass.Enabled = bEnable;
                toolStripButtonAutoCryptFolder.Enabled = bEnable;
                toolStripButtonReset.Enabled = bEnable;
                toolStripButtonUnLockAllTV.Enabled = !bEnable;
            }
            // The toolbar buttons are recomputed with the new enabled state.
            lvCryptBox_ItemSelectionChanged(lvCryptBox, null);
        }

        // Asks for the password while the box is locked (unless bNoAsk), then shows the box again
        // in the tree and the list, keeping the current folder where it still exists.
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool DoLSUpdate([MarshalAs(UnmanagedType.U1)] bool bNoAsk)
        {
            string sBox = Module1.GetString(m_pCryptBox->abyBoxFolder);
            // Creates the box folder if it is missing; an existing one is left as it is.
            Directory.CreateDirectory(sBox);
            if (!m_pLSCryptAPI->bKeyValid && !bNoAsk)
                Module1.LSPasswordDialog(m_pLSOwner, 1u, Module1.XLS_TXT_BZN_CRYPTBOX(m_pLSOwner), false, 0, 0);
            // m_SessionKeyValid mirrors the key state after any prompt, and the timers and buttons
            // read it.
            m_SessionKeyValid = m_pLSCryptAPI->bKeyValid;
            // For example, "C:\Box    AES-256".
            lblCryptBoxInfo.Text = sBox + "    " + ((m_dwSymmMethode == Module1.SYMM_AES) ? "AES-" : "?-") + m_dwSymmKeySize;
            // Nodes, their items, the flat list, the rows and the row items are all released
            // before the rebuild. A locked box therefore ends with empty views.
            DoFreeTreeNodes(tvCryptBox.Nodes);
            tvCryptBox.Nodes.Clear();
            Module1.LSListClear(m_pTVFIDList, false);
            lvCryptBox.Items.Clear();
            Module1.LSListClear(m_FIDFileList, true);
            lblCurPath.Text = "";
            if (m_SessionKeyValid)
            {
                System.Windows.Forms.TreeNode root = DoAddTreeNode(tvCryptBox.Nodes, sBox);
                DoConvertTreeView2List(tvCryptBox, null, m_pTVFIDList, 1u, false);
                root.Expand();
                string sCur = Module1.GetString(m_pCurPath);
                // The current folder is kept only if it is the box folder or lies under it, and
                // still exists. With box C:\Box and current C:\Boxes\x, the check for "C:\Box\"
                // fails and the box folder is used instead. The separator keeps sibling names from
                // matching. This comparison is case-sensitive.
                if (!((sCur == sBox) || sCur.StartsWith(sBox + Path.DirectorySeparatorChar)) || !Directory.Exists(sCur))
                    Module1.SetString(m_pCurPath, Module1.MAX_PATH, sBox);
                SetFullPath(tvCryptBox, m_pTVFIDList, m_FIShellFolder, m_FIDesktopFolder, m_FPIDL, (byte*)m_pCurPath, true);
            }
            DoSetEnable(m_SessionKeyValid, true);
            return m_SessionKeyValid;
        }

        // A folder's node; a child that has no Tag stands for subfolders not yet read.
        unsafe public System.Windows.Forms.TreeNode DoAddTreeNode(System.Windows.Forms.TreeNodeCollection pNodes, string sPath)
        {
            TCryptBoxItem pBI = new TCryptBoxItem();
            // Each node gets its own PCrypttem, which the TCryptBoxItem's Dispose frees with the
            // node.
            pBI.pCrypttem = (PCrypttem*)Module1.LSAlloc((uint)sizeof(PCrypttem));
            Module1.SetString(pBI.pCrypttem->abyCryptFile, Module1.MAX_PATH, sPath);
            pBI.bValid = true;
            // Path.GetFileName gives an empty label for a drive root such as C:\.
            System.Windows.Forms.TreeNode node = pNodes.Add(Path.GetFileName(sPath));
            node.Tag = pBI;
            // Subfolders are only counted here; tvCryptBox_BeforeExpand reads them when the node
            // opens.
            if (Directory.GetDirectories(sPath).Length > 0)
                node.Nodes.Add("");
            return node;
        }

        public void DoFreeTreeNodes(System.Windows.Forms.TreeNodeCollection pNodes)
        {
            foreach (System.Windows.Forms.TreeNode node in pNodes)
            {
                // Children are freed before their parent. The nodes themselves stay, so callers
                // clear the collection afterwards.
                DoFreeTreeNodes(node.Nodes);
                if (node.Tag != null)
                    ((TCryptBoxItem)node.Tag).Dispose();
            }
        }

        unsafe public void SetRecursive(System.Windows.Forms.TreeNode treeNode, TLSList* pLSList, uint dwType, [MarshalAs(UnmanagedType.U1)] bool bOwnAlloc)
        {
            TCryptBoxItem pBI = (TCryptBoxItem)treeNode.Tag;
            // Parents are added before their children. Placeholder nodes have no Tag and are
            // skipped, but their children are still walked.
            if ((dwType == 1) && (pBI != null) && (pBI.pCrypttem != null))
            {
                // With bOwnAlloc the list gets its own copy, which its owner frees.
                PCrypttem* pItem = pBI.pCrypttem;
                if (bOwnAlloc)
                {
                    pItem = (PCrypttem*)Module1.LSAlloc((uint)sizeof(PCrypttem));
                    *pItem = *pBI.pCrypttem;
                }
                Module1.LSListAdd(pLSList, pItem);
            }
            foreach (System.Windows.Forms.TreeNode tNode in treeNode.Nodes)
            {
                SetRecursive(tNode, pLSList, dwType, bOwnAlloc);
            }
        }

        // The node of a folder, expanding its parents' nodes where needed.
        unsafe public System.Windows.Forms.TreeNode DoFindFolderNode(System.Windows.Forms.TreeView ptv, TLSList* pTVFIDList, string sPath)
        {
            // The flat list is searched first, without regard to case.
            for (int i = 0; GetCrypttem(pTVFIDList, i) != null; i++)
            {
                if (string.Compare(Module1.GetString(GetCrypttem(pTVFIDList, i)->abyCryptFile), sPath, true) == 0)
                    return DoFindTreeViewNode(ptv, GetCrypttem(pTVFIDList, i), 1u);
            }
            // Not found: the parent's node is looked up the same way, recursively up to the root.
            string sParent = Path.GetDirectoryName(sPath);
            System.Windows.Forms.TreeNode parent = (sParent != null) ? DoFindFolderNode(ptv, pTVFIDList, sParent) : null;
            // A path outside the tree climbs to the drive root, whose parent is null, and yields
            // null. An already expanded parent without the folder means the folder is gone.
            if ((parent == null) || parent.IsExpanded)
                return null;
            // Expanding fires BeforeExpand, which adds the children and rebuilds the flat list, so
            // the retry can find the folder. For C:\Box\A\B with only C:\Box open, A's node is
            // found, expanded, and then B's node is found.
            parent.Expand();
            return DoFindFolderNode(ptv, pTVFIDList, sPath);
        }

        // Makes the folder the current one and fills the list with its folders and files.
        unsafe public void SetFullPath(System.Windows.Forms.TreeView ptv, TLSList* pTVFIDList, IShellFolder* pShellFolder, IShellFolder* pDesktopFolder, _ITEMIDLIST* pIDL, byte* pPath, [MarshalAs(UnmanagedType.U1)] bool bSelectNode)
        {
            string sPath = Module1.GetString(pPath);
            // m_pCurPath is set before the node is selected below, so the AfterSelect it fires
            // finds the paths equal and does not fill the list a second time.
            Module1.SetString(m_pCurPath, Module1.MAX_PATH, sPath);
            lblCurPath.Text = sPath;
            lvCryptBox.BeginUpdate();
            lvCryptBox.Items.Clear();
            Module1.LSListClear(m_FIDFileList, true);
            // Folders come first and files after, each group sorted by path.
            foreach (string sEntry in Directory.GetDirectories(sPath).OrderBy(s => s).Concat(Directory.GetFiles(sPath).OrderBy(s => s)))
            {
                FileInfo fi = new FileInfo(sEntry);
                // The box's key file is never listed.
                if (fi.Name == Module1.KEY_FILE)
                    continue;
                PAPMExplorerItem* pItem = (PAPMExplorerItem*)Module1.LSAlloc((uint)sizeof(PAPMExplorerItem));
                Module1.SetString(pItem->abyPath, Module1.MAX_PATH, sEntry);
                pItem->bFolder = Directory.Exists(sEntry);
                // Sizes are those of the encrypted files on disk.
                pItem->qwSize = pItem->bFolder ? 0 : fi.Length;
                pItem->qwModified = fi.LastWriteTime.Ticks;
                // Size rounds up to whole KB: 1 byte gives "1 KB", 1025 bytes "2 KB", 0 bytes "0
                // KB". ".txt" gives the type "TXT file", and no extension gives "File". The date
                // uses the current culture's short date and time.
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem(new string[] { fi.Name,
                    pItem->bFolder ? "" : ((pItem->qwSize + 1023) / 1024).ToString("N0") + " KB",
                    pItem->bFolder ? "Folder" : ((fi.Extension.Length > 1) ? fi.Extension.Substring(1).ToUpper() + " file" : "File"),
                    new DateTime(pItem->qwModified).ToString("g") });
                // The Tag is read before the add, so it equals the row's index in m_FIDFileList.
                lvi.Tag = (int)Module1.LSListCount(m_FIDFileList);
                Module1.LSListAdd(m_FIDFileList, pItem);
                lvCryptBox.Items.Add(lvi);
            }
            lvCryptBox.EndUpdate();
            // Items.Clear left nothing selected, so the toolbar shows the actions for an empty
            // selection.
            lvCryptBox_ItemSelectionChanged(lvCryptBox, null);
            // With bSelectNode the tree expands down to the folder and selects it.
            System.Windows.Forms.TreeNode node = bSelectNode ? DoFindFolderNode(ptv, pTVFIDList, sPath) : null;
            if (node != null)
                ptv.SelectedNode = node;
        }

        unsafe public string[] GetSelectedPaths(System.Windows.Forms.ListView lv)
        {
            List<string> paths = new List<string>();
            // Full paths of the encrypted entries, through each row's index.
            foreach (System.Windows.Forms.ListViewItem lvi in lv.SelectedItems)
                paths.Add(Module1.GetString(GetExplorerItem(m_FIDFileList, (int)lvi.Tag)->abyPath));
            return paths.ToArray();
        }

        // Selects the row of the path and starts its label edit.
        unsafe public void DoBeginEdit(string sPath)
        {
            foreach (System.Windows.Forms.ListViewItem lvi in lvCryptBox.Items)
            {
                // After DoLSUpdate the list shows the current folder, which holds the new entry,
                // so its row is found.
                if (Module1.GetString(GetExplorerItem(m_FIDFileList, (int)lvi.Tag)->abyPath) == sPath)
                {
                    lvi.Selected = true;
                    lvi.BeginEdit();
                }
            }
        }

        unsafe public void DoCreateFolder()
        {
            string sPath = Module1.DoGetFreeName(Module1.GetString(m_pCurPath), "New folder");
            // DoGetFreeName derives a free name from "New folder" in the current folder.
            Directory.CreateDirectory(sPath);
            DoLSUpdate(false);
            DoBeginEdit(sPath);
        }

        unsafe public void DoCreateFile()
        {
            string sPath = Module1.DoGetFreeName(Module1.GetString(m_pCurPath), "New file.txt");
            // Encrypting an empty stream creates a new, empty encrypted file.
            Module1.DoEncryptFile(m_pLSCryptAPI, new MemoryStream(), sPath);
            DoLSUpdate(false);
            DoBeginEdit(sPath);
        }

        public void DoRemoveFile(System.Windows.Forms.ListView lv, [MarshalAs(UnmanagedType.U1)] bool bAsk)
        {
            string[] asPaths = GetSelectedPaths(lv);
            // Nothing happens with an empty selection or a "No" answer. For three rows the text
            // reads "Remove the 3 selected item(s) from the box?".
            if ((asPaths.Length == 0) || (bAsk && (System.Windows.Forms.MessageBox.Show("Remove the " + asPaths.Length + " selected item(s) from the box?", Text,
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)))
                return;
            foreach (string sPath in asPaths)
            {
                // Folders are deleted with all their contents.
                if (Directory.Exists(sPath))
                    Directory.Delete(sPath, true);
                else
                    File.Delete(sPath);
            }
            DoLSUpdate(false);
        }

        unsafe public void DoCopyFile(System.Windows.Forms.ListView lv, [MarshalAs(UnmanagedType.U1)] bool bCut)
        {
            // The list is internal to the program, not the system clipboard; each entry is a
            // string allocated with LSAllocString.
            Module1.LSListClear(m_pZenritorTools->pFileList, true);
            foreach (string sPath in GetSelectedPaths(lv))
                Module1.LSListAdd(m_pZenritorTools->pFileList, Module1.LSAllocString(sPath));
            // bCut decides at paste time whether the items move or are copied.
            m_pZenritorTools->bCut = bCut;
            toolStripButtonPasteLV.Enabled = toolStripButtonPasteLV.Visible = Module1.LSCanPaste(m_pZenritorTools);
        }

        // Copies or moves the clipboard's items into the current folder under free names.
        unsafe public void DoPasteFile(System.Windows.Forms.ListView lv)
        {
            string sCur = Module1.GetString(m_pCurPath);
            // Entries that no longer exist match none of the Exists checks below and are skipped.
            for (uint i = 0; i < Module1.LSListCount(m_pZenritorTools->pFileList); i++)
            {
                string sSrc = Module1.GetString(Module1.LSListItem(m_pZenritorTools->pFileList, i));
                // A cut item pasted into its own folder, or a folder into itself or below it, stays.
                if (m_pZenritorTools->bCut && ((Path.GetDirectoryName(sSrc) == sCur) || (sCur + Path.DirectorySeparatorChar).StartsWith(sSrc + Path.DirectorySeparatorChar)))
                    continue;
                // A free name in the current folder, derived from the source name.
                string sDst = Module1.DoGetFreeName(sCur, Path.GetFileName(sSrc));
                // Moving a folder into its own subfolder is excluded above; for example, cutting
                // C:\Box\A and pasting into C:\Box\A\B is skipped.
                if (Directory.Exists(sSrc) && m_pZenritorTools->bCut)
                    Directory.Move(sSrc, sDst);
                else if (Directory.Exists(sSrc))
                    Module1.DoCopyFolder(sSrc, sDst);
                else if (File.Exists(sSrc) && m_pZenritorTools->bCut)
                    File.Move(sSrc, sDst);
                else if (File.Exists(sSrc))
                    File.Copy(sSrc, sDst);
            }
            // A cut list is used up once; a copy list stays for further pastes.
            if (m_pZenritorTools->bCut)
                Module1.LSListClear(m_pZenritorTools->pFileList, true);
            DoLSUpdate(false);
        }

        public string DoSelectFolder(string sStart)
        {
            using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.SelectedPath = sStart;
                // null when the dialog is cancelled.
                return (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) ? dlg.SelectedPath : null;
            }
        }

        unsafe public void DoAddFile(System.Windows.Forms.ListView lv)
        {
            // Each chosen file is encrypted straight into the current folder, and the originals
            // stay (bMove false).
            if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                DoCryptFiles(null, openFileDialog.FileNames, Module1.GetString(m_pCurPath), false);
        }

        public void DoAddFolder(System.Windows.Forms.ListView lv)
        {
            string sFolder = DoSelectFolder(null);
            if (sFolder != null)
                DoAddFolder(lv, sFolder);
        }

        unsafe public void DoAddFolder(System.Windows.Forms.ListView lv, string sFolder)
        {
            // The folder's copy goes into the current folder under a free name based on its own
            // name.
            string sDst = Module1.DoGetFreeName(Module1.GetString(m_pCurPath), Path.GetFileName(sFolder));
            // Module1.DoCreateFolders supplies the file list. With sFolder as the source root,
            // relative paths are kept: D:\Pics\2\a.jpg added as Pics goes to
            // <current>\Pics\2\a.jpg.
            DoCryptFiles(sFolder, Module1.DoCreateFolders(sFolder, sDst), sDst, false);
        }

        // Encrypts the files below sSrcRoot to the same places below sDstRoot (free names; with no
        // sSrcRoot each file goes right into sDstRoot), with progress; the cancel button or Esc
        // stops it between files. bMove deletes each original.
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool DoCryptFiles(string sSrcRoot, string[] asFiles, string sDstRoot, [MarshalAs(UnmanagedType.U1)] bool bMove)
        {
            // Both abort flags are reset, so a cancel left over from an earlier run does not stop
            // this one.
            m_bGlobalAbort = false;
            m_pLSOwner->fAbort = 0;
            btnCancelProgress.Enabled = true;
            progressBar.Value = progressBar.Minimum = 0;
            // One progress step per file.
            progressBar.Maximum = asFiles.Length;
            progressBar.Step = 1;
            foreach (string sFile in asFiles)
            {
                // Pending messages are processed before each file, so a click on cancel or Esc is
                // seen between files.
                System.Windows.Forms.Application.DoEvents();
                if (m_bGlobalAbort || (m_pLSOwner->fAbort != 0))
                    break;
                lblProgressInfo.Text = Path.GetFileName(sFile);
                // The path relative to the source root. With root C:\In and file C:\In\sub\x.doc,
                // the rest "\sub\x.doc" is trimmed to "sub\x.doc".
                string sDst = Path.Combine(sDstRoot, (sSrcRoot == null) ? Path.GetFileName(sFile) : sFile.Substring(sSrcRoot.Length).TrimStart(Path.DirectorySeparatorChar));
                // The source is closed before the original may be deleted.
                using (FileStream fs = File.OpenRead(sFile))
                    Module1.DoEncryptFile(m_pLSCryptAPI, fs, Module1.DoGetFreeName(Path.GetDirectoryName(sDst), Path.GetFileName(sDst)));
                // The original is deleted only after its encrypted copy has been written.
                if (bMove)
                    File.Delete(sFile);
                progressBar.PerformStep();
            }
            // false when the run was cancelled, even if some files were already encrypted.
            bool bRetVal = !m_bGlobalAbort;
            btnCancelProgress.Enabled = false;
            lblProgressInfo.Text = "";
            // Both views are rebuilt to show the new files.
            DoLSUpdate(false);
            return bRetVal;
        }

        // Starts a file drag of the selected items' decrypted copies once the mouse, pressed on
        // them, moved past the drag size.
        unsafe public void DoDragFiles(System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.Size size = System.Windows.Forms.SystemInformation.DragSize;
            // The press must have happened in the list, and the move must exceed the system drag
            // size on either axis.
            if (m_bMouseDown && (e.Button == System.Windows.Forms.MouseButtons.Left) && (lvCryptBox.SelectedItems.Count > 0)
                && ((Math.Abs(e.X - m_xDown) > size.Width) || (Math.Abs(e.Y - m_yDown) > size.Height)))
            {
                // The flag is cleared so one press starts at most one drag.
                m_bMouseDown = false;
                string[] asFiles = GetSelectedPaths(lvCryptBox);
                // Each selected entry is decrypted to the temporary folder, and those copies are
                // what the drop target receives.
                for (int i = 0; i < asFiles.Length; i++)
                    asFiles[i] = Module1.DoDecryptToTemp(m_pLSCryptAPI, asFiles[i]);
                // DoDragDrop offers the copies as a file drop with the Copy effect only.
                lvCryptBox.DoDragDrop(new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.FileDrop, asFiles), System.Windows.Forms.DragDropEffects.Copy);
            }
        }

        unsafe public void DoChangeCryptBoxFolder()
        {
            // The dialog starts at the current box folder; cancelling changes nothing.
            string sFolder = DoSelectFolder(Module1.GetString(m_pCryptBox->abyBoxFolder));
            if (sFolder != null)
                DoChangeCryptBoxFolder(sFolder);
        }

        // Saves the box folder, locks, and opens the box there.
        unsafe public void DoChangeCryptBoxFolder(string sFolder)
        {
            // The new folder is stored and saved before the box is locked.
            Module1.SetString(m_pCryptBox->abyBoxFolder, Module1.MAX_PATH, sFolder);
            Module1.DoSaveSettings(m_pCryptBox, m_bTrayModeActive);
            // Locking clears the key and the views; DoLSUpdate(false) then asks for the password
            // again for the new folder.
            toolStripButtonLockAllTV_Click(this, EventArgs.Empty);
            DoLSUpdate(false);
        }
    }
}
