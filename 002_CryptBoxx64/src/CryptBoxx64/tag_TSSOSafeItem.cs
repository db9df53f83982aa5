using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CryptBoxx64
{
    /// <summary>
    /// Holds a raw pointer to a native logon record; bValid records whether pAPMLogonSAFE may be
    /// read.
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
        /// Same as the SortOrder overload except the order comes as a flag: true sorts ascending,
        /// false descending, so SortOrder.None can't be chosen here.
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
        /// Column-only overload: data type is fixed at 1u, and true maps to Ascending, false to
        /// Descending.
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

        /// <summary>
        /// Sorts column 0 with data type 1u; the order is kept as passed and may be SortOrder.None.
        /// </summary>
        public ListViewItemComparer(System.Windows.Forms.SortOrder sorting)
        {
            m_col = 0;
            m_dwType = 1u;
            m_sorting = sorting;
        }
    }


}
