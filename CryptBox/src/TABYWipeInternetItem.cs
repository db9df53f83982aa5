/*
 * Dispose passes the inherited pAPMWipeInternetSettings pointer and the size 268 to
 * Module1.delete, then clears it.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TABYWipeInternetItem : tag_TABYWipeInternetItem, IDisposable
{
	private unsafe void  FreeWipeInternetSettings()
	{
		if (pAPMWipeInternetSettings != null)
		{
			Module1.delete(pAPMWipeInternetSettings, 268ul);
		}
		// The field is cleared even when it is already null, so later calls find nothing to
		// delete.
		pAPMWipeInternetSettings = null;
	}

	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeWipeInternetSettings();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
