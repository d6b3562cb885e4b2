// Stand-in for the ET99 USB dongle SDK (ET99_API) that Verify calls. No dongle is ever found here,
// so Verify.Echo fails and the program exits at its start; nothing can make it pass.
using System;

public static class ET99_API
{
    /// <summary>Result code of every call that needs a dongle: no dongle is present.</summary>
    public const uint ET_E_TOKEN_NOT_FOUND = 0xF0000001;

    public static uint et_FindToken(byte[] pid, out int count)
    {
        count = 0;
        return ET_E_TOKEN_NOT_FOUND;
    }

    public static uint et_OpenToken(ref IntPtr hHandle, byte[] pid, int index)
    {
        return ET_E_TOKEN_NOT_FOUND;
    }

    public static uint et_Verify(IntPtr hHandle, int flags, byte[] pin)
    {
        return ET_E_TOKEN_NOT_FOUND;
    }

    public static uint et_GetSN(IntPtr hHandle, byte[] sn)
    {
        return ET_E_TOKEN_NOT_FOUND;
    }

    /// <summary>Nothing was opened (a zero handle) closes without error; any other handle is unknown.</summary>
    public static uint et_CloseToken(IntPtr hHandle)
    {
        return hHandle == IntPtr.Zero ? 0 : ET_E_TOKEN_NOT_FOUND;
    }

    public static string ShowResultText(uint retVal)
    {
        return retVal == 0 ? "OK" : "0x" + retVal.ToString("X8") + ": dongle not found";
    }
}
