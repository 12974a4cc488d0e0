/*
 * Writes any data-contract object to a file with DataContractSerializer, either as plain XML or
 * encrypted with AES, and reads it back. A secure file is a 16-byte IV followed by the ciphertext.
 * It can only be read by the secure pair with the same static key and the same T.
 */
using System.IO;
using System.Runtime.Serialization;
using System;
using System.Security.Cryptography;

namespace DormeTia
{
    public class SerializerHelper
    {
        /// <summary>
        /// Every secure write and read uses this one key and only the IV differs per file, so
        /// changing it makes all earlier secure files unreadable.
        /// </summary>
        private static readonly byte[] EncryptionKey = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");

        public static void SerializeToFile<T>(T obj, string filePath)
        {
            using (var fileStream = new FileStream(filePath, FileMode.Create))
            {
                var serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(fileStream, obj);
            }
        }

        public static T DeserializeFromFile<T>(string filePath)
        {
            // FileMode.Open throws if the file is missing, and ReadObject throws if the XML does
            // not fit T's data contract.
            using (var fileStream = new FileStream(filePath, FileMode.Open))
            {
                var serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(fileStream);
            }
        }

        public static void SecureSerializeToFile<T>(T obj, string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                // Each Aes instance generates its own random IV, so saving the same object twice
                // gives different bytes.
                using (Aes aesAlg = Aes.Create())
                {
                    using (ICryptoTransform encryptor = aesAlg.CreateEncryptor(EncryptionKey, aesAlg.IV))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
                        {
                            // The IV is written to the raw file stream before anything passes
                            // through the CryptoStream. That leaves it unencrypted at the start of
                            // the file, where the reader expects it. Disposing the CryptoStream
                            // then writes the final padded block.
                            fileStream.Write(aesAlg.IV, 0, aesAlg.IV.Length);
                            var serializer = new DataContractSerializer(typeof(T));
                            serializer.WriteObject(cryptoStream, obj);
                        }
                    }
                }
            }
        }

        public static T SecureDeserializeFromFile<T>(string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
            {
                // 16 bytes is the AES block size and so the IV length written on save. Reading it
                // leaves the stream at the first ciphertext byte for the decryptor.
                byte[] initialVector = new byte[16];
                fileStream.Read(initialVector, 0, initialVector.Length);

                using (Aes aesAlg = Aes.Create())
                {
                    using (ICryptoTransform decryptor = aesAlg.CreateDecryptor(EncryptionKey, initialVector))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read))
                        {
                            var serializer = new DataContractSerializer(typeof(T));
                            return (T)serializer.ReadObject(cryptoStream);
                        }
                    }
                }
            }
        }
    }
}
