/*
 * Implements IDisposable for a settings item. Dispose passes the inherited pAPMTVProp pointer,
 * with size 280, to Module1.delete.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TABYCryptMailSettingItem : tag_TABYCryptMailSettingItem, IDisposable
{
	private unsafe void  FreeCryptMailProperties()
	{
		if (pAPMTVProp != null)
		{
			Module1.delete(pAPMTVProp, 280ul);
		}
		// The field is nulled so that a second Dispose call skips the delete.
		pAPMTVProp = null;
	}

	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeCryptMailProperties();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
