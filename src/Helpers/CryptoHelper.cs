/*
 * Stores and checks passwords. New passwords go through Hashear, which produces a salted PBKDF2
 * hash tagged with a prefix. Verificar reads that prefix to choose between the hash check and the
 * older reversible AES form. EsHash lets AutenticarAsync tell when a stored value still needs
 * rehashing. Encriptar and Desencriptar are inverses of each other under the same fixed key, IV,
 * CBC mode and PKCS7 padding.
 */
using System.Security.Cryptography;
using System.Text;

namespace Asistencia.Helpers;

public static class CryptoHelper
{
    // Passwords saved before they were hashed are AES-encrypted with this key and IV; the two are
    // kept only to check such a password once, when AutenticarAsync replaces it with its hash.
    private static readonly byte[] Key = Encoding.UTF8.GetBytes("CHANGE_ME_16BYTE");
    private static readonly byte[] IV = new byte[16];
    /// <summary>
    /// Base64 never contains '$', so a stored hash always splits on '$' into the prefix word, the
    /// salt and the hash at indexes 0, 1 and 2.
    /// </summary>
    private const string PrefijoHash = "pbkdf2$";
    /// <summary>
    /// The iteration count is not stored in the hash string, so changing this value makes every
    /// existing hash fail to verify.
    /// </summary>
    private const int Iteraciones = 100_000;

    /// <summary>One-way salted hash (PBKDF2-SHA512) in the form pbkdf2$salt$hash.</summary>
    public static string Hashear(string texto)
    {
        // Sixteen new random bytes on each call mean the same password gives a different string
        // every time; only Verificar can check a password against one.
        var sal = RandomNumberGenerator.GetBytes(16);
        // Layout: "pbkdf2$", then 24 Base64 characters for the 16 salt bytes, then "$", then 44
        // Base64 characters for the 32 hash bytes.
        return PrefijoHash + Convert.ToBase64String(sal) + "$" + Convert.ToBase64String(DerivarHash(texto, sal));
    }

    private static byte[] DerivarHash(string texto, byte[] sal) =>
        Rfc2898DeriveBytes.Pbkdf2(texto, sal, Iteraciones, HashAlgorithmName.SHA512, 32);

    public static bool EsHash(string guardado) => guardado.StartsWith(PrefijoHash);

    public static bool Verificar(string texto, string guardado)
    {
        if (!EsHash(guardado))
            return Desencriptar(guardado) == texto;

        var partes = guardado.Split('$');
        var hash = DerivarHash(texto, Convert.FromBase64String(partes[1]));
        // FixedTimeEquals takes the same time wherever the bytes differ, and it returns false when
        // the lengths differ.
        return CryptographicOperations.FixedTimeEquals(hash, Convert.FromBase64String(partes[2]));
    }

    public static string Encriptar(string texto)
    {
        using var aes = Aes.Create();
        aes.Key = Key;
        aes.IV = IV;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        using var encryptor = aes.CreateEncryptor();
        using var ms = new MemoryStream();
        using var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
        using var sw = new StreamWriter(cs);
        
        sw.Write(texto);
        sw.Flush();
        // FlushFinalBlock writes the last padded block, which ms would otherwise lack. For
        // example, a 5-byte text becomes one 16-byte block, or 24 Base64 characters.
        cs.FlushFinalBlock();
        
        return Convert.ToBase64String(ms.ToArray());
    }

    public static string Desencriptar(string textoEncriptado)
    {
        using var aes = Aes.Create();
        aes.Key = Key;
        aes.IV = IV;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        var bytes = Convert.FromBase64String(textoEncriptado);
        using var decryptor = aes.CreateDecryptor();
        using var ms = new MemoryStream(bytes);
        using var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
        using var sr = new StreamReader(cs);
        
        // Input that is not Base64 or whose padding fails to check throws here, and the exception
        // passes out through Verificar.
        return sr.ReadToEnd();
    }
}
