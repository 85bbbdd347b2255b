/*
 * Searches folder trees for files by size, date, name and contents on background threads and
 * collects the hits as rows in a DataSet. Parse resets counters and starts one query thread, which
 * walks the roots into _ToMatch, filters them into _ToParse, then starts four workers that drain
 * _ToParse and push hits into _Results. The query thread moves _Results into table 0 of Dataset
 * every 200 ms until all workers have ended, raising StateChange as it goes from
 * QueryingFileSystem to Parsing to Idle. Dataset must already hold a six-column table before Parse
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;

namespace FileSearcher.Parser
{
    public class Parser
    {
        #region Delegates

        public delegate void StateChanged(ParserState State);

        #endregion

        #region Enums

        public enum ParserState
        {
            Idle,
            QueryingFileSystem,
            Parsing
        }

        public enum DateType
        {
            Create,
            LastAccessed,
            Modified
        }

        #endregion

        #region Privates

        bool _SearchAllFiles = false;

        private List<StringMatch> _FileNameRequirements = new List<StringMatch>();
        private List<StringMatch> _ContentsRequirements = new List<StringMatch>();

        private bool _TraverseSubdirectories;
        /// <summary>
        /// When true, every file that passes the size and date filters is queued, whatever its
        /// name.
        /// </summary>
        private bool _AllFiles;

        /// <summary>
        /// Filled and drained only on the query thread, so it is not locked.
        /// </summary>
        private Queue<FileInfo> _ToMatch = new Queue<FileInfo>();
        /// <summary>
        /// Fully filled before any worker starts; workers then take from it under a lock.
        /// </summary>
        private Queue<FileInfo> _ToParse = new Queue<FileInfo>();
        /// <summary>
        /// Written by workers and read by the query thread, both under a lock on this queue.
        /// </summary>
        private Queue<FileInfo> _Results = new Queue<FileInfo>();


        /// <summary>
        /// Counts every file listed, before any filter.
        /// </summary>
        private int _FilesTotal = 0;
        private int _FilesMatchName = 0;
        private int _FilesParsed = 0;
        private List<DirectoryInfo> _RootDirectories;
        private DataSet _Dataset = new DataSet();

        private Thread _QueryThread;

        private ParserState _ParserState = ParserState.Idle;

        private List<Thread> _ParserThreads;

        #endregion

        #region Properties

        /// <summary>
        /// Compared with FileInfo.Length in bytes: a LargerSize of 1024 drops files under 1024
        /// bytes.
        /// </summary>
        public bool Larger { get; set; }
        public int LargerSize { get; set; }
        public bool Smaller { get; set; }
        public int SmallerSize { get; set; }
        /// <summary>
        /// Both bounds are inclusive: a timestamp equal to StartDate or EndDate passes.
        /// </summary>
        public bool DateRange { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateType DateAccessType { get; set; }

        public int Files
        {
            get { return _FilesTotal; }
        }

        public List<StringMatch> FileNameRequirements
        {
            get
            {
                return _FileNameRequirements;
            }
            set
            {
                _FileNameRequirements = value;
            }
        }

        /// <summary>
        /// Setting this raises StateChange when a handler is attached, even when the value is unchanged.
        /// </summary>
        public ParserState State
        {
            get
            {
                return _ParserState;
            }
            set
            {
                _ParserState = value;

                if (StateChange != null)
                    StateChange(_ParserState);
            }
        }

        public DataSet Dataset
        {
            get
            {
                return _Dataset;
            }
            set
            {
                _Dataset = value;
            }
        }

        public List<StringMatch> ContentsRequirements
        {
            get
            {
                return _ContentsRequirements;
            }
            set
            {
                _ContentsRequirements = value;
            }
        }

        public int FilesParsed
        {
            get
            {
                return _FilesParsed;
            }
            // Workers bump the field through Interlocked; this setter writes it plainly and Parse
            // uses it to reset to 0 before threads start.
            set
            {
                _FilesParsed = value;
            }
        }

        public int FilesMatchName
        {
            get
            {
                return _FilesMatchName;
            }
            set
            {
                _FilesMatchName = value;
            }
        }
  

        #endregion

        public event StateChanged StateChange;

        public void Parse(List<DirectoryInfo> RootDirectories, bool TraverseSubDirectories, bool AllFiles)
        {
            _RootDirectories = RootDirectories;

            _TraverseSubdirectories = TraverseSubDirectories;
            _AllFiles = AllFiles;

            _ToMatch = new Queue<FileInfo>();


            _ToParse = new Queue<FileInfo>();

            _Results = new Queue<FileInfo>();

            // Tables[0] needs Dataset to hold a table already; a new DataSet has none.
            _Dataset.Tables[0].Rows.Clear();

            FilesParsed = 0;
            FilesMatchName = 0;

            _FilesTotal = 0;

            _ParserThreads = new List<Thread>();

            // Returns at once; as a background thread the query does not keep the process alive.
            _QueryThread = new Thread(new ThreadStart(QueryDirectories));
            _QueryThread.IsBackground = true;
            _QueryThread.Start();

        }

        /// <summary>
        /// Aborts the query thread and every worker not already aborted, then sets Idle, raising
        /// StateChange on the caller's thread.
        /// </summary>
        public void KillParse()
        {
            if (_QueryThread != null)
                if (_QueryThread.ThreadState != ThreadState.Aborted)
                    _QueryThread.Abort();

            if (_ParserThreads != null)
                foreach (Thread t in _ParserThreads)
                    if(t.ThreadState != ThreadState.Aborted)
                        t.Abort();

            State = ParserState.Idle;
        }

        #region Parsing

        private void QueryDirectories()
        {
            State = ParserState.QueryingFileSystem;

            // The whole walk ends before any name matching starts, so _FilesTotal is final once
            // Parsing begins.
            foreach (DirectoryInfo d in _RootDirectories)
                ParseDirectory(d);

            MatchFiles();

            // The name-match count is the most results there can be, so it is used as the
            // capacity.
            _Results = new Queue<FileInfo>(_FilesMatchName);

            State = ParserState.Parsing;

            // Workers start only after _ToParse is full, so a worker that finds it empty can stop
            // for good.
            for (int i = 0; i < 4; i++)
                _ParserThreads.Add(new Thread(new ThreadStart(Parse)));

            for (int i = 0; i < 4; i++)
            {
                _ParserThreads[i].IsBackground = true;
                _ParserThreads[i].Start();
            }

            bool finished;


            while (true)
            {
                // Liveness is checked before draining, so results queued by a worker just before
                // it ended are still moved in this same pass before the loop breaks.
                finished = true;

                // A worker that is running, or waiting on a lock, is still alive; only a worker
                // that has ended counts as finished.
                foreach (Thread t in _ParserThreads)
                    if (t.IsAlive)
                    {
                        finished = false;
                        break;
                    }

                // Count is read outside the lock; only this thread dequeues, so it can only grow
                // meanwhile.
                while (_Results.Count > 0)
                {
                    FileInfo fi;

                    lock(_Results)
                        fi = _Results.Dequeue();

                    if (fi != null)
                    {
                        DataRow row = _Dataset.Tables[0].NewRow();

                        // The extension is cut from the name: report.txt gives report.
                        row[0] = fi.Name.Remove(fi.Name.LastIndexOf(fi.Extension), fi.Extension.Length);
                        row[1] = fi.Directory.FullName;
                        // Whole kibibytes by integer division: 2,621,440 bytes gives 2560, shown
                        // as 2,560 kb under a culture using commas.
                        row[2] = String.Format("{0:0,0} kb", fi.Length / 1024);
                        row[3] = fi.CreationTime;
                        row[4] = fi.LastAccessTime;
                        // This table's six columns are name, folder, size, creation time, last
                        // access time, extension.
                        row[5] = fi.Extension;

                        lock (_Dataset)
                            _Dataset.Tables[0].Rows.Add(row);
                    }
                }

                if (finished)
                    break;

                Thread.Sleep(200);
                
            }

            State = ParserState.Idle;

            Thread.CurrentThread.Abort();
        }

        /// <summary>
        /// Depth-first recursion; a folder that can't be listed adds no files but its subfolders
        /// are still tried.
        /// </summary>
        private void ParseDirectory(DirectoryInfo Directory)
        {
            FileInfo[] files = new FileInfo[0];

            try
            {
                files = Directory.GetFiles();
            }
            catch { }

            _FilesTotal += files.Length;

            foreach (FileInfo f in files)
                _ToMatch.Enqueue(f);


            if (_TraverseSubdirectories)
            {
                try
                {
                    DirectoryInfo[] directories = Directory.GetDirectories();

                    foreach (DirectoryInfo d in directories)
                        ParseDirectory(d);
                }
                catch { }
            }
        }

        private void MatchFiles()
        {
            while (_ToMatch.Count > 0)
                MatchFile(_ToMatch.Dequeue());
        }

        private void MatchFile(FileInfo File)
        {
            // Filters run as size, date, then name, and the first that fails drops the file.
            if (Larger)
                if (File.Length < LargerSize)
                    return;

            if (Smaller)
                if (File.Length > SmallerSize)
                    return;

            if (DateRange)
            {
                // Modified is checked against LastWriteTime.
                if (DateAccessType == DateType.Create)
                {
                    if (File.CreationTime < StartDate || File.CreationTime > EndDate)
                        return;
                }
                else if (DateAccessType == DateType.LastAccessed)
                {
                    if (File.LastAccessTime < StartDate || File.LastAccessTime > EndDate)
                        return;
                }
                else if (DateAccessType == DateType.Modified)
                {
                    if (File.LastWriteTime < StartDate || File.LastWriteTime > EndDate)
                        return;
                }
            }

            // With AllFiles on, every file that passes the filters above is queued once, and the
            // name patterns are not checked.
            if (_AllFiles)
            {
                FilesMatchName++;
                _ToParse.Enqueue(File);
                return;
            }

            // A file is queued once, for the first matching pattern; with no patterns and AllFiles
            // off, nothing is queued.
            foreach (StringMatch s in _FileNameRequirements)
                if (s.Search(File.Name))
                {
                    FilesMatchName++;
                    _ToParse.Enqueue(File);
                    break;
                }


        }

        private void Parse()
        {
            while (_ToParse.Count > 0)
            {
                FileInfo fi;

                lock (_ToParse)
                {
                    // Count is checked again inside the lock, so when two workers race for the
                    // last file, one takes it and the other stops.
                    if (_ToParse.Count == 0)
                        break;
                    fi = _ToParse.Dequeue();
                }
                
                // The four workers count together, so the increment is atomic.
                Interlocked.Increment(ref _FilesParsed);

                // With no content patterns, every queued file is a result.
                if (_ContentsRequirements.Count == 0)
                    AddFileToDataset(fi);
                else
                {
                    try
                    {
                        string contents;

                        // The whole file is read into memory as text.
                        using (FileStream fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read))
                        using (StreamReader sr = new StreamReader(fs))
                            contents = sr.ReadToEnd();

                        // The file is added once, for the first content pattern that is found. The
                        // workers share the patterns, so each reads its own Search result, not Found.
                        foreach (StringMatch s in _ContentsRequirements)
                        {
                            if (s.Search(contents))
                            {
                                AddFileToDataset(fi);
                                break;
                            }
                        }

                        contents = null;
                    }
                    catch { }
                }
            }

            Thread.CurrentThread.Abort();
        }

        /// <summary>
        /// Only queues the file; the query thread builds the DataSet row.
        /// </summary>
        private void AddFileToDataset(FileInfo File)
        {
            lock (_Results)
                _Results.Enqueue(File);
        }

        #endregion
    }
}
