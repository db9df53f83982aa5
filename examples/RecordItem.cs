// Creates a native record with Module1.LSAlloc, wraps it in a record item and disposes it: the item
// frees its record once and forgets it.
using System;

unsafe class RecordItem
{
    static void Main()
    {
        TSSOSafeItem item = new TSSOSafeItem();
        item.pAPMLogonSAFE = (TAPMLogonSAFE*)Module1.LSAlloc((uint)sizeof(TAPMLogonSAFE));
        item.bValid = true;
        Console.WriteLine("record of " + sizeof(TAPMLogonSAFE) + " bytes at 0x" + ((IntPtr)item.pAPMLogonSAFE).ToString("x"));
        item.Dispose();
        Console.WriteLine("after Dispose the record pointer is " + ((item.pAPMLogonSAFE == null) ? "cleared" : "still set"));
        item.Dispose();
        Console.WriteLine("a second Dispose frees nothing");
    }
}
