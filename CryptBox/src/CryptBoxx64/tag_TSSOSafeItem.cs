/*
 * Pairs validity or allocation flags with unmanaged pointers to logon, settings and folder
 * records, and sorts ListView rows by one column. ListViewItemComparer keeps the column, data kind
 * and sort order that its constructor sets. Compare reads each row's text in that column, compares
 * it as text, a date or a number, and flips the sign for descending order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CryptBoxx64
{
    /// <summary>
    /// Each holder class below keeps only a flag and a raw pointer; the pointed-to memory is
    /// neither allocated nor freed here.
    /// </summary>
    public class tag_TSSOSafeItem
    {
        public bool bValid;
        public unsafe TAPMLogonSAFE* pAPMLogonSAFE;
    }
    public class tag_TABYLogonAccountsItem
    {
        public bool bValid;
        public unsafe TAPMLogonAccounts* pAPMLogonAccounts;
    }
    public class tag_TABYCryptMailSettingItem
    {
        public bool bValid;
        public unsafe TAPMTVProp* pAPMTVProp;
    }
    public class tag_TABYSymmSettingItem
    {
        public bool bValid;
        public unsafe TAPMTVProp* pAPMTVProp;
    }
    public class tag_TABYWipeInternetItem
    {
        public bool bValid;
        public unsafe TAPMInternetSettings* pAPMWipeInternetSettings;
    }
    public class tag_TSSOItem
    {
        public bool bAlloced;
        public unsafe TLSSingleSignOnINI* pLSSingleSignOnINI;
    }
    /// <summary>
    /// A tree node's item: pCrypttem holds the folder's path.
    /// </summary>
    public class tag_TCryptBoxItem
    {
        public bool bValid;
        public unsafe PCrypttem* pCrypttem;
    }



    partial class ListViewItemComparer : IComparer
    {
        private int m_col; //column number to sort on 
        private UInt32 m_dwType; //what data type
        private SortOrder m_sorting; //sort descending or sort ascending

        public ListViewItemComparer(int column, SortOrder sorting, UInt32 dwType)
        {
            m_col = column;
            m_dwType = dwType;
            m_sorting = sorting;
        }

        /// <summary>
        /// True gives ascending order and false gives descending.
        /// </summary>
        public ListViewItemComparer(int column, bool bSorting, UInt32 dwType)
        {
            m_col = column;
            m_dwType = dwType;
            if (bSorting)
            {
                m_sorting = SortOrder.Ascending;
            }
            else
            {
                m_sorting = SortOrder.Descending;
            }
        }

        /// <summary>
        /// Kind 1 means case-insensitive text comparison.
        /// </summary>
        public ListViewItemComparer(int column, bool bSorting)
        {
            m_col = column;
            m_dwType = 1u;
            if (bSorting)
            {
                m_sorting = SortOrder.Ascending;
            }
            else
            {
                m_sorting = SortOrder.Descending;
            }
        }

        public ListViewItemComparer(System.Windows.Forms.SortOrder sorting)
        {
            m_col = 0;
            m_dwType = 1u;
            m_sorting = sorting;
        }

        /// <summary>
        /// Compares the column's text by kind: 1 text (case-insensitive), 2 date, 3 the number
        /// that the text shows (an empty text comes first). Descending reverses the result.
        /// </summary>
        public int Compare(object x, object y)
        {
            string sX = GetText(x), sY = GetText(y);
            int iRet;
            if (m_dwType == 2)
            {
                DateTime dtX, dtY;
                // Text that fails to parse leaves DateTime.MinValue, so such rows sort before
                // every real date in ascending order.
                DateTime.TryParse(sX, out dtX);
                DateTime.TryParse(sY, out dtY);
                iRet = DateTime.Compare(dtX, dtY);
            }
            else if (m_dwType == 3)
            {
                iRet = GetNumber(sX).CompareTo(GetNumber(sY));
            }
            else
            {
                iRet = String.Compare(sX, sY, StringComparison.CurrentCultureIgnoreCase);
            }
            // Negating the result reverses the order without changing the comparisons above.
            return (m_sorting == SortOrder.Descending) ? -iRet : iRet;
        }

        private string GetText(object o)
        {
            ListViewItem lvi = (ListViewItem)o;
            // A row with fewer subitems than the column index compares as empty text.
            return (m_col < lvi.SubItems.Count) ? lvi.SubItems[m_col].Text : "";
        }

        private static long GetNumber(string s)
        {
            long l;
            // Only the digit characters are kept and joined, so "1,234 KB" gives 1234 and "-5"
            // gives 5. Signs and decimal points are dropped, so "2.5" gives 25. Text with no
            // digits, or with more digits than a long can hold, gives -1.
            return long.TryParse(new string(Array.FindAll(s.ToCharArray(), Char.IsDigit)), out l) ? l : -1;
        }
    }


}
