/*
 * Encrypts and decrypts strings with AES in CBC mode using a password. The public string methods
 * turn the input into bytes (UTF-8 text for encryption, Base64 for decryption) and hash the
 * password with SHA-256. They then pass both to the private byte methods, which derive the key and
 * IV with PBKDF2 over a fixed salt and run the data through a CryptoStream. Ciphertext travels as
 * Base64. Text only round-trips when both directions use the same password, salt, iteration count
 * and order of key and IV reads.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ELCrypt
{
    public class Crypto
    {
        public static string Encrypt(string inputText, string password)
        {
            // A null input gives null instead of an exception, and a null password is treated as
            // the empty string, so it encrypts exactly like "".
            if (inputText == null)
            {
                return null;
            }

            if (password == null)
            {
                password = String.Empty;
            }

            var bytesToBeEncrypted = Encoding.UTF8.GetBytes(inputText);
            var passwordBytes = Encoding.UTF8.GetBytes(password);


            // Hash the password with SHA256
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);

            var bytesEncrypted = Encrypt(bytesToBeEncrypted, passwordBytes);

            return Convert.ToBase64String(bytesEncrypted);
        }

        public static string Decrypt(string encryptedText, string password)
        {
            if (encryptedText == null)
            {
                return null;
            }

            if (password == null)
            {
                password = String.Empty;
            }


            // Text that is not valid Base64 throws FormatException here, and nothing in this
            // method catches it.
            var bytesToBeDecrypted = Convert.FromBase64String(encryptedText);
            var passwordBytes = Encoding.UTF8.GetBytes(password);

            // Hash the password with SHA256
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);

            // A wrong password or damaged data usually makes the byte method return null, and
            // Encoding.GetString then throws ArgumentNullException.
            var bytesDecrypted = Decrypt(bytesToBeDecrypted, passwordBytes);

            return Encoding.UTF8.GetString(bytesDecrypted);
        }

        /// <summary>
        /// Returns the ciphertext bytes, or null if any step throws, since the catch block swallows
        /// the exception.
        /// </summary>
        private static byte[] Encrypt(byte[] bytesToBeEncrypted, byte[] passwordBytes)
        {
            byte[] encryptedBytes = null;

            // The salt bytes must be at least 8 bytes.
            var saltBytes = Encoding.UTF8.GetBytes("<SALT_PLACEHOLDER>");

            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    using (RijndaelManaged AES = new RijndaelManaged())
                    {
                        var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);

                        AES.KeySize = 256;
                        AES.BlockSize = 128;
                        // Key and IV are the first 32 and the next 16 bytes read from one
                        // Rfc2898DeriveBytes stream (1000 iterations), so a given password always
                        // yields the same pair; swapping these two reads would break compatibility
                        // with Decrypt.
                        AES.Key = key.GetBytes(AES.KeySize / 8);
                        AES.IV = key.GetBytes(AES.BlockSize / 8);

                        AES.Mode = CipherMode.CBC;

                        // Disposing the CryptoStream flushes the final padded block into ms, which
                        // is why ms.ToArray is read only after this using block ends.
                        using (var cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                        }

                        encryptedBytes = ms.ToArray();
                    }
                }
                catch (Exception)
                {
                }
            }
            return encryptedBytes;
        }

        /// <summary>
        /// Mirrors Encrypt with the same derivation and mode but uses a decryptor. A padding
        /// failure from a wrong key shows up when the stream is disposed, and it ends in the
        /// swallowed catch with a null result.
        /// </summary>
        private static byte[] Decrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes)
        {
            byte[] decryptedBytes = null;

            // The salt bytes must be at least 8 bytes.
            var saltBytes = Encoding.UTF8.GetBytes("<SALT_PLACEHOLDER>");

            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    using (RijndaelManaged AES = new RijndaelManaged())
                    {
                        var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);

                        AES.KeySize = 256;
                        AES.BlockSize = 128;
                        AES.Key = key.GetBytes(AES.KeySize / 8);
                        AES.IV = key.GetBytes(AES.BlockSize / 8);
                        AES.Mode = CipherMode.CBC;

                        using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        }

                        decryptedBytes = ms.ToArray();
                    }
                }
                catch (Exception)
                { }
            }

            return decryptedBytes;
        }
    }
}
