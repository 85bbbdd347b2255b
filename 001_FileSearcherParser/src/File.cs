using System;
using System.Collections.Generic;
using System.IO;

namespace FileSearcher.Parser
{
    /// <summary>
    /// A file in the Directory tree, marked Parse when its name matches and Searched once its
    /// text has been read.
    /// </summary>
    public class File
    {
        #region Privates

        private FileInfo _FileInfo;
        private bool _Parse = false;
        private bool _Searched = false;

        #endregion

        #region Properties

        public FileInfo FileInfo
        {
            get
            {
                return _FileInfo;
            }
        }

        public bool Parse
        {
            get
            {
                return _Parse;
            }
        }

        public bool Searched
        {
            get
            {
                return _Searched;
            }
        }

        #endregion

        public File(FileInfo FileInfo)
        {
            _FileInfo = FileInfo;
        }

        /// <summary>
        /// Parse is reset first, so assessing again drops an earlier match, and an empty list
        /// leaves it false. One matching criterion is enough.
        /// </summary>
        public void AssessName(List<StringMatch> Criteria)
        {
            _Parse = false;

            foreach (StringMatch s in Criteria)
                if (s.Search(_FileInfo.Name))
                {
                    _Parse = true;
                    break;
                }
        }

        /// <summary>
        /// A file that cannot be read gives false.
        /// </summary>
        public bool Search(List<StringMatch> Criteria)
        {
            // Set before reading, so a file that fails to open still counts as searched.
            _Searched = true;

            try
            {
                string contents;

                // The whole file is read into memory as text by a StreamReader with its default
                // UTF-8 decoding.
                using (FileStream fs = new FileStream(_FileInfo.FullName, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(fs))
                    contents = sr.ReadToEnd();

                foreach (StringMatch s in Criteria)
                    if (s.Search(contents))
                        return true;
            }
            catch { }

            return false;
        }
    }
}
