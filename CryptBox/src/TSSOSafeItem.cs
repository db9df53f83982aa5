/*
 * Dispose passes the inherited pAPMLogonSAFE pointer and the size 4624 to Module1.delete, then
 * nulls the field.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TSSOSafeItem : tag_TSSOSafeItem, IDisposable
{
	private unsafe void  FreeLogonSafe()
	{
		if (pAPMLogonSAFE != null)
		{
			Module1.delete(pAPMLogonSAFE, 4624ul);
		}
		// Nulling the field makes a repeated Dispose call skip the delete.
		pAPMLogonSAFE = null;
	}

	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeLogonSafe();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
