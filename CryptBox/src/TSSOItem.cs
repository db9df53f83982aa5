/*
 * Dispose releases the inherited pLSSingleSignOnINI block, with size 4548, and then clears the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TSSOItem : tag_TSSOItem, IDisposable
{
	private unsafe void  FreeSingleSignOnIni()
	{
		// The block goes to Module1.delete only when bAlloced is set; otherwise the pointer is
		// just dropped without a delete.
		if (pLSSingleSignOnINI != null && bAlloced)
		{
			Module1.delete(pLSSingleSignOnINI, 4548ul);
		}
		pLSSingleSignOnINI = null;
	}

	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeSingleSignOnIni();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
