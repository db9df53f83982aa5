using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace CryptBox
{
    public partial class TfrmCryptBox
    {
        // [P0023]-AAGEER01C
        unsafe public string LSSetTextWithLen(sbyte* pStr, int iMaxLen)
        {
            // [P0023]-AAGEIU01B
            string sTemp = null;
            // A null pointer or a zero limit returns null without reading or allocating anything.
            if ((pStr != null) && (iMaxLen != 0))
            {
                sbyte* pTest = null;
                // Counts the bytes before the terminator to size the copy. For "abc" the count is
                // 3 and the buffer is 4 bytes, one extra for the terminating zero.
                pTest = pStr; while (*pTest != '\0') pTest++;
                sbyte* pWork = (sbyte*)Module1.ayv(1 + (uint)(pTest - pStr));
                if (pWork != null)
                {
                    // The loop copies the terminating zero as well and stops only after writing
                    // it, so pWork is always terminated.
                    for (int i = 0; ; i++)
                    {
                        sbyte c = pStr[i];
                        pWork[i] = c;
                        if (c == 0)
                            break;
                    }
                    sbyte* pEnd = pWork; while (*pEnd != '\0') pEnd++;
                    // Both sides are compared as unsigned. A negative iMaxLen becomes a very large
                    // value, so no truncation happens. Example: a 10-byte string with iMaxLen 4
                    // gets a zero written at byte 4, and the result is 4 characters.
                    if ((uint)(pEnd - pWork) > (uint)iMaxLen)
                    {
                        // [P0023]-AAGEIZ01A
                        pWork[iMaxLen] = 0;
                    }
                    // [P0023]-AAGEHW01F
                    sTemp = new string(pWork);
                    // The managed string already holds its own copy, so the native buffer can be
                    // released here.
                    Module1.azo(pWork);
                }
                return sTemp;
            }
            return sTemp;
        }

        // [P0023]-AAGEIU01C
        unsafe public string LSSetTextWithLen(string pStr, int iMaxLen)
        {
            // [P0023]-AAGEJT01B
            string sTemp = null;
            if ((pStr != null) && (iMaxLen != 0))
            {
                // The text is converted to the system ANSI code page, so characters outside that
                // code page do not round-trip.
                sbyte* pWork = (sbyte*)Marshal.StringToHGlobalAnsi(pStr);
                if (pWork != null)
                {
                    sbyte* pEnd = pWork; while (*pEnd != '\0') pEnd++;
                    // Same unsigned truncation rule as the pointer overload: the result keeps at
                    // most iMaxLen bytes.
                    if ((uint)(pEnd - pWork) > (uint)iMaxLen)
                    {
                        // [P0023]-AAGEIZ01B
                        pWork[iMaxLen] = 0;
                    }
                    // [P0023]-AAGEOO01A
                    sTemp = new string(pWork);
                }
                // The buffer is freed whether or not the conversion returned a usable pointer.
                Marshal.FreeHGlobal((IntPtr)pWork);
                return sTemp;
            }
            return sTemp;
        }

        // [P0023]-AAGFCD01B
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

        unsafe public PAPMExplorerItem* GetExplorerItem(TLSList* pList, int Index)
        {
            if ((pList != null) && ((uint)Index <= Module1.azg(pList)))
                return (PAPMExplorerItem*)Module1.azf(pList, (uint)Index);
            return null;
        }

        unsafe public PCrypttem* GetCrypttem(TLSList* pTVFIDList, int Index)
        {
            // The unsigned cast turns a negative Index into a large value, so the single
            // comparison rejects both negative and too-large indexes.
            if ((pTVFIDList != null) && ((uint)Index < Module1.azg(pTVFIDList)))
                return (PCrypttem*)Module1.azf(pTVFIDList, (uint)Index);
            return null;
        }

        /// <summary>
        /// Each item in an ID list begins with a ushort holding its own size in bytes, including
        /// that size field. Adding it to the pointer reaches the next item. On the zero terminator
        /// the pointer does not move.
        /// </summary>
        unsafe public _ITEMIDLIST* NextPIDL(_ITEMIDLIST* IDList)
        {
            return (_ITEMIDLIST*)((byte*)IDList + *(ushort*)IDList);
        }

        unsafe public int GetPIDLSize(_ITEMIDLIST* IDList)
        {
            // A null list gives 0. Otherwise the size includes the 2-byte terminator. Example:
            // items of 10 and 14 bytes give 2 + 10 + 14 = 26.
            int CB = 0;
            if (IDList != null)
            {
                CB = sizeof(ushort);
                while (*(ushort*)IDList != 0)
                {
                    CB += *(ushort*)IDList;
                    IDList = NextPIDL(IDList);
                }
            }
            return CB;
        }

        unsafe public  _ITEMIDLIST* StripLastID(_ITEMIDLIST* IDList)
        {
            // Walks to the last item, then overwrites its size with 0, which shortens the list in
            // place. The return value points at the new terminator. On an empty list the existing
            // terminator is written over with 0 and returned.
            _ITEMIDLIST* StripList = IDList;
            if (IDList != null)
            {
                while (*(ushort*)IDList != 0)
                {
                    StripList = IDList;
                    IDList = NextPIDL(IDList);
                }
                *(ushort*)StripList = 0;
            }
            return StripList;
        }

        // [P0023]-AAGDXC01A
        // [P0024]-AAMEQS01A
        public System.Windows.Forms.ListViewItem GetFirstSelcted(System.Windows.Forms.ListView pLV)
        {
            // Returns the first non-null item in SelectedItems order, or null when nothing is
            // selected.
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

        // [P0023]-AAGEOO01B
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool DoConvertTreeView2List(System.Windows.Forms.TreeView ptv, System.Windows.Forms.TreeNodeCollection pNodes, TLSList* pLSList, uint dwType, [MarshalAs(UnmanagedType.U1)] bool bOwnAlloc)
        {
            // [P0023]-AAGFBM01B
            if ((ptv != null) || (pNodes != null))
            {
                if (pLSList != null)
                {
                    // Either a tree or a node collection is enough. CallRecursive uses pNodes when
                    // it is given and falls back to the tree's root nodes otherwise.
                    CallRecursive(ptv, pNodes, pLSList, dwType, bOwnAlloc);
                    return true;
                }
            }
            return false;
        }

        // [P0023]-AAGEER01B
        public unsafe void CallRecursive(System.Windows.Forms.TreeView treeView, System.Windows.Forms.TreeNodeCollection pNodes, TLSList* pLSList, uint dwType, [MarshalAs(UnmanagedType.U1)] bool bOwnAlloc)
        {
            // When pNodes is null, treeView must not be null, because its Nodes are read directly.
            System.Windows.Forms.TreeNodeCollection SearchNodes = null;
            // [P0023]-AAGFBO01A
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

        // [P0023]-AAGFBM01C
        unsafe public System.Windows.Forms.TreeNode DoFindTreeViewNode(System.Windows.Forms.TreeView ptv, void* pItem, uint dwType)
        {
            System.Windows.Forms.TreeNode NodeResult = null;
            // A null tree, a null item or a zero type ends the search with null.
            if ((ptv != null) && (pItem != null) && (dwType != 0))
            {
                NodeResult = CallFindRecursive(ptv, pItem, dwType);
            }
            return NodeResult;
        }

        // [P0023]-AAGEOO01C
        public unsafe System.Windows.Forms.TreeNode SetFindRecursive(System.Windows.Forms.TreeNode treeNode, void* pItem, uint dwType)
        {
            if ((treeNode != null) && (pItem != null) && (dwType != 0))
            {
                // Only type 1 compares nodes. Other nonzero types still walk the whole tree but
                // never match, so they return null.
                if (dwType == 1)
                {
                    // [P0023]-AAGGBM01A
                    TCryptBoxItem pBI = (TCryptBoxItem)treeNode.Tag;
                    if (pBI != null)
                    {
                        if (pBI.pCrypttem != null)
                        {
                            // [P0023]-AAGGBN01A
                            if (Module1._stricmp((sbyte*)((byte*)pBI.pCrypttem + 777), (sbyte*)((byte*)pItem + 777)) == 0)
                            {
                                // [P0023]-AAGGBO01A
                                return treeNode;
                            }
                        }
                    }
                }

                // Depth-first, pre-order: a node is tested before its children, and the first
                // match found is returned.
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


        // [P0023]-AAGGBP01A
        public unsafe System.Windows.Forms.TreeNode CallFindRecursive(System.Windows.Forms.TreeView ptv, void* pItem, uint dwType)
        {
            // Root nodes are searched in display order, each with its whole subtree, before moving
            // on to the next root.
            foreach (System.Windows.Forms.TreeNode treeNode in ptv.Nodes)
            {
                // [P0023]-AAGGBQ01A
                System.Windows.Forms.TreeNode NodeResult = SetFindRecursive(treeNode, pItem, dwType);
                if (NodeResult != null)
                {
                    return NodeResult;
                }
            }
            return null;
        }

        // [P0023]-AAGGLT01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnFacebook()
        {
            bool bRetVal = Module1.bcw(m_pLSOwner, Module1.XLS_TXT_FACEBOOKLINK(m_pLSOwner), false);
            Module1.bax(100);
            return bRetVal;
         }

        // [P0023]-AAGGLS01C
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnTwitter()
        {
            bool bRetVal = Module1.bcw(m_pLSOwner, Module1.XLS_TXT_TWITTERLINK(m_pLSOwner), false);
            Module1.bax(100);
            return bRetVal;
        }

        // [P0023]-AAGGLR01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnHomepage()
        {
            bool bRetVal = true;
            // Bit 0 of the user config flags gates the call. When it is clear, true is returned
            // and nothing happens.
            if ((m_pLSUserConfig->dwFlags & 1) != 0)
            {
                bRetVal = Module1.bcw(m_pLSOwner, (sbyte*)null, true);
            }
            return bRetVal;
        }
        // [P0023]-AAGGMD01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnReg()
        {
            bool bRetVal = Module1.bbw(m_pLSOwner, (sbyte*)null, true);
            // Toolbar visibility is recomputed after the registration call, so the buttons reflect
            // the state that call leaves behind.
            tbbtnRunAsAdmin.Visible = (!m_pCryptBox->bAdminCall && Module1.bdx(m_pLSOwner));
            tbbtnRunAsUser.Visible = (m_pCryptBox->bAdminCall && Module1.bdx(m_pLSOwner));
            btnReg.Visible = (!Module1.XLS_IsRegOK(m_pLSOwner, m_pProductID, true));
            // The check-update button is hidden whenever there is no owner.
            tbbtnChkUpdate.Visible = ((m_pLSOwner != null ? ((m_pLSOwner->bOFFLINE == 0) && (m_pCryptBox->bNoUpdSyst == 0)) : false));
            tbbtnAbout.Visible = true;
            tbbtnHelp.Visible = true;
            tbbtnUpdate.Visible = true;
            return bRetVal;
        }
        // [P0023]-AAGGMI01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnAbout()
        {
            return Module1.bbi(m_pLSOwner, (sbyte*)null, Module1.XLS_TXT_BZN_CRYPTBOX(m_pLSOwner), false);
        }
        // [P0023]-AAGGMJ01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnHelp()
        {
            return Module1.bcw(m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(m_pLSOwner, null), true);
        }

        // [P0023]-AAGGMK01B
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnUpdate()
        {
            // [P0023]-AAGGMK01C
            Module1.avz(m_pCryptBox);
            return DoLSUpdate(false);
        }

        // [P0023]-AAGGMO01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnCloseApp()
        {
            // [P0023]-AAGGQU01A
            if ((WindowState == System.Windows.Forms.FormWindowState.Minimized))
            {
                // Records whether the app was closed from the minimized state before the close is
                // scheduled.
                m_pCryptBox->bInTray = 1;
            }
            else
            {
                m_pCryptBox->bInTray = 0;
            }
            // Paste polling stops first. The actual Close runs later, from the tmrClose tick, 500
            // ms after it starts.
            tmrPaste.Stop();
            tmrClose.Start();
            return true;
        }

        // [P0023]-AAGGPP01A
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool OnClosedApp()
        {
            // [P0023]-AAGGOD01A
            this.btnClose.Enabled = false;
            // Both buttons stay disabled during teardown so neither can start another close or
            // minimize. They are enabled again at the end.
            this.btnMinimize.Enabled = this.btnClose.Enabled;
            // [P0023]-AAGGVX01A
            this.progressBar.Maximum = 100;
            this.progressBar.Minimum = 0;
            this.progressBar.Step = 10;
            // The bar moves 30, then 60, then Maximum (100) as the shutdown stages finish.
            this.progressBar.Value = 30;
            // [P0023]-AAGGOE01A
            Module1.avz(m_pCryptBox);
            // [P0023]-AAGGOF01A
            this.m_bGlobalAbort = true;
            // [P0023]-AAGGOG01A
            m_pCryptBox->bCloseApp = 1;
            // [P0023]-AAGGOH01A
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->eYLib = 1;
            // [P0023]-AAGGUM01A
            Module1.DoCloseLSNotifyThread(m_pLSOwner, &(m_pCryptBox->dwNotifyTrayThreadId));

            // [P0023]-AAGGOI01A
            this.progressBar.Value = 60;
            // [P0023]-AAGGOJ01A
            this.APMSaveWindowRect();
            // This is set only after the window rectangle has been saved.
            this.progressBar.Value = this.progressBar.Maximum;
            // [P0023]-AAGGOK01A
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->bHandleValid = 0;
            // [P0023]-AAGGOL01A
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->hParent = this.m_hWndOldAltGauge;
            // [P0023]-AAGGOM01A
            if (this.m_pLSOwner != null)
                this.m_pLSOwner->hAltGauge = m_hWndParent;

            // [P0023]-AAGGON01A
            this.btnClose.Enabled = true;
            this.btnMinimize.Enabled = this.btnClose.Enabled;
            
            return true;
        }

        // [P0024]-AAMEQT01A
        // [P0024]-AAMEQU01A
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoSelectAllLVItems()
        {
            // [P0024]-AAMHQS01A
            foreach (System.Windows.Forms.ListViewItem lvi in lvCryptBox.Items)
            {
                // Each Selected assignment raises ItemSelectionChanged once, so the toolbar state
                // is recomputed for every item.
                if (lvi != null)
                {
                    lvi.Selected = true;
                }
            }
            return true;
        }


    }
}
