/*
 * Symmetric encryption helpers. The two public byte-array methods run AES-128 in the default CBC
 * mode, using the shared key and IV fields; NetWorkManager pairs them with UTF-8 and Base64 so
 * game data can travel as text. Both catch every exception, write it to the console and return
 * null, so callers get null both for empty input and for a failed transform. The two private
 * string methods instead derive a 256-bit key and IV from a password with PasswordDeriveBytes and
 * exchange Base64 text encoded as UTF-16.
 */
using UnityEngine;

using System.Text;
using System.Security.Cryptography;
using System.IO;

internal static class Encrypt
{
    /// <summary>
    /// Converted with UTF-8, so each field must yield exactly 16 bytes to match the 128-bit key
    /// size and the 16-byte AES block used as IV.
    /// </summary>
    public static string encryptKey = "1234567890123456";
    public static string encryptIV = "1234567890123456";
    public static byte[] EncryptByteArray(byte[] _targetArray)
    {
        try
        {
            // Empty input is sent to the catch below with the null and empty cases alike, and the
            // method returns null.
            if (_targetArray == null || _targetArray.Length <= 0)
            {
                throw new System.ArgumentNullException("Encrypt Target Array");
            }

            using (AesManaged mgr = new AesManaged())
            {
                mgr.KeySize = 128;
                mgr.Key = System.Text.Encoding.UTF8.GetBytes(Encrypt.encryptKey);
                mgr.IV = System.Text.Encoding.UTF8.GetBytes(Encrypt.encryptIV);
                mgr.Padding = PaddingMode.PKCS7;

                ICryptoTransform ict = mgr.CreateEncryptor(mgr.Key, mgr.IV);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, ict, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(_targetArray, 0, _targetArray.Length);
                        // Closing the CryptoStream writes the final PKCS7-padded block; ToArray
                        // must come after it, or the last block would be missing from the result.
                        cryptoStream.Close();
                    }
                    // PKCS7 always adds 1 to 16 bytes, so 20 input bytes give 32 output bytes and
                    // 16 input bytes give 32.
                    return memoryStream.ToArray();
                }
            }
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e);
            return null;
        }
    }

    /// <summary>
    /// Reverses EncryptByteArray with the same key and IV and returns the plaintext bytes, or null
    /// on empty input or any failure such as a bad length or padding.
    /// </summary>
    public static byte[] DecryptByteArray(byte[] _targetArray)
    {
        try
        {
            if (_targetArray == null || _targetArray.Length <= 0)
            {
                throw new System.ArgumentException("Decrypt Target Array");
            }

            using (AesManaged mgr = new AesManaged())
            {
                mgr.KeySize = 128;
                mgr.Key = System.Text.Encoding.UTF8.GetBytes(Encrypt.encryptKey);
                // Padding is left at the AesManaged default, PKCS7, which matches the mode set
                // explicitly in EncryptByteArray.
                mgr.IV = System.Text.Encoding.UTF8.GetBytes(Encrypt.encryptIV);

                ICryptoTransform ict = mgr.CreateDecryptor(mgr.Key, mgr.IV);
                using (MemoryStream memoryStream = new MemoryStream(_targetArray))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, ict, CryptoStreamMode.Read))
                    {
                        // Plaintext is never longer than the ciphertext, so a buffer of the
                        // input's length is large enough.
                        byte[] decryptBuffer = new byte[_targetArray.Length];
                        int decryptCount = cryptoStream.Read(decryptBuffer, 0, decryptBuffer.Length);
                        cryptoStream.Close();
                        // Trims the buffer to the bytes actually produced, dropping the space that
                        // padding took; e.g. 32 ciphertext bytes holding 20 plaintext bytes leave
                        // a 20-byte array.
                        System.Array.Resize(ref decryptBuffer, decryptCount);
                        return decryptBuffer;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine(e);
            return null;
        }
    }

    /// <summary>
    /// Returns Base64 ciphertext of the UTF-16 bytes of InputText, using a key and IV derived from
    /// Password.
    /// </summary>
    private static string EncryptString(string InputText, string Password)
    {
        RijndaelManaged RijndaelCipher = new RijndaelManaged();

        // Get the bytes of the string to be encrypted
        byte[] PlainText = Encoding.Unicode.GetBytes(InputText);

        // The salt is the password length written as ASCII digits, e.g. a 12-character password
        // gives the two bytes of "12".
        byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

        // Create an encryptor from the existing SecretKey bytes
        ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

        // Create a MemoryStream that is going to hold the encrypted bytes

        MemoryStream memoryStream = new MemoryStream();

        // Create the stream that will facilitate the encryption

        CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);

        // write the bytes into the encryption stream

        cryptoStream.Write(PlainText, 0, PlainText.Length);

        // Flushes the padded final block into memoryStream so the ToArray below holds the whole
        // ciphertext.
        cryptoStream.FlushFinalBlock();
        // return the encrypted bytes from the memory stream

        byte[] encrypted = memoryStream.ToArray();

        memoryStream.Close();
        cryptoStream.Close();

        string EncryptedData = System.Convert.ToBase64String(encrypted);
        return EncryptedData;
    }

    /// <summary>
    /// Reverses EncryptString: Base64 decode, derive the same 32-byte key and 16-byte IV from
    /// Password and its length salt, then decrypt to UTF-16 text.
    /// </summary>
    private static string DecryptString(string InputText, string Password)
    {
        RijndaelManaged RijndaelCipher = new RijndaelManaged();

        byte[] EncryptedData = System.Convert.FromBase64String(InputText);

        byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

        // Create a decryptor from the existing SecretKey bytes

        ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

        // Create a MemoryStream that is going to hold the encrypted bytes

        MemoryStream memoryStream = new MemoryStream(EncryptedData);

        // Create a CryptoStream. through which the encrypted data will be decrypted.

        // Begin decrypting. Return the decrypted data as a string.

        CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

        // Sized to the ciphertext length, which always bounds the plaintext length.
        byte[] plainText = new byte[EncryptedData.Length];

        int DecryptCount = cryptoStream.Read(plainText, 0, plainText.Length);
        memoryStream.Close();
        cryptoStream.Close();

        // Decodes only the DecryptCount bytes read, so the unused tail of the buffer does not
        // reach the string.
        string DecryptedData = Encoding.Unicode.GetString(plainText, 0, DecryptCount);
        return DecryptedData;
    }
}
