/*
 * Tests small building blocks: the list view's sort comparer, the allocated string list and
 * case-insensitive compare, how the items holding records free them, and the size and offset of
 * two records. Row builds a four-column item ordered name, size, type, modified.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CryptBox;
using CryptBoxx64;
using Xunit;

public unsafe class RulesTests
{
    static ListViewItem Row(string sName, string sSize, string sDate)
    {
        return new ListViewItem(new[] { sName, sSize, "File", sDate });
    }

    [Fact]
    public void ComparerSortsByTheColumnsKindAndReversesForDescending()
    {
        ListViewItem a = Row("alpha", "9 KB", "1/2/2020 10:00 AM"), b = Row("Beta", "10 KB", "1/1/2021 9:00 AM"), dir = Row("Docs", "", "1/1/2019 9:00 AM");
        // Kind 1 compares text without case: alpha comes before Beta ascending, after it
        // descending, and is equal to ALPHA.
        Assert.True(new ListViewItemComparer(0, true, 1u).Compare(a, b) < 0);
        Assert.True(new ListViewItemComparer(0, false, 1u).Compare(a, b) > 0);
        Assert.Equal(0, new ListViewItemComparer(0, true, 1u).Compare(a, Row("ALPHA", "", "")));
        // 9 KB before 10 KB, though "10" sorts first as text; a folder's empty size comes first.
        Assert.True(new ListViewItemComparer(1, true, 3u).Compare(a, b) < 0);
        Assert.True(new ListViewItemComparer(1, true, 3u).Compare(dir, a) < 0);
        // On the date column with kind 2, the 2021 row sorts after the 2020 row, and descending
        // order flips that.
        Assert.True(new ListViewItemComparer(3, true, 2u).Compare(b, a) > 0);
        Assert.True(new ListViewItemComparer(3, false, 2u).Compare(b, a) < 0);
    }

    [Fact]
    public void ListReadsNoFurtherThanItsItemsAndComparesWithoutCase()
    {
        TLSList* pList = (TLSList*)Module1.LSAlloc((uint)sizeof(TLSList));
        for (int i = 0; i < 20; i++)
            Module1.LSListAdd(pList, Module1.LSAllocString("Item" + i));
        // Twenty strings were added, so index 19 is the last one.
        Assert.Equal(20u, Module1.LSListCount(pList));
        Assert.Equal("Item19", Module1.GetString(Module1.LSListItem(pList, 19)));
        TfrmCryptBox frm = new TfrmCryptBox();
        // Both lookups return null for an index one past the end and for -1.
        Assert.True(frm.GetExplorerItem(pList, 20) == null);
        Assert.True(frm.GetCrypttem(pList, -1) == null);
        // _stricmp ignores case, so paths that differ only in case compare as equal.
        Assert.Equal(0, Module1._stricmp(Module1.LSAllocString("/Box/Docs"), Module1.LSAllocString("/box/DOCS")));
        Assert.True(Module1._stricmp(Module1.LSAllocString("/box/a"), Module1.LSAllocString("/box/b")) < 0);
        Module1.LSListClear(pList, true);
        Assert.Equal(0u, Module1.LSListCount(pList));
        Module1.LSFree(pList);
        frm.Dispose();
    }

    [Fact]
    public void RecordItemsFreeTheirRecordOnceAndOnlyWhenTheyOwnIt()
    {
        TSSOSafeItem safe = new TSSOSafeItem { pAPMLogonSAFE = (TAPMLogonSAFE*)Module1.LSAlloc((uint)sizeof(TAPMLogonSAFE)) };
        // A second Dispose must not free the record again; the pointer is already null after the
        // first.
        safe.Dispose();
        safe.Dispose();
        Assert.True(safe.pAPMLogonSAFE == null);
        TLSSingleSignOnINI* pIni = (TLSSingleSignOnINI*)Module1.LSAlloc(4548);
        // With bAlloced false the item does not own the record, so Dispose only clears its
        // pointer.
        TSSOItem sso = new TSSOItem { pLSSingleSignOnINI = pIni, bAlloced = false };
        sso.Dispose();
        Assert.True(sso.pLSSingleSignOnINI == null);
        // Not its own: the record is still there for its owner.
        ((byte*)pIni)[4547] = 7;
        Module1.delete(pIni, 4548);
        // Pins the record size used by the raw allocation above, and a field offset in another
        // record.
        Assert.Equal(4548, sizeof(TLSSingleSignOnINI));
        Assert.Equal(777, (int)Marshal.OffsetOf(typeof(PCrypttem), "abyCryptFile"));
    }
}
