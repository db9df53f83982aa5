/*
 * Backs the form's native records with zeroed unmanaged memory, growable pointer lists and
 * zero-terminated UTF-8 strings, keeps the settings in an ini file, and runs the box's crypto. A
 * password and a salt derive a 64-byte key through PBKDF2 with SHA-256. Its first half wraps the
 * random 32-byte master key in the key file, and its second half is stored there as the password
 * check. Unlocking copies the unwrapped master key into the session and sets bKeyValid. Each box
 * file is then AES-encrypted with that master key and its own IV. The password dialog chooses its
 * entries from whether a key file exists and hands them to DoApplyPassword, which unlocks the box,
 * creates a key or rewraps it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

// The native half of CryptBox: the records' memory, lists and strings, the settings, the box's
// crypto and the password dialog. The part that stands in for the maker's LS library is in stubs/.
public static unsafe partial class Module1
{
    public const int MAX_PATH = 1024;
    public const uint SYMM_AES = 1;
    public const string KEY_FILE = ".cryptbox.key";

    /// <summary>
    /// Every byte is zeroed, so a new record or list starts with null pointers, zero counts and
    /// empty strings. LSFree releases the block.
    /// </summary>
    public static void* LSAlloc(uint cb)
    {
        byte* p = (byte*)Marshal.AllocHGlobal((IntPtr)cb);
        for (uint i = 0; i < cb; i++)
            p[i] = 0;
        return p;
    }

    public static void LSFree(void* p)
    {
        // Null is accepted, so freeing a list that never grew, or a record that was never
        // allocated, does nothing.
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    public static void delete(void* p, ulong cb)
    {
        // Goes through LSFree, so a null record is ignored.
        LSFree(p);
    }

    public static uint LSListCount(TLSList* pList)
    {
        // A null list counts as empty.
        return (pList != null) ? pList->dwCount : 0;
    }

    // Null past the end of the list.
    public static void* LSListItem(TLSList* pList, uint i)
    {
        // A null list also gives null.
        return ((pList != null) && (i < pList->dwCount)) ? pList->ppItems[i] : null;
    }

    public static void LSListAdd(TLSList* pList, void* pItem)
    {
        // Growth runs 0, 16, 48, 112 slots. The new array comes zeroed from LSAlloc, the pointers
        // are copied over and the old array is freed; on the first add that old array is null.
        // Unlike LSListCount, this method needs a list that is not null.
        if (pList->dwCount == pList->dwCapacity)
        {
            pList->dwCapacity = (pList->dwCapacity * 2) + 16;
            void** ppItems = (void**)LSAlloc(pList->dwCapacity * (uint)sizeof(void*));
            for (uint i = 0; i < pList->dwCount; i++)
                ppItems[i] = pList->ppItems[i];
            LSFree(pList->ppItems);
            pList->ppItems = ppItems;
        }
        pList->ppItems[pList->dwCount++] = pItem;
    }

    public static void LSListClear(TLSList* pList, bool bFreeItems)
    {
        // Items are freed only with bFreeItems; otherwise whoever put them in still owns them. The
        // array is always freed and the fields zeroed, so LSListAdd can fill the list again.
        for (uint i = 0; bFreeItems && (i < pList->dwCount); i++)
            LSFree(pList->ppItems[i]);
        LSFree(pList->ppItems);
        pList->ppItems = null;
        pList->dwCount = pList->dwCapacity = 0;
    }

    public static int _stricmp(sbyte* a, sbyte* b)
    {
        // Stops at the first pair that differs after lowering, or where both strings end together.
        // Each byte is taken as one character. Example: "Abc" against "abd" gives 'c' - 'd' = -1,
        // and a string that ends first gives a negative result.
        for (; ; a++, b++)
        {
            int ca = char.ToLowerInvariant((char)(byte)*a), cb = char.ToLowerInvariant((char)(byte)*b);
            if ((ca != cb) || (ca == 0))
                return ca - cb;
        }
    }

    public static string GetString(void* p)
    {
        if (p == null)
            return null;
        int iLen = 0;
        // The bytes up to the terminator, without it, are decoded as UTF-8.
        while (((byte*)p)[iLen] != 0)
            iLen++;
        return new string((sbyte*)p, 0, iLen, Encoding.UTF8);
    }

    public static void SetString(void* p, int cb, string s)
    {
        // Null is written as an empty string.
        byte[] aby = Encoding.UTF8.GetBytes(s ?? "");
        // Leaves room for the terminator: with cb 1024 at most 1023 bytes are copied, and the zero
        // byte is always written after them.
        int iLen = Math.Min(aby.Length, cb - 1);
        Marshal.Copy(aby, 0, (IntPtr)p, iLen);
        ((byte*)p)[iLen] = 0;
    }

    public static sbyte* LSAllocString(string s)
    {
        // The extra byte is for the terminator, so SetString copies the whole string.
        int cb = Encoding.UTF8.GetByteCount(s) + 1;
        sbyte* p = (sbyte*)LSAlloc((uint)cb);
        SetString(p, cb, s);
        return p;
    }

    // ---- Settings: CryptBox.ini, key=value, in <ApplicationData>/CryptBox ----

    public static string GetSettingsFolder()
    {
        // Creates the folder when it is missing, on every call, so callers can write into it
        // directly.
        return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CryptBox")).FullName;
    }

    public static void DoSetDefaultSettings(TCryptBox* pCryptBox)
    {
        // Defaults: the box in Documents/CryptBox, no auto-crypt folder, and the update address as
        // a file URI to update.txt beside the program.
        SetString(pCryptBox->abyBoxFolder, MAX_PATH, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CryptBox"));
        SetString(pCryptBox->abyAutoCryptFolder, MAX_PATH, "");
        SetString(pCryptBox->abyUpdateURL, MAX_PATH, new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.txt")).AbsoluteUri);
    }

    // Returns the tray mode, bDefTrayMode when the settings do not hold one.
    public static bool DoReadSettings(TCryptBox* pCryptBox, bool bDefTrayMode)
    {
        // Defaults come first, so any key missing from the file keeps its default.
        DoSetDefaultSettings(pCryptBox);
        Dictionary<string, string> settings = new Dictionary<string, string>();
        string sFile = Path.Combine(GetSettingsFolder(), "CryptBox.ini");
        foreach (string sLine in File.Exists(sFile) ? File.ReadAllLines(sFile) : new string[0])
        {
            int i = sLine.IndexOf('=');
            if ((i > 0) && (i < sLine.Length - 1))
                settings[sLine.Substring(0, i)] = sLine.Substring(i + 1);
        }
        string s;
        if (settings.TryGetValue("BoxFolder", out s))
            SetString(pCryptBox->abyBoxFolder, MAX_PATH, s);
        if (settings.TryGetValue("AutoCryptFolder", out s))
            SetString(pCryptBox->abyAutoCryptFolder, MAX_PATH, s);
        if (settings.TryGetValue("UpdateURL", out s))
            SetString(pCryptBox->abyUpdateURL, MAX_PATH, s);
        // TryParse stores 0 when the key is missing or does not hold a number.
        int.TryParse(settings.TryGetValue("Left", out s) ? s : "", out pCryptBox->iLeft);
        int.TryParse(settings.TryGetValue("Top", out s) ? s : "", out pCryptBox->iTop);
        int.TryParse(settings.TryGetValue("Width", out s) ? s : "", out pCryptBox->iWidth);
        int.TryParse(settings.TryGetValue("Height", out s) ? s : "", out pCryptBox->iHeight);
        // Only the text "1" means tray mode; any other stored value gives false.
        pCryptBox->bTrayMode = settings.TryGetValue("TrayMode", out s) ? (s == "1") : bDefTrayMode;
        return pCryptBox->bTrayMode;
    }

    public static void DoWriteSettings(TCryptBox* pCryptBox)
    {
        // All eight keys are written each time, replacing the whole file.
        File.WriteAllLines(Path.Combine(GetSettingsFolder(), "CryptBox.ini"), new string[] {
            "BoxFolder=" + GetString(pCryptBox->abyBoxFolder),
            "AutoCryptFolder=" + GetString(pCryptBox->abyAutoCryptFolder),
            "UpdateURL=" + GetString(pCryptBox->abyUpdateURL),
            "Left=" + pCryptBox->iLeft, "Top=" + pCryptBox->iTop,
            "Width=" + pCryptBox->iWidth, "Height=" + pCryptBox->iHeight,
            "TrayMode=" + (pCryptBox->bTrayMode ? "1" : "0") });
    }

    public static void DoSaveSettings(TCryptBox* pCryptBox, bool bTrayMode)
    {
        pCryptBox->bTrayMode = bTrayMode;
        DoWriteSettings(pCryptBox);
    }

    // ---- The box's crypto ----

    // The key file: salt (16), password check (32), IV (16), the wrapped master key (48).
    public static string GetKeyFile(TCryptBox* pCryptBox)
    {
        return Path.Combine(GetString(pCryptBox->abyBoxFolder), KEY_FILE);
    }

    private static byte[] DoDeriveKey(string sPassword, byte[] abySalt)
    {
        // Runs 50000 iterations. Bytes 0 to 31 become the AES key, since DoCreateAes takes the
        // first 32; bytes 32 to 63 are the password check.
        using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(sPassword, abySalt, 50000, HashAlgorithmName.SHA256))
            return kdf.GetBytes(64);
    }

    private static Aes DoCreateAes(byte* pKey)
    {
        // The key is 32 bytes, so this is AES-256. Mode and padding keep the library defaults, CBC
        // and PKCS7, so the 32-byte master key wraps to 48 bytes.
        byte[] abyKey = new byte[32];
        Marshal.Copy((IntPtr)pKey, abyKey, 0, 32);
        Aes aes = Aes.Create();
        aes.Key = abyKey;
        return aes;
    }

    // Leaves the session as it is when the password is wrong.
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool DoUnlockBox(TLSCryptAPI* pLSCryptAPI, string sPassword)
    {
        // The key file must exist, or File.OpenRead throws. GetPasswordLabels sends a box without
        // one down the new-box path.
        using (BinaryReader br = new BinaryReader(File.OpenRead(GetKeyFile(pLSCryptAPI->pCryptBox))))
        {
            byte[] abyKey = DoDeriveKey(sPassword, br.ReadBytes(16));
            byte[] abyCheck = br.ReadBytes(32);
            // The second half of the derived key must match the stored check. On a mismatch the
            // method returns before the master key or bKeyValid changes.
            for (int i = 0; i < 32; i++)
            {
                if (abyKey[32 + i] != abyCheck[i])
                    return false;
            }
            fixed (byte* pKey = abyKey)
            using (Aes aes = DoCreateAes(pKey))
            {
                aes.IV = br.ReadBytes(16);
                byte[] abyWrapped = br.ReadBytes(48);
                // Decryption strips the padding, leaving exactly the 32 master-key bytes, which go
                // into the session.
                Marshal.Copy(aes.CreateDecryptor().TransformFinalBlock(abyWrapped, 0, 48), 0, (IntPtr)pLSCryptAPI->abyMasterKey, 32);
            }
        }
        pLSCryptAPI->bKeyValid = true;
        return true;
    }

    // Wraps the session's master key with a key from the password; only the key file changes.
    public static void DoWriteKeyFile(TLSCryptAPI* pLSCryptAPI, string sPassword)
    {
        // A fresh salt each time, so rewrapping under the same password still gives a different
        // key file.
        byte[] abySalt = new byte[16];
        byte[] abyMaster = new byte[32];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            rng.GetBytes(abySalt);
        byte[] abyKey = DoDeriveKey(sPassword, abySalt);
        Marshal.Copy((IntPtr)pLSCryptAPI->abyMasterKey, abyMaster, 0, 32);
        fixed (byte* pKey = abyKey)
        using (Aes aes = DoCreateAes(pKey))
        using (BinaryWriter bw = new BinaryWriter(File.Create(GetKeyFile(pLSCryptAPI->pCryptBox))))
        {
            bw.Write(abySalt);
            bw.Write(abyKey, 32, 32);
            // The random IV that Aes.Create provides is stored, so DoUnlockBox can unwrap with it.
            bw.Write(aes.IV);
            // The master key itself stays the same, so files already encrypted remain readable.
            bw.Write(aes.CreateEncryptor().TransformFinalBlock(abyMaster, 0, 32));
        }
    }

    // A file in the box: its own random IV (16), then the AES-256 encryption of its bytes.
    public static void DoEncryptFile(TLSCryptAPI* pLSCryptAPI, Stream src, string sDst)
    {
        // Needs an unlocked session, since the master key is the file key.
        using (Aes aes = DoCreateAes(pLSCryptAPI->abyMasterKey))
        using (FileStream fsOut = File.Create(sDst))
        {
            // The IV goes out in the clear ahead of the ciphertext, and DoDecryptFile reads it
            // back from there. src is read from its current position and is not closed here.
            fsOut.Write(aes.IV, 0, 16);
            // Disposing the CryptoStream writes the final padded block. A 5000-byte file therefore
            // becomes 16 + 5008 bytes.
            using (CryptoStream cs = new CryptoStream(fsOut, aes.CreateEncryptor(), CryptoStreamMode.Write))
                src.CopyTo(cs);
        }
    }

    public static void DoDecryptFile(TLSCryptAPI* pLSCryptAPI, string sSrc, string sDst)
    {
        using (Aes aes = DoCreateAes(pLSCryptAPI->abyMasterKey))
        using (FileStream fsIn = File.OpenRead(sSrc))
        using (FileStream fsOut = File.Create(sDst))
        {
            byte[] abyIV = new byte[16];
            // Reading the IV first leaves the stream at the start of the ciphertext for the
            // CryptoStream.
            fsIn.Read(abyIV, 0, 16);
            aes.IV = abyIV;
            using (CryptoStream cs = new CryptoStream(fsIn, aes.CreateDecryptor(), CryptoStreamMode.Read))
                cs.CopyTo(fsOut);
        }
    }

    // Starts a file or a link with the system's handler. Mono on Linux does not hand a document
    // to xdg-open itself, so that is asked when the plain start fails.
    public static void LSStartFile(string sFile)
    {
        try
        {
            System.Diagnostics.Process.Start(sFile);
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // The path is quoted so spaces survive. xdg-open is run directly, without the shell.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + sFile + "\"") { UseShellExecute = false });
        }
    }

    public static string GetTempFolder()
    {
        // This folder is not created here; DoDecryptToTemp creates what it needs.
        return Path.Combine(Path.GetTempPath(), "CryptBox");
    }

    // Decrypts a box file, or a box folder with its files, to the same place in the temporary folder.
    public static string DoDecryptToTemp(TLSCryptAPI* pLSCryptAPI, string sBoxPath)
    {
        // Takes the path relative to the box by cutting off the box folder's length and the
        // leading separator. Example: box /home/u/Box and /home/u/Box/Docs/a.txt give
        // <temp>/CryptBox/Docs/a.txt. sBoxPath must therefore lie inside the box folder.
        string sDst = Path.Combine(GetTempFolder(), sBoxPath.Substring(GetString(pLSCryptAPI->pCryptBox->abyBoxFolder).Length).TrimStart(Path.DirectorySeparatorChar));
        if (Directory.Exists(sBoxPath))
        {
            // Each file at any depth is decrypted by its own call, which works out its own target.
            // The folder is then created as well, so an empty folder still exists at the returned
            // path.
            foreach (string sFile in Directory.GetFiles(sBoxPath, "*", SearchOption.AllDirectories))
                DoDecryptToTemp(pLSCryptAPI, sFile);
            Directory.CreateDirectory(sDst);
        }
        else
        {
            // Creates the parent folders before the copy is written.
            Directory.CreateDirectory(Path.GetDirectoryName(sDst));
            DoDecryptFile(pLSCryptAPI, sBoxPath, sDst);
        }
        return sDst;
    }

    // Deletes every decrypted copy.
    public static void DoDeleteTempFolder(TCryptBox* pCryptBox)
    {
        // Deletes recursively; when nothing was decrypted there is no folder and nothing to
        // delete.
        if (Directory.Exists(GetTempFolder()))
            Directory.Delete(GetTempFolder(), true);
    }

    // ---- Files and the program's clipboard ----

    public static string DoGetFreeName(string sFolder, string sName)
    {
        string sPath = Path.Combine(sFolder, sName);
        // Taken names count up from 2: if a.txt exists the result is "a (2).txt", then "a
        // (3).txt". A folder of that name also counts as taken.
        for (int i = 2; File.Exists(sPath) || Directory.Exists(sPath); i++)
            sPath = Path.Combine(sFolder, Path.GetFileNameWithoutExtension(sName) + " (" + i + ")" + Path.GetExtension(sName));
        return sPath;
    }

    // Creates sDst and every subfolder of sSrc beneath it; returns the files of sSrc.
    public static string[] DoCreateFolders(string sSrc, string sDst)
    {
        // The file list is taken before any folder is made. Targets are built by joining strings:
        // sSrc "/a" and subfolder "/a/b/c" with sDst "/x" give "/x/b/c".
        string[] asFiles = Directory.GetFiles(sSrc, "*", SearchOption.AllDirectories);
        foreach (string sDir in Directory.GetDirectories(sSrc, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(sDst + sDir.Substring(sSrc.Length));
        // sDst is created even when sSrc has no subfolders.
        Directory.CreateDirectory(sDst);
        return asFiles;
    }

    public static void DoCopyFolder(string sSrc, string sDst)
    {
        foreach (string sFile in DoCreateFolders(sSrc, sDst))
            File.Copy(sFile, sDst + sFile.Substring(sSrc.Length));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSCanPaste(TZenritorTools* pZenritorTools)
    {
        return (pZenritorTools != null) && (LSListCount(pZenritorTools->pFileList) > 0);
    }

    // ---- Dialogs ----

    // A small form with one text box per label; null when cancelled.
    public static string[] LSInputDialog(string sCaption, string[] asLabels, bool bPassword)
    {
        using (Form dlg = new Form())
        {
            dlg.Text = sCaption;
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.StartPosition = FormStartPosition.CenterScreen;
            dlg.MinimizeBox = dlg.MaximizeBox = dlg.ShowInTaskbar = false;
            // Each row takes 30 pixels. With one label the client area is 380 by 80 and the
            // buttons sit at top 45.
            dlg.ClientSize = new System.Drawing.Size(380, 50 + 30 * asLabels.Length);
            TextBox[] atb = new TextBox[asLabels.Length];
            for (int i = 0; i < asLabels.Length; i++)
            {
                dlg.Controls.Add(new Label { Text = asLabels[i], Left = 10, Top = 13 + 30 * i, Width = 150 });
                // With bPassword set, every box is masked.
                atb[i] = new TextBox { Left = 165, Top = 10 + 30 * i, Width = 205, UseSystemPasswordChar = bPassword };
                dlg.Controls.Add(atb[i]);
            }
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 210, Top = 15 + 30 * asLabels.Length };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 295, Top = btnOK.Top };
            dlg.Controls.AddRange(new Control[] { btnOK, btnCancel });
            // Enter confirms the dialog and Esc cancels it.
            dlg.AcceptButton = btnOK;
            dlg.CancelButton = btnCancel;
            if (dlg.ShowDialog() != DialogResult.OK)
                return null;
            // The texts come back in label order.
            return Array.ConvertAll(atb, tb => tb.Text);
        }
    }

    // What the password dialog of dwKind asks: 1 unlocks (a new box asks twice), 4 changes it.
    public static string[] GetPasswordLabels(TLSOwner* pLSOwner, uint dwKind)
    {
        // Kind 4 asks for three entries. Any other kind depends only on whether the key file
        // exists.
        if (dwKind == 4)
            return new string[] { "Old password:", "New password:", "Repeat new password:" };
        if (!File.Exists(GetKeyFile(pLSOwner->pLSCryptAPI->pCryptBox)))
            return new string[] { "New password:", "Repeat password:" };
        return new string[] { "Password:" };
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool LSPasswordDialog(TLSOwner* pLSOwner, uint dwKind, sbyte* pCaption, [MarshalAs(UnmanagedType.U1)] bool bReserved, int iReserved1, int iReserved2)
    {
        string sCaption = GetString(pCaption);
        string[] asEntries = LSInputDialog(sCaption, GetPasswordLabels(pLSOwner, dwKind), true);
        // Cancel returns false and shows no message.
        if (asEntries == null)
            return false;
        string sError = DoApplyPassword(pLSOwner, dwKind, asEntries);
        if (sError != null)
            MessageBox.Show(sError, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return sError == null;
    }

    // The entries as GetPasswordLabels asks them; null when done, else what went wrong.
    public static string DoApplyPassword(TLSOwner* pLSOwner, uint dwKind, string[] asEntries)
    {
        TLSCryptAPI* pLSCryptAPI = pLSOwner->pLSCryptAPI;
        int iLast = asEntries.Length - 1;
        // Any empty entry is rejected before any key work is done.
        if (Array.IndexOf(asEntries, "") >= 0)
            return "Please enter the password.";
        // With two or more entries, the last two must match. This is checked before unlocking, so
        // a mismatch changes neither the session nor the key file. With one entry iLast is 0 and
        // nothing is compared.
        if ((iLast > 0) && (asEntries[iLast] != asEntries[iLast - 1]))
            return "The passwords are not equal.";
        // Two labels mean a new box. One label (unlock) or three (change) mean the first entry
        // must open the existing key file.
        if (GetPasswordLabels(pLSOwner, dwKind).Length != 2)
        {
            if (!DoUnlockBox(pLSCryptAPI, asEntries[0]))
                return "The password is wrong.";
        }
        else
        {
            // New box: a random master key that is valid at once.
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] abyMaster = new byte[32];
                rng.GetBytes(abyMaster);
                Marshal.Copy(abyMaster, 0, (IntPtr)pLSCryptAPI->abyMasterKey, 32);
            }
            pLSCryptAPI->bKeyValid = true;
        }
        // With two or three entries, the key file is written for the last entry. A plain unlock
        // writes nothing. Trace for kind 4 with "secret", "new pw", "new pw": unlock with
        // "secret", then rewrap the key under "new pw".
        if (iLast > 0)
            DoWriteKeyFile(pLSCryptAPI, asEntries[iLast]);
        return null;
    }
}
