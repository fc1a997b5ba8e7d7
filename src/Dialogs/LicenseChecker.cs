/*
 * Builds a license code from a name by trimming and upper-casing it, appending a salt, hashing
 * with SHA-256, mapping each hash byte to a character and grouping the first 25 into five blocks.
 * IsLicensed recomputes the code for the stored name and compares it with the stored key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using PhotoSurveyor.Properties;
using Resources.Text;

namespace Dialogs
{
    public static class LicenseChecker
    {
        // Application salt
        private static readonly byte[] SecretSalt = Encoding.UTF8.GetBytes("REPLACE_WITH_LICENSE_SALT");

        private static string GetSalt()
        {
            return Encoding.UTF8.GetString(SecretSalt);
        }

        /// <summary>
        /// Validates the license key stored in application settings.
        /// </summary>
        public static bool IsLicensed()
        {
            string name = Settings.Default.LicenseName;
            string key = Settings.Default.LicenseCode;

            // A blank name or key counts as unlicensed before any hashing.
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(key))
            {
                return false;
            }

            // Ordinal string equality, so the stored key must match exactly, including case and
            // separators.
            return ComputeLicenseCode(name) == key;
        }

        /// <summary>
        /// Generates a license key from a given name.
        /// </summary>
        public static string ComputeLicenseCode(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return string.Empty;

            // Trimming and upper-casing make " ab " and "AB" produce the same code.
            string normalized = name.Trim().ToUpper();
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] saltedData = Encoding.UTF8.GetBytes(normalized + GetSalt());
                byte[] hashBytes = sha256.ComputeHash(saltedData);

                // Encode to Base32, keep the first 25 characters
                string base32 = ToBase32(hashBytes).Substring(0, 25);

                // Format: XXXXX-XXXXX-XXXXX-XXXXX-XXXXX
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < base32.Length; i++)
                {
                    sb.Append(base32[i]);
                    // The separator goes after characters 5, 10, 15 and 20 but not after 25,
                    // giving four separators.
                    if ((i + 1) % 5 == 0 && i + 1 < base32.Length) sb.Append(TextResources.GetString223());
                }

                return sb.ToString();
            }
        }

        private static string ToBase32(byte[] data)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte indexes the alphabet modulo its length, so the 32 SHA-256 bytes give
                // 32 characters, enough for the 25 taken above.
                sb.Append(TextResources.GetString222()[data[i] % TextResources.GetString222().Length]);
            }

            return sb.ToString();
        }
    }
}
