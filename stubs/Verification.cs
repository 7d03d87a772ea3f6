// Stand-in for the maker's signature checks (InternalVerificationTool) and for the licence
// decryption (GroupdocsCrypt). No decoder is written: the licence resources stay hidden.
using System;
using Microsoft.Win32;

public static class InternalVerificationTool
{
    /// <summary>Whether the COM class with this CLSID is registered.</summary>
    public static bool CheckPredatorInternalSignatureOCX(string clsid)
    {
        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid))
            return key != null;
    }

    /// <summary>Whether a licence control was handed in.</summary>
    public static bool CheckLIcenseControl(object control, int flags)
    {
        return control != null;
    }
}

public static class GroupdocsCrypt
{
    public static byte[] EncryptDecryptLicense(byte[] data, byte[] key)
    {
        throw new NotSupportedException("The licence cannot be decrypted here.");
    }
}
