using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using StringMatch = FileSearcher.Parser.StringMatch;
using Xunit;
using P = FileSearcher.Parser.Parser;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ParserTests : IDisposable
    {
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "ParserTests", Guid.NewGuid().ToString());

        public ParserTests()
        {
            Directory.CreateDirectory(Path.Combine(_Root, "sub"));
            // 2040 filler characters plus "Needle!!" make exactly 2048 bytes, the boundary the
            // size test uses and the "02 kb" expected below. The text sits at the end, so the
            // whole file must be read.
            System.IO.File.WriteAllText(Path.Combine(_Root, "alpha.txt"), new string('x', 2040) + "Needle!!");
            System.IO.File.WriteAllText(Path.Combine(_Root, "beta.log"), "no match here");
            // The upper-case extension and lower-case "needle" must still match "txt" and
            // "NEEDLE", so both comparisons ignore case.
            System.IO.File.WriteAllText(Path.Combine(_Root, "sub", "gamma.TXT"), "a needle");
            System.IO.File.WriteAllText(Path.Combine(_Root, "sub", "delta.txt"), "nothing");
        }

        public void Dispose()
        {
            Directory.Delete(_Root, true);
        }

        private List<P.ParserState> Run(P parser, bool traverse, bool allFiles)
        {
            // Parser rows need a table with six columns; Names reads the name from column 0.
            if (parser.Dataset.Tables.Count == 0)
                AddTable(parser.Dataset, 6);
            var states = new List<P.ParserState>();
            var idle = new ManualResetEvent(false);
            // The handler locks because the test waits on Idle, not on Parse returning.
            parser.StateChange += s => { lock (states) states.Add(s); if (s == P.ParserState.Idle) idle.Set(); };
            parser.Parse(new List<DirectoryInfo> { new DirectoryInfo(_Root) }, traverse, allFiles);
            Assert.True(idle.WaitOne(10000));
            return states;
        }

        private static void AddTable(DataSet data, int columns)
        {
            DataTable table = data.Tables.Add();
            for (int i = 0; i < columns; i++)
                table.Columns.Add();
        }

        private static string[] Names(P parser)
        {
            return parser.Dataset.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r[0]).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ParseFindsFilesByNameAndContent()
        {
            var parser = new P();
            parser.FileNameRequirements.Add(new StringMatch("txt"));
            parser.ContentsRequirements.Add(new StringMatch("NEEDLE"));
            parser.ContentsRequirements.Add(new StringMatch("!!"));

            var states = Run(parser, true, false);

            Assert.Equal(new[] { P.ParserState.QueryingFileSystem, P.ParserState.Parsing, P.ParserState.Idle }, states.ToArray());
            Assert.Equal(new[] { "alpha", "gamma" }, Names(parser));
            // alpha is 2048 bytes, shown as "02 kb"; columns 3 and 4 are left out of the
            // comparison.
            Assert.Equal(new object[] { "alpha", _Root, "02 kb", ".txt" },
                parser.Dataset.Tables[0].Select("Column1 = 'alpha'")[0].ItemArray.Where((v, i) => i != 3 && i != 4).ToArray());
            Assert.Equal(4, parser.Files);
            Assert.Equal(3, parser.FilesMatchName);
            Assert.Equal(3, parser.FilesParsed);

            // Without subfolders, and a second search on the same parser clears the rows
            Run(parser, false, false);
            Assert.Equal(new[] { "alpha" }, Names(parser));
            // Without subfolders only alpha and beta are seen.
            Assert.Equal(2, parser.Files);

            // All files with a name text too, no content text: each file once
            var all = new P();
            all.FileNameRequirements.Add(new StringMatch("txt"));
            Run(all, true, true);
            // beta.log is listed even though it lacks the name text, so with all files set the
            // name text does not filter.
            Assert.Equal(new[] { "alpha", "beta", "delta", "gamma" }, Names(all));
            Assert.Equal(all.Files, all.FilesMatchName);
        }

        [Fact]
        public void SizeLimitsAreInclusive()
        {
            var parser = new P { Larger = true, LargerSize = 2048 };
            Run(parser, true, true);
            Assert.Equal(new[] { "alpha" }, Names(parser));

            parser = new P { Smaller = true, SmallerSize = 8 };
            Run(parser, true, true);
            // Sizes are 7 (delta), 8 (gamma) and 13 (beta) bytes, so a limit of 8 keeps gamma.
            Assert.Equal(new[] { "delta", "gamma" }, Names(parser));
        }

        [Theory]
        [InlineData(P.DateType.Create, 2003)]
        [InlineData(P.DateType.LastAccessed, 2002)]
        [InlineData(P.DateType.Modified, 2003)]
        public void DateRangeIsInclusive(P.DateType type, int year)
        {
            foreach (string f in Directory.GetFiles(_Root, "*", SearchOption.AllDirectories))
            {
                bool alpha = f.EndsWith("alpha.txt");
                // Only alpha gets 2002/2003, so a one-day range selects it alone.
                System.IO.File.SetLastAccessTime(f, new DateTime(alpha ? 2002 : 2012, 1, 1));
                System.IO.File.SetLastWriteTime(f, new DateTime(alpha ? 2003 : 2013, 1, 1));
            }
            var day = new DateTime(year, 1, 1);
            var parser = new P { DateRange = true, DateAccessType = type, StartDate = day, EndDate = day };
            Run(parser, true, true);
            Assert.Equal(new[] { "alpha" }, Names(parser));
        }

        [Fact]
        public void KillParseEndsTheSearch()
        {
            // 300 large files keep the search running long enough to be killed part way.
            for (int i = 0; i < 300; i++)
                System.IO.File.WriteAllText(Path.Combine(_Root, "many" + i + ".txt"), new string('y', 200000) + "needle");
            var parser = new P();
            AddTable(parser.Dataset, 6);
            parser.ContentsRequirements.Add(new StringMatch("needle"));
            var states = new List<P.ParserState>();
            var parsing = new ManualResetEvent(false);
            parser.StateChange += s => { lock (states) states.Add(s); if (s == P.ParserState.Parsing) parsing.Set(); };

            parser.Parse(new List<DirectoryInfo> { new DirectoryInfo(_Root) }, true, true);
            Assert.True(parsing.WaitOne(10000));
            Thread.Sleep(100);
            parser.KillParse();
            int rows = parser.Dataset.Tables[0].Rows.Count;
            Thread.Sleep(1000);

            Assert.Equal(P.ParserState.Idle, states.Last());
            Assert.Equal(3, states.Count);
            // No rows are added after the kill, and no state follows Idle.
            Assert.Equal(rows, parser.Dataset.Tables[0].Rows.Count);
            // 302 is every possible match: the 300 files plus alpha and gamma.
            Assert.True(rows < 302);

            // A parser with no handler attached stops quietly too
            new P().KillParse();
        }

        [Fact]
        public void DirectoryTreeCountsAndSearchesMarkedFiles()
        {
            // 1572858 + 6 = 1572864 bytes, exactly 1.5 MB, shown as "1.50" under the invariant
            // culture set next.
            System.IO.File.WriteAllText(Path.Combine(_Root, "sub", "big.txt"), new string('z', 1572858) + "needle");
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            var flat = new FileSearcher.Parser.Directory(new DirectoryInfo(_Root), false);
            // Without traversal only the root and its two files count.
            Assert.Equal(1, flat.DirectoryCount);
            Assert.Equal(2, flat.FileCount);

            var tree = new FileSearcher.Parser.Directory(new DirectoryInfo(_Root), true);
            Assert.Equal(2, tree.DirectoryCount);
            Assert.Equal(5, tree.FileCount);

            // alpha, gamma.TXT, delta and big contain ".txt", spread over two directories.
            tree.FindFilesToParse(new List<StringMatch> { new StringMatch(".txt") });
            Assert.Equal(2, tree.DirectoriesToParseCount);
            Assert.Equal(4, tree.FileToParseCount);

            var data = new DataSet();
            AddTable(data, 5);
            tree.ParseFiles(data, new List<StringMatch> { new StringMatch("needle") });

            Assert.Equal(4, tree.SearchedFiles);
            var rows = data.Tables[0].Rows.Cast<DataRow>().ToDictionary(r => Path.GetFileName((string)r[0]), r => r);
            Assert.Equal(new[] { "alpha.txt", "big.txt", "gamma.TXT" }, rows.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray());
            // These rows hold the full path in column 0, unlike the Parser's rows.
            Assert.Equal(Path.Combine(_Root, "sub", "big.txt"), rows["big.txt"][0]);
            Assert.Equal(".txt", rows["big.txt"][1]);
            Assert.Equal("1.50", rows["big.txt"][2]);
        }
    }
}
