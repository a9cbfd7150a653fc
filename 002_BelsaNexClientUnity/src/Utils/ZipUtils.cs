/*
 * Decompresses gzip data into a file, either from an in-memory byte array or from a file on disk,
 * which it writes next to the source with the extension swapped. Both routes stream through a 4 KB
 * buffer and report success as a bool instead of throwing. The two shorter ExtractGZipToFile
 * overloads only supply default extensions and pass on to the three-argument version.
 */
using System;
using System.IO;
using System.IO.Compression;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientUnity.Utils
{
    public static class ZipUtils
    {

        /// <summary>
        /// FileMode.Create truncates any existing file before decompression starts, so on a false
        /// return outputPath may already exist as an empty or partial file.
        /// </summary>
        public static bool UnzipToPath(byte[] data, string outputPath)
        {
            try
            {
                // Read all bytes from gzip and write straight to filename
                using (FileStream output = new FileStream(outputPath, FileMode.Create))
                using (GZipStream fs = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                {
                    byte[] byteBuffer = new byte[4 * 1024];
                    int amountRead = fs.Read(byteBuffer, 0, byteBuffer.Length);
                    // A first read of zero bytes means the payload decompressed to nothing, and
                    // that counts as failure.
                    if (amountRead == 0)
                        return false;

                    while (amountRead > 0)
                    {
                        output.Write(byteBuffer, 0, amountRead);
                        amountRead = fs.Read(byteBuffer, 0, byteBuffer.Length);
                    }

                }
                return true;
            }
            catch (Exception)
            {
                // Exceptions are swallowed without logging, unlike in ExtractGZipToFile.
                return false;
            }
        }

        public static bool ExtractGZipToJsonFile(string path)
        {
            return ExtractGZipToFile(path, ".json");
        }

        public static bool ExtractGZipToFile(string path, string unzipExtension)
        {
            // For example, "data.gz" with ".json" is extracted to "data.json".
            return ExtractGZipToFile(path, ".gz", unzipExtension);
        }
        
        public static bool ExtractGZipToFile(string path, string zipExtension, string unzipExtension)
        {
            if (path == null || !File.Exists(path))
                return false;

            if(zipExtension == null)
            {
                FrameworkLogger.Warning("No zip extension provided!");
                return false;
            }

            if (unzipExtension == null)
            {
                FrameworkLogger.Warning("No unzip extension provided!");
                return false;
            }

            // Equal extensions would make ChangeExtension return the input path, so the output
            // stream would truncate the file being read. This comparison is case-sensitive.
            if(zipExtension.Equals(unzipExtension))
            {
                FrameworkLogger.Warning("Zip extension is the same as the unzip extension!");
                return false;
            }


            // GetExtension includes the leading dot, so zipExtension must include it too, as ".gz"
            // does.
            string extension = Path.GetExtension(path);
            if (!extension.Equals(zipExtension, StringComparison.OrdinalIgnoreCase))
            {
                FrameworkLogger.Warning("Zip extension does not match, ignoring...");
                // A skipped file returns true, so callers cannot tell it apart from a successful
                // extraction.
                return true; //Extension does not match, no worries.
            }



            try
            {
                 // Read all bytes from gzip and write straight to the output file
                using (FileStream input = File.OpenRead(path))
                using (FileStream output = new FileStream(Path.ChangeExtension(path, unzipExtension), FileMode.Create))
                using (GZipStream fs = new GZipStream(input, CompressionMode.Decompress))
                {
                    byte[] byteBuffer = new byte[4 * 1024];
                    int amountRead = fs.Read(byteBuffer, 0, byteBuffer.Length);
                    if (amountRead == 0)
                        return false;
                    while (amountRead > 0)
                    {
                        output.Write(byteBuffer, 0, amountRead);
                        amountRead = fs.Read(byteBuffer, 0, byteBuffer.Length);
                    }
                    
                }
                return true;
            }
            catch (Exception exception)
            {
                // Failures are logged here, then reported as false.
                FrameworkLogger.Exception(exception);
                return false;
            }
                
        }



        
    }
}
