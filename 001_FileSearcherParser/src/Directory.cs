/*
 * Builds an in-memory tree of a folder's files and, when asked, of all its subfolders, then walks
 * that tree recursively to count, mark and search files. The constructor reads the file system
 * once, so later changes on disk are not seen. ParseFiles only searches files whose Parse flag is
 * true, and FindFilesToParse is the step here that has each file assess its name against the
 * criteria. Each file that passes becomes a row in table 0 of a caller's DataSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

namespace FileSearcher.Parser
{
    public class Directory
    {
        #region Privates

        private DirectoryInfo _Directory;
        /// <summary>
        /// Child nodes, filled only when the constructor's Traverse flag is true.
        /// </summary>
        private List<Directory> _SubDirectories;
        private List<File> _Files;

        #endregion

        #region Properties

        public int DirectoryCount
        {
            get
            {
                // Starts at 1 so each directory counts itself: a leaf gives 1, and a folder with
                // two empty children gives 3.
                int c = 1;

                foreach (Directory d in _SubDirectories)
                    c += d.DirectoryCount;

                return c;
            }
        }

        public int FileCount
        {
            get
            {
                int c = _Files.Count;

                foreach (Directory d in _SubDirectories)
                    c += d.FileCount;

                return c;
            }
        }

        /// <summary>
        /// Each directory adds at most 1, for holding any flagged file: a folder with three flagged
        /// files and a child with one gives 2.
        /// </summary>
        public int DirectoriesToParseCount
        {
            get
            {
                int c = 0;

                foreach (File f in _Files)
                    if (f.Parse)
                    {
                        c++;
                        // Stops after the first flagged file so one directory is never counted
                        // twice.
                        break;
                    }

                foreach (Directory d in _SubDirectories)
                    c += d.DirectoriesToParseCount;

                return c;
            }
        }

        public int FileToParseCount
        {
            get
            {
                int c = 0;

                foreach (File f in _Files)
                    if (f.Parse)
                        c++;

                foreach (Directory d in _SubDirectories)
                    c += d.FileToParseCount;

                return c;
            }
        }

        public int SearchedFiles
        {
            get
            {
                int c = 0;

                foreach (File f in _Files)
                    if (f.Searched)
                        c++;

                foreach (Directory d in _SubDirectories)
                    c += d.SearchedFiles;

                return c;
            }
        }

        #endregion

        public Directory(DirectoryInfo Directory,bool Traverse)
        {
            _Directory = Directory;
            _Files = new List<File>();
            _SubDirectories = new List<Directory>();

            // An empty catch means a folder that can't be listed keeps an empty file list instead
            // of failing the whole tree.
            try
            {
                FileInfo[] files = _Directory.GetFiles();

                foreach (FileInfo f in files)
                    _Files.Add(new File(f));
            }
            catch { }

            // The same Traverse flag is passed down, so the whole subtree is read eagerly by
            // recursion.
            if (Traverse)
            try
            {
                DirectoryInfo[] directories = _Directory.GetDirectories();

                foreach (DirectoryInfo d in directories)
                    _SubDirectories.Add(new Directory(d,Traverse));
            }
            catch { }
        }

        public void FindFilesToParse(List<StringMatch> Criteria)
        {
            foreach (File f in _Files)
                f.AssessName(Criteria);

            foreach (Directory d in _SubDirectories)
                d.FindFilesToParse(Criteria);
        }

        public void ParseFiles(DataSet DataSet, List<StringMatch> Criteria)
        {
            foreach (File f in _Files)
                if (f.Parse)
                    if (f.Search(Criteria))
                    {
                        // Table 0 needs at least five columns in this order: full path, extension,
                        // size, creation time, last access time.
                        DataRow row = DataSet.Tables[0].NewRow();

                        row[0] = f.FileInfo.FullName;
                        row[1] = f.FileInfo.Extension;
                        // Size in mebibytes with two decimals: 1,572,864 bytes gives 1.50 under a
                        // culture using those separators.
                        row[2] = String.Format("{0:n}", f.FileInfo.Length / (1024.0 * 1024.0));
                        row[3] = f.FileInfo.CreationTime;
                        row[4] = f.FileInfo.LastAccessTime;

                        // Only Rows.Add is locked; NewRow runs outside the lock, and the lock only
                        // serializes callers that lock the same DataSet.
                        lock(DataSet)
                            DataSet.Tables[0].Rows.Add(row);
                    }

            foreach (Directory d in _SubDirectories)
                d.ParseFiles(DataSet, Criteria);
        }
    }
}
