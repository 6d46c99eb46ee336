using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace garvoBex.VisualTools
{
    public class Utilities
    {
        /// <summary>
        /// Keeps only the digits, e.g. "(02) 345-67" becomes "0234567". Null gives an empty string.
        /// </summary>
        public static string CleanPhone(string phone)
        {
            if (phone != null)
            {
                Regex digitsOnly = new Regex(@"[^\d]");
                return digitsOnly.Replace(phone, "");
            }
            else
                return "";
        }

        /// <summary>
        /// Zips only the files directly inside DirectoryName, not its subfolders, each stored under
        /// its bare file name. An existing ZipFileName is overwritten.
        /// </summary>
        public static void ZipThisFile(string DirectoryName, string ZipFileName)
        { // Zip a directory and its files

            try
            {
                string[] filenames = Directory.GetFiles(DirectoryName);

                using (ZipOutputStream s = new ZipOutputStream(File.Create(ZipFileName)))
                {
                    // Zip64 extensions are never written to this archive.
                    s.UseZip64 = UseZip64.Off;
                    s.SetLevel(9); // 0 - store only to 9 - means best compression

                    byte[] buffer = new byte[4096];

                    foreach (string file in filenames)
                    {
                        // Using GetFileName makes the result compatible with XP
                        // as the resulting path is not absolute.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(file));

                        // Setup the entry data as required.

                        // Crc and size are handled by the library for seakable streams
                        // so no need to do them here.

                        // Could also use the last write time or similar for the file.
                        entry.DateTime = DateTime.Now;
                        s.PutNextEntry(entry);

                        using (FileStream fs = File.OpenRead(file))
                        {
                            // Using a fixed size buffer here makes no noticeable difference for output
                            // but keeps a lid on memory usage.
                            int sourceBytes;
                            do
                            {
                                sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                // The last read returns 0, so the final Write is empty.
                                s.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                        }
                    }

                    // Finish/Close arent needed strictly as the using statement does this automatically

                    // Finish is important to ensure trailing information for a Zip file is appended.  Without this
                    // the created file would be invalid.
                    s.Finish();

                    // Close is important to wrap things up and unlock the file.
                    s.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// True only for whole numbers within int range, parsed in the current culture. "42" and
        /// "-7" pass; "1.5", "3000000000" and null do not.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            try
            {
                int.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses in the current culture, so whether "1,5" counts depends on the machine's
        /// settings. Null gives false.
        /// </summary>
        public static bool IsDecimal(string value)
        {
            try
            {
                Decimal.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses in the current culture, so the same text may give another date, or fail, under a
        /// different culture. Null gives false.
        /// </summary>
        public static bool IsDate(string value)
        {
            try
            {
                DateTime.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
