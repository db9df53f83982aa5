/*
 * Frees the item's native record through Module1.delete on Dispose and nulls the pointer, so a
 * second Dispose frees nothing.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TCryptBoxItem : tag_TCryptBoxItem, IDisposable
{
	private unsafe void  FreeCrypttem()
	{
		if (pCrypttem != null)
		{
			Module1.delete(pCrypttem, (ulong)sizeof(PCrypttem));
		}
		pCrypttem = null;
	}

	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeCrypttem();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
