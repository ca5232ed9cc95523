using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace EchoLockBL.EnDe_Crypt
{
    /// <summary>
    /// This class which provides the encryption and decryption methods for an input and output
    /// files that will be paassed to its static methods.
    /// </summary>
    internal class FileCrypt
    {
        /// <summary>
        /// Encrytps an input file to the specified output.
        /// </summary>
        /// <param name="inputFile">path to the input file to be encrypted.</param>
        /// <param name="outputFile">path to the destination file.</param>
        internal static void EncryptFile(string inputFile, string outputFile,string Password)
        {
            RijndaelManaged encrypterCryptographer = null;
            FileStream fsOutputStream = null;
            CryptoStream csEncryptionStream = null;
            FileStream fsInputStream = null;
            try
            {
                UnicodeEncoding EncodingType = new UnicodeEncoding();
                byte[] bytesPasswordKey = EncodingType.GetBytes(Password);
                fsOutputStream = new FileStream(outputFile, FileMode.Create);
                encrypterCryptographer = new RijndaelManaged();
                csEncryptionStream = new CryptoStream(fsOutputStream, encrypterCryptographer.CreateEncryptor(bytesPasswordKey, bytesPasswordKey), CryptoStreamMode.Write);
                fsInputStream = new FileStream(inputFile, FileMode.Open);
                int fileByte;
                while ((fileByte = fsInputStream.ReadByte()) != -1)
                    csEncryptionStream.WriteByte((byte)fileByte);
                fsInputStream.Close();
                csEncryptionStream.Close();
            }
            catch (Exception)
            {
                // The caller must learn that no encrypted copy was written.
                throw;
            }
            finally
            {
                if (fsInputStream != null)
                    fsInputStream.Dispose();
                if (fsOutputStream != null)
                    fsOutputStream.Dispose();
                if (encrypterCryptographer != null)
                {
                    encrypterCryptographer.Clear();
                    encrypterCryptographer.Dispose();
                }
            }
        }

        /// <summary>
        /// Decryptes an input file to the spcified output file with dependance on the key that it was encryped with.
        /// </summary>
        /// <param name="inputFile">path to the encyrpted file to decrypt.</param>
        /// <param name="outputFile">destination to output the decryped file.</param>
        internal static bool DecryptFile(string inputFile, string outputFile, string Password)
        {
            RijndaelManaged encrypter = null;
            FileStream fsInputStream = null;
            CryptoStream csDecryptStream = null;
            FileStream fsOutputStream = null;

            try
            {
                UnicodeEncoding EncodingType = new UnicodeEncoding();
                byte[] bytesPasswordKey = EncodingType.GetBytes(Password);
                fsInputStream = new FileStream(inputFile, FileMode.Open);
                encrypter = new RijndaelManaged();
                csDecryptStream = new CryptoStream(fsInputStream, encrypter.CreateDecryptor(bytesPasswordKey, bytesPasswordKey), CryptoStreamMode.Read);
                fsOutputStream = new FileStream(outputFile, FileMode.Create);
                int fileByte;

                while ((fileByte = csDecryptStream.ReadByte()) != -1)
                    fsOutputStream.WriteByte((byte)fileByte);
                fsOutputStream.Close();
                csDecryptStream.Close();

                return true;
            }
            catch (Exception )
            {
                return false;
            }
            finally
            {
                if (fsOutputStream != null)
                    fsOutputStream.Dispose();
                if (fsInputStream != null)
                    fsInputStream.Dispose();
                if (encrypter != null)
                {
                    encrypter.Clear();
                    encrypter.Dispose();
                }
            }
        }
    }
}
