/*
 * Dispose hands the inherited pAPMTVProp pointer, sized 280, to Module1.delete and then nulls the
 * field.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TABYSymmSettingItem : tag_TABYSymmSettingItem, IDisposable
{
	private unsafe void  FreeSymmetricProperties()
	{
		if (pAPMTVProp != null)
		{
			Module1.delete(pAPMTVProp, 280ul);
		}
		pAPMTVProp = null;
	}

	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeSymmetricProperties();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		// Tells the GC to skip any finalizer for this object once the block has been handled.
		GC.SuppressFinalize(this);
	}
}
