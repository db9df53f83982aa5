using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CryptBox
{
    partial class TfrmCryptBox : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Timer tmrStartUp;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlButton;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Splitter splitterMain;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.ListView lvCryptBox;
        private System.Windows.Forms.TreeView tvCryptBox;
        private System.Windows.Forms.ImageList ilExplorerFiles;
        private System.Windows.Forms.ImageList iltvCryptBox;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCryptBox;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRename;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewFolder;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTray;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        private NotifyIcon CryptBoxTray;
        private ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private Timer tmrClose;
        private ToolStripMenuItem toolStripMenuItemCloseAndReset;
        private System.Windows.Forms.Timer tmrUpdate;
        private System.Windows.Forms.Timer tmrPaste;
        private ToolStrip toolStripLV;
        private ToolStripButton toolStripButtonCopyLV;
        private ToolStripButton toolStripButtonCutLV;
        private ToolStripButton toolStripButtonPasteLV;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton toolStripButtonRemoveLV;
        private ToolStripButton toolStripButtonRenameLV;
        private ToolStripButton toolStripButtonNewFolderLV;
        private ToolStrip toolStripTV;
        private ToolStripButton toolStripButtonLockAllTV;
        private ToolStripButton toolStripButtonUnLockAllTV;
        private System.Windows.Forms.Timer tmrOnNotify;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton toolStripButtonReset;
        private System.Windows.Forms.Timer tmrStatus;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ProgressBar pbCur;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownMenu;
        private System.Windows.Forms.ToolStripMenuItem btnFacebook;
        private System.Windows.Forms.ToolStripMenuItem btnTwitter;
        private ToolStripMenuItem btnNews;
        private ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem tbbtnHelp;
        private System.Windows.Forms.ToolStripMenuItem tbbtnSupport;
        private System.Windows.Forms.ToolStripMenuItem tbbtnAbout;
        private System.Windows.Forms.ToolStripSeparator tbsepChkUpdate;
        private System.Windows.Forms.ToolStripMenuItem tbbtnChkUpdate;
        private System.Windows.Forms.ToolStripSeparator tbsepFunc1;
        private ToolStripMenuItem toolStripButtonServiceStart;
        private ToolStripMenuItem toolStripButtonServiceStop;
        private ToolStripButton btnClose;
        private ToolStripButton btnMaximize;
        private ToolStripButton btnMinimize;
        private System.Windows.Forms.ToolStripSeparator tsSepSystem;
        private System.Windows.Forms.ToolStripButton tbbtnRunAsAdmin;
        private System.Windows.Forms.ToolStripButton tbbtnUpdate;
        private System.Windows.Forms.ToolStripButton btnReg;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.Panel pnlCryptBoxCurFolder;
        private System.Windows.Forms.Label lblCurPath;
        private System.Windows.Forms.Panel pnlCryptBoxInfo;
        private System.Windows.Forms.Button btnCancelProgress;
        private System.Windows.Forms.Label lblProgressInfo;
        private System.Windows.Forms.Label lblCryptBoxInfo;
        private System.Windows.Forms.ProgressBar progressBar;
        private ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDoOpen;
        private System.Windows.Forms.ToolStripMenuItem tbbtnDSGVO;
        private System.Windows.Forms.ToolStripButton toolStripButtonAutoCryptFolder;
        private System.Windows.Forms.ToolStripButton toolStripButtonChgPass;
        private System.Windows.Forms.Button btnBoxCurFolder;
        private ToolStripDropDownButton toolStripButtonAdd;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddFiles;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddFolder;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewFileLV;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewFile;
        private System.Windows.Forms.ToolStripButton tbbtnRunAsUser;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutostart;
        private System.Windows.Forms.Timer tmrCheckCloseEvent;
        private System.Windows.Forms.Panel pnlMain;

        #region Windows Form Designer generated code

        public Label m_lblCryptBoxInfo;
        public Label m_lblInfo;
        public TreeView m_tvCryptBox;

        unsafe public TCryptBox* m_pCryptBox = null;
        unsafe public TLSStringList* m_pLSDragList = null;

        unsafe public sbyte* m_pProductID = null;
        unsafe public sbyte* m_pUsrNam = null;
        unsafe public HWND__* m_hWndOldAltGauge = null;
        unsafe public HWND__* m_hWndParent = null;
        unsafe public TLSUserConfig* m_pLSUserConfig = null;
        unsafe public TLSErrHandler* m_pLSErrHandler = null;
        unsafe public TLSOwner* m_pLSOwner = null;
        unsafe public TLSSkin* m_pLSSkin = null;
        unsafe public tag_TLSLngFil* m_pSelFiles = null;
        public uint m_dwSelFiles = 0;

        unsafe public TZenritorTools* m_pZenritorTools = null;
        public bool m_bOnShowFromTray = false;
        public bool m_SessionKeyValid = false;
        unsafe public LS_DEVICE_KEY_TAG* m_pDeviceKey = null;
        public uint m_dwSymmMethode = 0;
        public uint m_dwSymmKeySize = 0;
        public bool m_bUseRestCrypt = false;
        public bool m_bCallAsAdminInt = false;
        public bool m_bGaugeInit = false;
        public bool m_bNotifyTrayOK = false;
        unsafe public TLSTools* m_pLSTools = null;
        unsafe public TLSFile* m_pLSFile = null;
        unsafe public TShellAPI* m_pShellAPI = null;
        public bool m_bExpanding = false;
        public bool m_bSort = false;
        unsafe public TLSList* m_pTVFIDList = null;
        unsafe public TLSList* m_FIDFileList = null;
        unsafe public _ITEMIDLIST* m_FPIDL;
        unsafe public IShellFolder* m_FIDesktopFolder;
        unsafe public IShellFolder* m_FIShellFolder;
        unsafe public sbyte* m_pBoxRoot = null;
        unsafe public sbyte* m_pBoxPath = null;
        unsafe public sbyte* m_pBoxDataPath = null;
        unsafe public sbyte* m_pCurPath = null;
        unsafe public sbyte* m_MsgStr = null;
        unsafe public TLSCryptAPI* m_pLSCryptAPI = null;
        unsafe public TCryptBoxDrag* m_pCryptBoxDrag=null;
        unsafe public TLSUpdateData* m_pLSUpdateData = null;
        public bool m_bOnMsgUpdate = false;

        public int m_iMouseX = 0;
        public int m_iMouseY = 0;
        public int m_xDown = 0;
        public int m_yDown = 0;
        public bool m_bMouseDown = false;
        unsafe public TZenritorDyn* m_pZenritorDyn = null;
        unsafe public TfrmDlgProgress* m_pFrmDlgProgress = null;
        public bool m_bGlobalAbort = false;
        public bool m_bOrderMode = false;
        public bool m_bEnable = false;

        public bool m_bMinimized = false;

        public bool m_bTrayModeActive = false;
        public bool m_bDefTrayModeActive = false;

        public bool m_bLeftPressed = false;
        public int m_MouseX = 0;
        public int m_MouseY = 0;

        public bool m_bLocPointValid = false;
        public Point m_LocPoint;

        public FormBorderStyle m_FormBorderStyle;

        public int m_iCurColumn;

        public bool m_bMaximized = false;
        // Each file of the auto-crypt folder as the last tick saw it: size and time written.
        public System.Collections.Generic.Dictionary<string, string> m_AutoCryptFiles = new System.Collections.Generic.Dictionary<string, string>();


        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TfrmCryptBox));
            this.tmrStartUp = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButton = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.toolStripLV = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCopyLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCutLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPasteLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRemoveLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRenameLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewFileLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewFolderLV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemAddFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.lvCryptBox = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.contextMenuStripCryptBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRename = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDoOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ilExplorerFiles = new System.Windows.Forms.ImageList(this.components);
            this.splitterMain = new System.Windows.Forms.Splitter();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.toolStripTV = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonUnLockAllTV = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLockAllTV = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonChgPass = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAutoCryptFolder = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.tvCryptBox = new System.Windows.Forms.TreeView();
            this.iltvCryptBox = new System.Windows.Forms.ImageList(this.components);
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuStripTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCloseAndReset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.CryptBoxTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.tmrClose = new System.Windows.Forms.Timer(this.components);
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.tmrPaste = new System.Windows.Forms.Timer(this.components);
            this.tmrOnNotify = new System.Windows.Forms.Timer(this.components);
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pbCur = new System.Windows.Forms.ProgressBar();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnFacebook = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTwitter = new System.Windows.Forms.ToolStripMenuItem();
            this.btnNews = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tbbtnDSGVO = new System.Windows.Forms.ToolStripMenuItem();
            this.tbsepChkUpdate = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnChkUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tbsepFunc1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonServiceStart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonServiceStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAutostart = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnMaximize = new System.Windows.Forms.ToolStripButton();
            this.btnMinimize = new System.Windows.Forms.ToolStripButton();
            this.tsSepSystem = new System.Windows.Forms.ToolStripSeparator();
            this.tbbtnRunAsUser = new System.Windows.Forms.ToolStripButton();
            this.tbbtnRunAsAdmin = new System.Windows.Forms.ToolStripButton();
            this.tbbtnUpdate = new System.Windows.Forms.ToolStripButton();
            this.btnReg = new System.Windows.Forms.ToolStripButton();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.pnlCryptBoxCurFolder = new System.Windows.Forms.Panel();
            this.btnBoxCurFolder = new System.Windows.Forms.Button();
            this.lblCurPath = new System.Windows.Forms.Label();
            this.pnlCryptBoxInfo = new System.Windows.Forms.Panel();
            this.btnCancelProgress = new System.Windows.Forms.Button();
            this.lblProgressInfo = new System.Windows.Forms.Label();
            this.lblCryptBoxInfo = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tmrCheckCloseEvent = new System.Windows.Forms.Timer(this.components);
            this.pnlMain.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.toolStripLV.SuspendLayout();
            this.contextMenuStripCryptBox.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.toolStripTV.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.contextMenuStripTray.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.pnlCryptBoxCurFolder.SuspendLayout();
            this.pnlCryptBoxInfo.SuspendLayout();
            this.SuspendLayout();

            // 
            // tmrStartUp
            //
            this.tmrStartUp.Tick += new System.EventHandler(this.tmrStartUp_Tick);
            // 
            // pnlButton
            // 
            resources.ApplyResources(this.pnlButton, "pnlButton");
            this.pnlButton.Name = "pnlButton";
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.pnlRight);
            this.pnlMain.Controls.Add(this.splitterMain);
            this.pnlMain.Controls.Add(this.pnlLeft);
            this.pnlMain.Controls.Add(this.pnlInfo);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRight.Controls.Add(this.toolStripLV);
            this.pnlRight.Controls.Add(this.lvCryptBox);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // toolStripLV
            // 
            resources.ApplyResources(this.toolStripLV, "toolStripLV");
            this.toolStripLV.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStripLV.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLV.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripLV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCopyLV,
            this.toolStripButtonCutLV,
            this.toolStripButtonPasteLV,
            this.toolStripSeparator9,
            this.toolStripButtonRemoveLV,
            this.toolStripButtonRenameLV,
            this.toolStripButtonNewFileLV,
            this.toolStripButtonNewFolderLV,
            this.toolStripButtonAdd});
            this.toolStripLV.Name = "toolStripLV";
            // 
            // toolStripButtonCopyLV
            // 
            this.toolStripButtonCopyLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopyLV, "toolStripButtonCopyLV");
            this.toolStripButtonCopyLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonCopyLV.Name = "toolStripButtonCopyLV";
            this.toolStripButtonCopyLV.Click += new System.EventHandler(this.toolStripButtonCopy_Click);
            // 
            // toolStripButtonCutLV
            // 
            this.toolStripButtonCutLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCutLV, "toolStripButtonCutLV");
            this.toolStripButtonCutLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonCutLV.Name = "toolStripButtonCutLV";
            this.toolStripButtonCutLV.Click += new System.EventHandler(this.toolStripButtonCut_Click);
            // 
            // toolStripButtonPasteLV
            // 
            this.toolStripButtonPasteLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPasteLV, "toolStripButtonPasteLV");
            this.toolStripButtonPasteLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonPasteLV.Name = "toolStripButtonPasteLV";
            this.toolStripButtonPasteLV.Click += new System.EventHandler(this.toolStripButtonPaste_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // toolStripButtonRemoveLV
            // 
            this.toolStripButtonRemoveLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemoveLV, "toolStripButtonRemoveLV");
            this.toolStripButtonRemoveLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonRemoveLV.Name = "toolStripButtonRemoveLV";
            this.toolStripButtonRemoveLV.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // toolStripButtonRenameLV
            // 
            this.toolStripButtonRenameLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRenameLV, "toolStripButtonRenameLV");
            this.toolStripButtonRenameLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonRenameLV.Name = "toolStripButtonRenameLV";
            this.toolStripButtonRenameLV.Click += new System.EventHandler(this.toolStripButtonRename_Click);
            // 
            // toolStripButtonNewFileLV
            // 
            this.toolStripButtonNewFileLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewFileLV, "toolStripButtonNewFileLV");
            this.toolStripButtonNewFileLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonNewFileLV.Name = "toolStripButtonNewFileLV";
            this.toolStripButtonNewFileLV.Click += new System.EventHandler(this.toolStripButtonNewFileLV_Click);
            // 
            // toolStripButtonNewFolderLV
            // 
            this.toolStripButtonNewFolderLV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNewFolderLV, "toolStripButtonNewFolderLV");
            this.toolStripButtonNewFolderLV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonNewFolderLV.Name = "toolStripButtonNewFolderLV";
            this.toolStripButtonNewFolderLV.Click += new System.EventHandler(this.toolStripButtonNewFolder_Click);
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddFiles,
            this.toolStripMenuItemAddFolder});
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            // 
            // toolStripMenuItemAddFiles
            // 
            this.toolStripMenuItemAddFiles.Name = "toolStripMenuItemAddFiles";
            resources.ApplyResources(this.toolStripMenuItemAddFiles, "toolStripMenuItemAddFiles");
            this.toolStripMenuItemAddFiles.Click += new System.EventHandler(this.toolStripMenuItemAddFiles_Click);
            // 
            // toolStripMenuItemAddFolder
            // 
            this.toolStripMenuItemAddFolder.Name = "toolStripMenuItemAddFolder";
            resources.ApplyResources(this.toolStripMenuItemAddFolder, "toolStripMenuItemAddFolder");
            this.toolStripMenuItemAddFolder.Click += new System.EventHandler(this.toolStripMenuItemAddFolder_Click);
            // 
            // lvCryptBox
            // 
            resources.ApplyResources(this.lvCryptBox, "lvCryptBox");
            this.lvCryptBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvCryptBox.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvCryptBox.ContextMenuStrip = this.contextMenuStripCryptBox;
            this.lvCryptBox.LargeImageList = this.ilExplorerFiles;
            this.lvCryptBox.Name = "lvCryptBox";
            this.lvCryptBox.SmallImageList = this.ilExplorerFiles;
            this.lvCryptBox.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvCryptBox.UseCompatibleStateImageBehavior = false;
            this.lvCryptBox.View = System.Windows.Forms.View.Details;
            this.lvCryptBox.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvCryptBox_AfterLabelEdit);
            this.lvCryptBox.DoubleClick += new System.EventHandler(this.lvCryptBox_DoubleClick);
            this.lvCryptBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvCryptBox_MouseUp);
            this.lvCryptBox.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvCryptBox_ColumnClick);
            this.lvCryptBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvCryptBox_MouseMove);
            this.lvCryptBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvCryptBox_MouseDown);
            this.lvCryptBox.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvCryptBox_ItemSelectionChanged);
            this.lvCryptBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvCryptBox_KeyDown);
            // 
            // contextMenuStripCryptBox
            // 
            this.contextMenuStripCryptBox.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.contextMenuStripCryptBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemCut,
            this.toolStripMenuItemPaste,
            this.toolStripSeparator1,
            this.toolStripMenuItemDel,
            this.toolStripMenuItemRename,
            this.toolStripMenuItemNewFile,
            this.toolStripMenuItemNewFolder,
            this.toolStripMenuItemDoOpen,
            this.toolStripMenuItemSelectAll});
            this.contextMenuStripCryptBox.Name = "contextMenuStripCryptBox";
            resources.ApplyResources(this.contextMenuStripCryptBox, "contextMenuStripCryptBox");
            this.contextMenuStripCryptBox.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripCryptBox_ItemClicked);
            this.contextMenuStripCryptBox.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripCryptBox_Opening);
            this.contextMenuStripCryptBox.MouseLeave += new System.EventHandler(this.contextMenuStripCryptBox_MouseLeave);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemDel
            // 
            this.toolStripMenuItemDel.Name = "toolStripMenuItemDel";
            resources.ApplyResources(this.toolStripMenuItemDel, "toolStripMenuItemDel");
            // 
            // toolStripMenuItemRename
            // 
            this.toolStripMenuItemRename.Name = "toolStripMenuItemRename";
            resources.ApplyResources(this.toolStripMenuItemRename, "toolStripMenuItemRename");
            // 
            // toolStripMenuItemNewFile
            // 
            this.toolStripMenuItemNewFile.Name = "toolStripMenuItemNewFile";
            resources.ApplyResources(this.toolStripMenuItemNewFile, "toolStripMenuItemNewFile");
            // 
            // toolStripMenuItemNewFolder
            // 
            this.toolStripMenuItemNewFolder.Name = "toolStripMenuItemNewFolder";
            resources.ApplyResources(this.toolStripMenuItemNewFolder, "toolStripMenuItemNewFolder");
            // 
            // toolStripMenuItemDoOpen
            // 
            this.toolStripMenuItemDoOpen.Name = "toolStripMenuItemDoOpen";
            resources.ApplyResources(this.toolStripMenuItemDoOpen, "toolStripMenuItemDoOpen");
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            // 
            // ilExplorerFiles
            // 
            this.ilExplorerFiles.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilExplorerFiles, "ilExplorerFiles");
            this.ilExplorerFiles.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitterMain
            // 
            resources.ApplyResources(this.splitterMain, "splitterMain");
            this.splitterMain.Name = "splitterMain";
            this.splitterMain.TabStop = false;
            // 
            // pnlLeft
            // 
            this.pnlLeft.BackColor = System.Drawing.SystemColors.Control;
            this.pnlLeft.Controls.Add(this.toolStripTV);
            this.pnlLeft.Controls.Add(this.tvCryptBox);
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.Name = "pnlLeft";
            // 
            // toolStripTV
            // 
            resources.ApplyResources(this.toolStripTV, "toolStripTV");
            this.toolStripTV.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStripTV.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTV.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripTV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonUnLockAllTV,
            this.toolStripButtonLockAllTV,
            this.toolStripSeparator8,
            this.toolStripButtonChgPass,
            this.toolStripButtonAutoCryptFolder,
            this.toolStripButtonReset});
            this.toolStripTV.Name = "toolStripTV";
            // 
            // toolStripButtonUnLockAllTV
            // 
            this.toolStripButtonUnLockAllTV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUnLockAllTV, "toolStripButtonUnLockAllTV");
            this.toolStripButtonUnLockAllTV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonUnLockAllTV.Name = "toolStripButtonUnLockAllTV";
            this.toolStripButtonUnLockAllTV.Click += new System.EventHandler(this.toolStripButtonUnLockAllTV_Click);
            // 
            // toolStripButtonLockAllTV
            // 
            this.toolStripButtonLockAllTV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonLockAllTV, "toolStripButtonLockAllTV");
            this.toolStripButtonLockAllTV.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonLockAllTV.Name = "toolStripButtonLockAllTV";
            this.toolStripButtonLockAllTV.Click += new System.EventHandler(this.toolStripButtonLockAllTV_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripButtonChgPass
            // 
            this.toolStripButtonChgPass.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonChgPass.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripButtonChgPass, "toolStripButtonChgPass");
            this.toolStripButtonChgPass.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonChgPass.Name = "toolStripButtonChgPass";
            this.toolStripButtonChgPass.Click += new System.EventHandler(this.toolStripButtonChgPass_Click);
            // 
            // toolStripButtonAutoCryptFolder
            // 
            this.toolStripButtonAutoCryptFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAutoCryptFolder.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.toolStripButtonAutoCryptFolder, "toolStripButtonAutoCryptFolder");
            this.toolStripButtonAutoCryptFolder.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonAutoCryptFolder.Name = "toolStripButtonAutoCryptFolder";
            this.toolStripButtonAutoCryptFolder.Click += new System.EventHandler(this.toolStripButtonAutoCryptFolder_Click);
            // 
            // toolStripButtonReset
            // 
            this.toolStripButtonReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReset, "toolStripButtonReset");
            this.toolStripButtonReset.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.toolStripButtonReset.Name = "toolStripButtonReset";
            this.toolStripButtonReset.Click += new System.EventHandler(this.toolStripButtonReset_Click);
            // 
            // tvCryptBox
            // 
            resources.ApplyResources(this.tvCryptBox, "tvCryptBox");
            this.tvCryptBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvCryptBox.ImageList = this.iltvCryptBox;
            this.tvCryptBox.ItemHeight = 40;
            this.tvCryptBox.LineColor = System.Drawing.Color.Gray;
            this.tvCryptBox.Name = "tvCryptBox";
            this.tvCryptBox.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvCryptBox_AfterCollapse);
            this.tvCryptBox.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvCryptBox_BeforeExpand);
            this.tvCryptBox.DoubleClick += new System.EventHandler(this.tvCryptBox_DoubleClick);
            this.tvCryptBox.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCryptBox_AfterSelect);
            this.tvCryptBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvCryptBox_KeyPress);
            // 
            // iltvCryptBox
            // 
            this.iltvCryptBox.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.iltvCryptBox, "iltvCryptBox");
            this.iltvCryptBox.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlInfo
            // 
            this.pnlInfo.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.Controls.Add(this.lblInfo);
            this.pnlInfo.Name = "pnlInfo";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.AutoEllipsis = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.MouseLeave += new System.EventHandler(this.lblInfo_MouseLeave);
            this.lblInfo.DoubleClick += new System.EventHandler(this.lblCryptBoxInfo_DoubleClick);
            this.lblInfo.MouseHover += new System.EventHandler(this.lblInfo_MouseHover);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.ShowReadOnly = true;
            // 
            // contextMenuStripTray
            // 
            this.contextMenuStripTray.ImageScalingSize = new System.Drawing.Size(22, 22);
            this.contextMenuStripTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemClose,
            this.toolStripMenuItemCloseAndReset,
            this.toolStripSeparator5,
            this.toolStripMenuItemOpen});
            resources.ApplyResources(this.contextMenuStripTray, "contextMenuStripTray");
            this.contextMenuStripTray.Name = "contextMenuStrip";
            this.contextMenuStripTray.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripTray_ItemClicked);
            this.contextMenuStripTray.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTray_Opening);
            this.contextMenuStripTray.MouseLeave += new System.EventHandler(this.contextMenuStripTray_MouseLeave);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            resources.ApplyResources(this.toolStripMenuItemClose, "toolStripMenuItemClose");
            // 
            // toolStripMenuItemCloseAndReset
            // 
            this.toolStripMenuItemCloseAndReset.Name = "toolStripMenuItemCloseAndReset";
            resources.ApplyResources(this.toolStripMenuItemCloseAndReset, "toolStripMenuItemCloseAndReset");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            resources.ApplyResources(this.toolStripMenuItemOpen, "toolStripMenuItemOpen");
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
            // 
            // CryptBoxTray
            // 
            this.CryptBoxTray.ContextMenuStrip = this.contextMenuStripTray;
            resources.ApplyResources(this.CryptBoxTray, "CryptBoxTray");
            this.CryptBoxTray.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CryptBoxTray_MouseClick);
            this.CryptBoxTray.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CryptBoxTray_MouseDown);
            // 
            // tmrClose
            // 
            this.tmrClose.Interval = 500;
            this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 1000;
            this.tmrUpdate.Tick += new System.EventHandler(tmrUpdate_Tick);
            // 
            // tmrPaste
            // 
            this.tmrPaste.Interval = 1000;
            this.tmrPaste.Tick += new System.EventHandler(this.tmrPaste_Tick);
            // 
            // tmrOnNotify
            //
            this.tmrOnNotify.Tick += new System.EventHandler(this.tmrOnNotify_Tick);
            //
            // tmrStatus
            // 
            this.tmrStatus.Interval = 2000;
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.pbCur);
            this.pnlTop.Controls.Add(this.toolStrip);
            this.pnlTop.Controls.Add(this.pnlCryptBoxCurFolder);
            this.pnlTop.Controls.Add(this.pnlCryptBoxInfo);
            this.pnlTop.Controls.Add(this.progressBar);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            // 
            // pbCur
            // 
            resources.ApplyResources(this.pbCur, "pbCur");
            this.pbCur.BackColor = System.Drawing.SystemColors.Control;
            this.pbCur.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.pbCur.Name = "pbCur";
            this.pbCur.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownMenu,
            this.btnClose,
            this.btnMaximize,
            this.btnMinimize,
            this.tsSepSystem,
            this.tbbtnRunAsUser,
            this.tbbtnRunAsAdmin,
            this.tbbtnUpdate,
            this.btnReg,
            this.lblTitle});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDoubleClick);
            this.toolStrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            this.toolStrip.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseMove);
            // 
            // toolStripDropDownMenu
            // 
            this.toolStripDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFacebook,
            this.btnTwitter,
            this.btnNews,
            this.toolStripSeparator12,
            this.tbbtnHelp,
            this.tbbtnSupport,
            this.tbbtnAbout,
            this.tbbtnDSGVO,
            this.tbsepChkUpdate,
            this.tbbtnChkUpdate,
            this.tbsepFunc1,
            this.toolStripButtonServiceStart,
            this.toolStripButtonServiceStop,
            this.toolStripSeparator2,
            this.toolStripMenuItemAutostart});
            resources.ApplyResources(this.toolStripDropDownMenu, "toolStripDropDownMenu");
            this.toolStripDropDownMenu.Name = "toolStripDropDownMenu";
            // 
            // btnFacebook
            // 
            this.btnFacebook.Name = "btnFacebook";
            resources.ApplyResources(this.btnFacebook, "btnFacebook");
            this.btnFacebook.Click += new System.EventHandler(this.btnFacebook_Click);
            // 
            // btnTwitter
            // 
            this.btnTwitter.Name = "btnTwitter";
            resources.ApplyResources(this.btnTwitter, "btnTwitter");
            this.btnTwitter.Click += new System.EventHandler(this.btnTwitter_Click);
            // 
            // btnNews
            // 
            this.btnNews.Name = "btnNews";
            resources.ApplyResources(this.btnNews, "btnNews");
            this.btnNews.Click += new System.EventHandler(this.btnNews_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // tbbtnHelp
            // 
            resources.ApplyResources(this.tbbtnHelp, "tbbtnHelp");
            this.tbbtnHelp.Name = "tbbtnHelp";
            this.tbbtnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // tbbtnSupport
            // 
            resources.ApplyResources(this.tbbtnSupport, "tbbtnSupport");
            this.tbbtnSupport.Name = "tbbtnSupport";
            this.tbbtnSupport.Click += new System.EventHandler(this.tbbtnSupport_Click);
            // 
            // tbbtnAbout
            // 
            resources.ApplyResources(this.tbbtnAbout, "tbbtnAbout");
            this.tbbtnAbout.Name = "tbbtnAbout";
            this.tbbtnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // tbbtnDSGVO
            // 
            resources.ApplyResources(this.tbbtnDSGVO, "tbbtnDSGVO");
            this.tbbtnDSGVO.Name = "tbbtnDSGVO";
            this.tbbtnDSGVO.Click += new System.EventHandler(this.tbbtnDSGVO_Click);
            // 
            // tbsepChkUpdate
            // 
            this.tbsepChkUpdate.Name = "tbsepChkUpdate";
            resources.ApplyResources(this.tbsepChkUpdate, "tbsepChkUpdate");
            // 
            // tbbtnChkUpdate
            // 
            resources.ApplyResources(this.tbbtnChkUpdate, "tbbtnChkUpdate");
            this.tbbtnChkUpdate.Name = "tbbtnChkUpdate";
            this.tbbtnChkUpdate.Click += new System.EventHandler(this.btnChkUpdate_Click);
            // 
            // tbsepFunc1
            // 
            this.tbsepFunc1.Name = "tbsepFunc1";
            resources.ApplyResources(this.tbsepFunc1, "tbsepFunc1");
            // 
            // toolStripButtonServiceStart
            // 
            resources.ApplyResources(this.toolStripButtonServiceStart, "toolStripButtonServiceStart");
            this.toolStripButtonServiceStart.Name = "toolStripButtonServiceStart";
            this.toolStripButtonServiceStart.Click += new System.EventHandler(this.toolStripButtonService_Click);
            // 
            // toolStripButtonServiceStop
            // 
            resources.ApplyResources(this.toolStripButtonServiceStop, "toolStripButtonServiceStop");
            this.toolStripButtonServiceStop.Name = "toolStripButtonServiceStop";
            this.toolStripButtonServiceStop.Click += new System.EventHandler(this.toolStripButtonService_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripMenuItemAutostart
            // 
            resources.ApplyResources(this.toolStripMenuItemAutostart, "toolStripMenuItemAutostart");
            this.toolStripMenuItemAutostart.Name = "toolStripMenuItemAutostart";
            this.toolStripMenuItemAutostart.Click += new System.EventHandler(this.toolStripMenuItemAutostart_Click);
            // 
            // btnClose
            // 
            this.btnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClose.AutoToolTip = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnClose.Margin = new System.Windows.Forms.Padding(0, 1, 10, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMaximize
            // 
            this.btnMaximize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMaximize.AutoToolTip = false;
            this.btnMaximize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnMaximize, "btnMaximize");
            this.btnMaximize.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.Click += new System.EventHandler(this.btnMaximize_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnMinimize.AutoToolTip = false;
            this.btnMinimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnMinimize, "btnMinimize");
            this.btnMinimize.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // tsSepSystem
            // 
            this.tsSepSystem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.tsSepSystem, "tsSepSystem");
            this.tsSepSystem.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.tsSepSystem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsSepSystem.Name = "tsSepSystem";
            // 
            // tbbtnRunAsUser
            // 
            this.tbbtnRunAsUser.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnRunAsUser.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnRunAsUser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnRunAsUser, "tbbtnRunAsUser");
            this.tbbtnRunAsUser.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnRunAsUser.Name = "tbbtnRunAsUser";
            this.tbbtnRunAsUser.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.tbbtnRunAsUser.Click += new System.EventHandler(this.tbbtnRunAsUser_Click);
            // 
            // tbbtnRunAsAdmin
            // 
            this.tbbtnRunAsAdmin.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnRunAsAdmin.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnRunAsAdmin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnRunAsAdmin, "tbbtnRunAsAdmin");
            this.tbbtnRunAsAdmin.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnRunAsAdmin.Name = "tbbtnRunAsAdmin";
            this.tbbtnRunAsAdmin.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.tbbtnRunAsAdmin.Click += new System.EventHandler(this.btnAdminCall_Click);
            // 
            // tbbtnUpdate
            // 
            this.tbbtnUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbbtnUpdate.BackColor = System.Drawing.Color.Transparent;
            this.tbbtnUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbtnUpdate, "tbbtnUpdate");
            this.tbbtnUpdate.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.tbbtnUpdate.Name = "tbbtnUpdate";
            this.tbbtnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnReg
            // 
            this.btnReg.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnReg.BackColor = System.Drawing.Color.Transparent;
            this.btnReg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnReg, "btnReg");
            this.btnReg.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
            this.btnReg.Name = "btnReg";
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblTitle.Name = "lblTitle";
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseMove);
            this.lblTitle.DoubleClick += new System.EventHandler(this.lblTitle_DoubleClick);
            this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseDown);
            // 
            // pnlCryptBoxCurFolder
            // 
            resources.ApplyResources(this.pnlCryptBoxCurFolder, "pnlCryptBoxCurFolder");
            this.pnlCryptBoxCurFolder.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCryptBoxCurFolder.Controls.Add(this.btnBoxCurFolder);
            this.pnlCryptBoxCurFolder.Controls.Add(this.lblCurPath);
            this.pnlCryptBoxCurFolder.Name = "pnlCryptBoxCurFolder";
            // 
            // btnBoxCurFolder
            // 
            this.btnBoxCurFolder.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.btnBoxCurFolder, "btnBoxCurFolder");
            this.btnBoxCurFolder.Name = "btnBoxCurFolder";
            this.btnBoxCurFolder.UseVisualStyleBackColor = true;
            this.btnBoxCurFolder.MouseLeave += new System.EventHandler(this.btnBoxCurFolder_MouseLeave);
            this.btnBoxCurFolder.Click += new System.EventHandler(this.btnBoxCurFolder_Click);
            this.btnBoxCurFolder.MouseHover += new System.EventHandler(this.btnBoxCurFolder_MouseHover);
            // 
            // lblCurPath
            // 
            resources.ApplyResources(this.lblCurPath, "lblCurPath");
            this.lblCurPath.BackColor = System.Drawing.Color.OldLace;
            this.lblCurPath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCurPath.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblCurPath.Name = "lblCurPath";
            this.lblCurPath.DoubleClick += new System.EventHandler(this.lblCryptBoxInfo_DoubleClick);
            // 
            // pnlCryptBoxInfo
            // 
            resources.ApplyResources(this.pnlCryptBoxInfo, "pnlCryptBoxInfo");
            this.pnlCryptBoxInfo.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCryptBoxInfo.Controls.Add(this.btnCancelProgress);
            this.pnlCryptBoxInfo.Controls.Add(this.lblProgressInfo);
            this.pnlCryptBoxInfo.Controls.Add(this.lblCryptBoxInfo);
            this.pnlCryptBoxInfo.Name = "pnlCryptBoxInfo";
            // 
            // btnCancelProgress
            // 
            this.btnCancelProgress.ForeColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.btnCancelProgress, "btnCancelProgress");
            this.btnCancelProgress.Name = "btnCancelProgress";
            this.btnCancelProgress.UseVisualStyleBackColor = true;
            this.btnCancelProgress.MouseLeave += new System.EventHandler(this.btnBoxCurFolder_MouseLeave);
            this.btnCancelProgress.Click += new System.EventHandler(this.btnCancelProgress_Click);
            this.btnCancelProgress.MouseHover += new System.EventHandler(this.btnBoxCurFolder_MouseHover);
            // 
            // lblProgressInfo
            // 
            this.lblProgressInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.lblProgressInfo, "lblProgressInfo");
            this.lblProgressInfo.Name = "lblProgressInfo";
            // 
            // lblCryptBoxInfo
            // 
            resources.ApplyResources(this.lblCryptBoxInfo, "lblCryptBoxInfo");
            this.lblCryptBoxInfo.AutoEllipsis = true;
            this.lblCryptBoxInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblCryptBoxInfo.Name = "lblCryptBoxInfo";
            this.lblCryptBoxInfo.DoubleClick += new System.EventHandler(this.lblCryptBoxInfo_DoubleClick);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // tmrCheckCloseEvent
            // 
            this.tmrCheckCloseEvent.Enabled = true;
            this.tmrCheckCloseEvent.Interval = 1000;
            this.tmrCheckCloseEvent.Tick += new System.EventHandler(this.tmrCheckCloseEvent_Tick);
            // 
            // TfrmCryptBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlButton);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TfrmCryptBox";
            this.Deactivate += new System.EventHandler(this.TfrmCryptBox_Deactivate);
            this.Load += new System.EventHandler(this.TfrmCryptBox_Load);
            this.SizeChanged += new System.EventHandler(this.TfrmCryptBox_SizeChanged);
            this.Shown += new System.EventHandler(this.TfrmCryptBox_Shown);
            this.Activated += new EventHandler(TfrmCryptBox_Activated);
            this.VisibleChanged += new EventHandler(TfrmCryptBox_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(TfrmCryptBox_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(TfrmCryptBox_FormClosing);
            this.Resize += new System.EventHandler(this.TfrmCryptBox_Resize);
            pnlMain.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.pnlRight.PerformLayout();
            this.toolStripLV.ResumeLayout(false);
            this.toolStripLV.PerformLayout();
            this.contextMenuStripCryptBox.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.toolStripTV.ResumeLayout(false);
            this.toolStripTV.PerformLayout();
            this.pnlInfo.ResumeLayout(false);
            this.contextMenuStripTray.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.pnlCryptBoxCurFolder.ResumeLayout(false);
            this.pnlCryptBoxCurFolder.PerformLayout();
            this.pnlCryptBoxInfo.ResumeLayout(false);
            this.pnlCryptBoxInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        # endregion
    }
}
