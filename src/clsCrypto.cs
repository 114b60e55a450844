/*
 * Turns text into keyed codes and back in two ways. StringEncrypt and StringDecrypt are an AES
 * pair whose key is hashed from any string, and Criptography is a self-inverse mix of printable
 * characters. Every method returns an empty string on any failure, so an empty result may mean bad
 * input, a wrong key or empty text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace CryptoRegLib
{
    public class clsCrypto
    {

        // AES over the key's SHA-256 hash, ECB so that the same text gives the same code; Base64 text for the registry
        public string StringEncrypt(string strText, string strKey)
        {
            try
            {
                byte[] arrBytes = Encoding.UTF8.GetBytes(strText);
                return Convert.ToBase64String(GetCipher(strKey).CreateEncryptor().TransformFinalBlock(arrBytes, 0, arrBytes.Length));
            }
            catch (Exception ex)
            {
                // Setting and at once clearing the Visual Basic error state drops the exception,
                // so the empty string is the only sign of failure.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return "";
            }
        }

        public string StringDecrypt(string strText, string strKey)
        {
            try
            {
                byte[] arrBytes = Convert.FromBase64String(strText);
                // A wrong key or altered text usually fails the padding check and ends in the
                // catch, as does text that is not Base64.
                return Encoding.UTF8.GetString(GetCipher(strKey).CreateDecryptor().TransformFinalBlock(arrBytes, 0, arrBytes.Length));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return "";
            }
        }

        // Beaufort cipher over the printable ASCII characters: applied twice it gives the text back
        public string Criptography(string strText, string strKey)
        {
            try
            {
                var objResult = new StringBuilder();
                int intIndex;
                int intChar;
                {
                    // For empty text this is -1, so the loop is skipped and the result is empty.
                    var intLast = checked(strText.Length - 1);
                    for (intIndex = 0; intIndex <= intLast; intIndex = checked(intIndex + 1))
                    {
                        intChar = Strings.AscW(strText[intIndex]);
                        if (intChar >= 32 & intChar <= 126)
                        {
                            // Maps the offset and key code into 0..94 and back to 32..126. Text
                            // 'A' (offset 33) with key 'K' (75) gives 75-33=42, so 'J'. 'J'
                            // (offset 42) gives 75-42=33, so 'A' again. The +95 step lifts C#'s
                            // negative remainders, and an empty key throws here, which yields an
                            // empty result.
                            intChar = 32 + ((Strings.AscW(strKey[intIndex % strKey.Length]) - (intChar - 32)) % 95 + 95) % 95;
                        }

                        objResult.Append(Strings.ChrW(intChar));
                    }
                }

                return objResult.ToString();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return "";
            }
        }

        private Aes GetCipher(string strKey)
        {
            var objCipher = Aes.Create();
            // SHA-256 always yields 32 bytes, so every key string selects AES-256.
            objCipher.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(strKey));
            objCipher.Mode = CipherMode.ECB;
            return objCipher;
        }
    }
}
