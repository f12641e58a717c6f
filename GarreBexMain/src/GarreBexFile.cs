using System;
using System.IO;
using System.Data;
using System.IO.Compression;
using System.Text;
using System.Xml;

using NLog;

using GarreBex.BusinessLayer;

namespace GarreBex.Main
{
    /// <summary>
    /// Class for Dorberia imports / exports.
    /// </summary>
    public class GarreBexFile
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Create compressed file from a given dataSet.
        /// </summary>
        /// <param name="filePath">File path where to export.</param>
        /// <param name="databaseDataSet">Data set to be written to a file.</param>
        /// <returns></returns>
        public static bool Create(string filePath, DatabaseDataSet databaseDataSet)
        {
            //Assume success
            bool successfull = true;
            
            //Check if data is present.
            if (String.IsNullOrEmpty(filePath) == true || databaseDataSet == null)
            {
                throw new ArgumentNullException("File path or data set not privided.");
            }

            //Write into compresed file.
            GZipStream gzStream = null;
            try
            {
                // Encoding.Default is the system ANSI code page, so Read has to use the same one,
                // and a file written on a machine with another code page may not load right.
                byte[] byteData = Encoding.Default.GetBytes(databaseDataSet.GetXml());

                // The GZipStream owns the FileStream (leaveOpen false), so closing it in finally
                // also closes the file and writes out the end of the compressed data.
                gzStream = new GZipStream(new FileStream(filePath, FileMode.Create), CompressionMode.Compress, false);
                gzStream.Write(byteData, 0, byteData.Length);
            }
            catch (Exception ex)
            {
                successfull = false;
                // Errors are logged and reported through the false return value; the only thing
                // thrown is the argument check above.
                logger.ErrorException("Failed to create compressed file.", ex);
            }
            finally
            {
                if (gzStream != null) gzStream.Close();
            }

            return successfull;
        }

        /// <summary>
        /// Read data from compressed file.
        /// </summary>
        /// <param name="filePath">File name and path.</param>
        /// <param name="databaseDataSet">Data from compressed file.</param>
        /// <returns></returns>
        public static bool Read(string filePath, out DatabaseDataSet databaseDataSet)
        {
            //Assume success.
            bool successfull = true;

            // Bytes are decoded chunk by chunk through one decoder of Encoding.Default, which
            // carries a multi-byte character split between reads over to the next chunk.
            int readBufferSize = 1000;
            // Set before the argument check, so the out value is always a new set, empty on
            // failure.
            databaseDataSet = new DatabaseDataSet();

            //Check if data is present.
            if (String.IsNullOrEmpty(filePath) == true)
            {
                throw new ArgumentNullException("File path or data set not privided.");
            }

            GZipStream gzStream = null;
            try
            {
                gzStream = new GZipStream(new FileStream(filePath, FileMode.Open), CompressionMode.Decompress, false);

                byte[] readBuffer = new byte[readBufferSize];

                int bytesRead;
                StringBuilder dataSet = new StringBuilder();
                Decoder decoder = Encoding.Default.GetDecoder();
                char[] charBuffer = new char[Encoding.Default.GetMaxCharCount(readBufferSize)];

                do
                {
                    bytesRead = gzStream.Read(readBuffer, 0, readBufferSize);
                    int charsDecoded = decoder.GetChars(readBuffer, 0, bytesRead, charBuffer, 0, bytesRead == 0);
                    dataSet.Append(charBuffer, 0, charsDecoded);

                } while (bytesRead > 0);

                StringReader xmlDataSet = new StringReader(dataSet.ToString());
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                // No DTDs and no resolver, so the XML cannot pull in outside entities or files
                // while it is read.
                xmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                xmlSettings.XmlResolver = null;
                databaseDataSet.ReadXml(XmlReader.Create(xmlDataSet, xmlSettings));
            }
            catch (Exception ex)
            {
                successfull = false;
                logger.ErrorException("Failed to read compressed file.", ex);
            }
            finally
            {
                if (gzStream != null) gzStream.Close();
            }

            return successfull;
        }
    }
}
