/*
 * Dispose passes the inherited pAPMLogonAccounts pointer and the size 4344 to Module1.delete, then
 * clears the field.
 */
using System;
using System.Runtime.InteropServices;
using CryptBoxx64;

public class TABYLogonAccountsItem : tag_TABYLogonAccountsItem, IDisposable
{
	private unsafe void  FreeLogonAccounts()
	{
		if (pAPMLogonAccounts != null)
		{
			Module1.delete(pAPMLogonAccounts, 4344ul);
		}
		pAPMLogonAccounts = null;
	}

	/// <summary>
	/// When disposing is false, nothing is released; only the true path frees the block.
	/// </summary>
	protected virtual void  Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			FreeLogonAccounts();
		}
	}
	public void  Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
