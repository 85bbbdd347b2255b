using System.IO;

namespace BrabeDor.Utilities
{
    public class FileUtilities
    {
        /// <summary>
        /// A missing or unreadable file gives an empty string, so an empty file and a failure look
        /// the same.
        /// </summary>
        public static string LoadFile(string FileName)
        {
            try
            {
                FileStream fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                StreamReader streamReader = new StreamReader(fileStream);
                string Text = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                return Text;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Creates the parent folder first and overwrites any existing file; failures are
        /// swallowed, so callers get no sign the write failed.
        /// </summary>
        public static void SaveFile(string FileName, string Contents)
        {
            try
            {
                FileInfo Info = new FileInfo(FileName);
                Directory.CreateDirectory(Info.DirectoryName);
                FileStream fileStream = new FileStream(FileName, FileMode.Create);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.Write(Contents);
                streamWriter.Close();
                fileStream.Close();
            }
            catch
            {
            }
        }

    }
}
