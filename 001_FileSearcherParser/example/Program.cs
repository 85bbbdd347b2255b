using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using FileSearcher.Parser;

namespace FileSearcher.Example
{
    /// <summary>
    /// Usage: mono FileSearcher.Example.exe FOLDER NAME_TEXT CONTENT_TEXT
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Expects three arguments; with fewer, this line or the two StringMatch lines below
            // throw IndexOutOfRangeException.
            DirectoryInfo folder = new DirectoryInfo(args[0]);

            // A Parser search over the folder and its subfolders
            Parser.Parser parser = new Parser.Parser();
            DataTable table = parser.Dataset.Tables.Add();
            foreach (string column in new string[] { "Name", "Folder", "Size", "Created", "Accessed", "Extension" })
                table.Columns.Add(column);

            // The state handler sets this on Idle and WaitOne below blocks until then, so the
            // table is read only after the parser reports Idle; if Idle never comes, Main waits
            // forever.
            ManualResetEvent idle = new ManualResetEvent(false);
            parser.StateChange += delegate (Parser.Parser.ParserState State)
            {
                Console.WriteLine("State: " + State);
                if (State == Parser.Parser.ParserState.Idle)
                    idle.Set();
            };
            parser.FileNameRequirements.Add(new StringMatch(args[1]));
            parser.ContentsRequirements.Add(new StringMatch(args[2]));
            parser.Parse(new List<DirectoryInfo> { folder }, true, false);
            idle.WaitOne();

            // These rows are read from the table added to parser.Dataset above.
            foreach (DataRow row in table.Rows)
                Console.WriteLine(String.Join(" | ", row.ItemArray));
            Console.WriteLine("Files: {0}, FilesMatchName: {1}, FilesParsed: {2}", parser.Files, parser.FilesMatchName, parser.FilesParsed);

            // The same search through the Directory tree
            Parser.Directory directory = new Parser.Directory(folder, true);
            // A separate DataSet: results is its first table, and ParseFiles is handed dataSet, so
            // the rows printed below come from there.
            DataSet dataSet = new DataSet();
            DataTable results = dataSet.Tables.Add();
            foreach (string column in new string[] { "Path", "Extension", "Size (MB)", "Created", "Accessed" })
                results.Columns.Add(column);

            // File names are assessed before any contents are searched.
            directory.FindFilesToParse(new List<StringMatch> { new StringMatch(args[1]) });
            directory.ParseFiles(dataSet, new List<StringMatch> { new StringMatch(args[2]) });

            foreach (DataRow row in results.Rows)
                Console.WriteLine(String.Join(" | ", row.ItemArray));
            Console.WriteLine("DirectoryCount: {0}, FileCount: {1}, DirectoriesToParseCount: {2}, FileToParseCount: {3}, SearchedFiles: {4}",
                directory.DirectoryCount, directory.FileCount, directory.DirectoriesToParseCount, directory.FileToParseCount, directory.SearchedFiles);
        }
    }
}
