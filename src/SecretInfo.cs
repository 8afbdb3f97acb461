/*
 * Hashes strings with MD5 and converts text to and from Base64, treating every string as UTF-8
 * bytes.
 */
using System;
using System.Linq;
using System.Text;

public class SecretInfo
{
    #region md5 base64
    public static string ToMd5(string str)
    {
        byte[] data = Encoding.UTF8.GetBytes(str);
        System.Security.Cryptography.MD5 provider =
        new System.Security.Cryptography.MD5CryptoServiceProvider();

        byte[] g = provider.ComputeHash(data);
        string gs = BitConverter.ToString(g);
        // BitConverter gives "AB-CD-…"; removing the dashes and lowering the case yields the
        // 32-character lowercase hex digest of the 16 hash bytes.
        string gg = gs.Replace("-", string.Empty).ToLower();
        return gg;
    }

    public static string ToBase64(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        return Convert.ToBase64String(bytes);
    }

    public static string FromBase64(string text)
    {

        //只要包含%的字符串说明已经转码
        if (text.Contains("%"))
        {
            return System.Uri.UnescapeDataString(text);
        }

        // Throws FormatException for input that is not valid Base64; a null text throws earlier,
        // at the Contains call.
        byte[] bytes = Convert.FromBase64String(text);
        return Encoding.UTF8.GetString(bytes);
    }
    #endregion
}
