using System.Security.Cryptography;
using System.Text;

namespace Dranera.PocketTroopers.Common.Utils
{
    /// <summary>
    /// Signs the data of the login and registration requests.
    /// </summary>
    public static class SecurityHelper
    {
        /// <summary>
        /// Returns the signature of the given data: the SHA-256 hash of its UTF-8 bytes, as lower-case hex.
        /// </summary>
        /// <param name="data">The data to sign.</param>
        /// <returns>The signature, 64 hex digits.</returns>
        public static string SignData(string data)
        {
            byte[] hash;
            using (SHA256 sha256 = SHA256.Create())
            {
                hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(data ?? string.Empty));
            }

            StringBuilder signature = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                signature.Append(b.ToString("x2"));
            }

            return signature.ToString();
        }
    }
}
