using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MassFileMover;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so each test gets its
    /// own temp tree and form.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "MainFormTests", Guid.NewGuid().ToString());
        private readonly string _Source;
        private readonly string _Dest;
        private readonly MainForm _Form = new MainForm();

        public MainFormTests()
        {
            _Source = Path.Combine(_Root, "source");
            _Dest = Path.Combine(_Root, "dest");
            Directory.CreateDirectory(Path.Combine(_Source, "a", "b"));
            // A folder with no files, which the directories-only copy must not create.
            Directory.CreateDirectory(Path.Combine(_Source, "empty"));
            Directory.CreateDirectory(_Dest);
            foreach (string f in new[] { "top.txt", "a/one.txt", "a/two.bin", "a/b/three.txt" })
                File.WriteAllText(Path.Combine(_Source, f), "contents of " + f);
            _Form.Show();
        }

        public void Dispose()
        {
            if (!_Form.IsDisposed)
                _Form.Close();
            Directory.Delete(_Root, true);
        }

        private T Get<T>(string name) where T : Control
        {
            // Searches nested controls too. Throws if none has that name.
            return (T)_Form.Controls.Find(name, true)[0];
        }

        private static ToolStripMenuItem Menu(MainForm form, string name)
        {
            return Items(((MenuStrip)form.Controls.Find("menuStrip1", true)[0]).Items).First(i => i.Name == name);
        }

        private static IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            // Flattens the menu tree. Cast throws if any item, a separator for one, is not a
            // ToolStripMenuItem.
            return items.Cast<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
        }

        private string[] Log
        {
            // The form writes the newest line first, so Log[0] is the latest; blank lines are
            // dropped.
            get { return Get<TextBox>("txtOutput").Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries); }
        }

        /// <summary>
        /// DoEvents lets the form handle queued messages, such as log updates, while the test
        /// waits. The test fails after 30 seconds.
        /// </summary>
        private static void Pump(Func<bool> until)
        {
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Every field is set, so no value carries over from the form's defaults or an earlier run.
        /// </summary>
        private void StartCopy(int threads, bool erase = false, bool directoriesOnly = false, string sourceEnd = "")
        {
            Get<TextBox>("txtSourceDir").Text = _Source + sourceEnd;
            Get<TextBox>("txtDestDir").Text = _Dest;
            Get<NumericUpDown>("numericUpDown1").Value = threads;
            Get<CheckBox>("chkErase").Checked = erase;
            Get<CheckBox>("chkDirectories").Checked = directoriesOnly;
            Get<Button>("btnCopy").PerformClick();
        }

        private string[] Copy(int threads, bool erase = false, bool directoriesOnly = false, string sourceEnd = "")
        {
            StartCopy(threads, erase, directoriesOnly, sourceEnd);
            // "Stopping" as the newest line marks the end. After it the button reads "Copy" again
            // and the inputs are enabled.
            Pump(() => Log[0] == "Stopping");
            Assert.Equal("Copy", Get<Button>("btnCopy").Text);
            Assert.True(Get<TextBox>("txtSourceDir").Enabled);
            return Log;
        }

        private string[] DestFiles()
        {
            // Paths relative to dest, sorted: ".../dest/a/one.txt" becomes "a/one.txt".
            return Directory.GetFiles(_Dest, "*", SearchOption.AllDirectories).Select(f => f.Substring(_Dest.Length + 1)).OrderBy(f => f).ToArray();
        }

        [Theory]
        [InlineData("")]
        [InlineData("/")]
        public void CopyCopiesTheTreeAndLogsNewestFirst(string sourceEnd)
        {
            string[] log = Copy(3, sourceEnd: sourceEnd);

            Assert.Equal(new[] { "Stopping", "Moving files", "Loading file list", "Deleting destination directory", "Starting" }, log);
            Assert.Equal(new[] { "a/b/three.txt", "a/one.txt", "a/two.bin", "top.txt" }, DestFiles());
            Assert.Equal("contents of a/b/three.txt", File.ReadAllText(Path.Combine(_Dest, "a/b/three.txt")));
        }

        [Fact]
        public void AFolderThatCannotBeMadeIsLoggedAndTheRestCopied()
        {
            // A file named "a" keeps the folder a from being created, so nothing under it can be
            // copied.
            File.WriteAllText(Path.Combine(_Dest, "a"), "a file in the way");

            string[] log = Copy(1);

            Assert.Contains("Error Creating Directory: " + Path.Combine(_Dest, "a"), log);
            Assert.Contains("Error Copying File: " + Path.Combine(_Source, "a", "one.txt"), log);
            Assert.Equal(new[] { "a", "top.txt" }, DestFiles());
        }

        [Fact]
        public void EraseDestinationContentsRemovesWhatWasThere()
        {
            File.WriteAllText(Path.Combine(_Dest, "stale.txt"), "old");

            Copy(2, erase: true);

            Assert.Equal(new[] { "a/b/three.txt", "a/one.txt", "a/two.bin", "top.txt" }, DestFiles());
        }

        [Fact]
        public void OnlyCreateDirectoriesMakesTheFoldersThatHoldFiles()
        {
            Copy(2, directoriesOnly: true);

            Assert.Empty(DestFiles());
            Assert.True(Directory.Exists(Path.Combine(_Dest, "a", "b")));
            Assert.False(Directory.Exists(Path.Combine(_Dest, "empty")));
        }

        [Theory]
        [InlineData("source", "Error: Source directory does not exist!")]
        [InlineData("dest", "Error: Destination directory does not exist!")]
        public void MissingFolderIsReportedAndTheFormReset(string missing, string error)
        {
            Directory.Delete(Path.Combine(_Root, missing), true);

            Assert.Equal(new[] { "Stopping", error, "Starting" }, Copy(2));
        }

        [Fact]
        public void FilesAlreadyAtDestinationAreLoggedAndLeftWhileTheRestIsCopied()
        {
            // 40 new files many0 to many39. Dest already holds the 20 even ones, each containing
            // "mine".
            for (int i = 0; i < 40; i++)
                File.WriteAllText(Path.Combine(_Source, "a", "many" + i), "new");
            Directory.CreateDirectory(Path.Combine(_Dest, "a"));
            for (int i = 0; i < 40; i += 2)
                File.WriteAllText(Path.Combine(_Dest, "a", "many" + i), "mine");

            string[] log = Copy(1);

            // The digits are trimmed so the line matches whichever many file failed last.
            Assert.Equal(new[] { "Stopping", "Error Copying File: " + Path.Combine(_Source, "a", "many") }, log.Take(2).Select(l => l.TrimEnd("0123456789".ToCharArray())));
            Assert.Equal(20, log.Count(l => l.StartsWith("Error Copying File: ")));
            Assert.Equal("mine", File.ReadAllText(Path.Combine(_Dest, "a", "many0")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(_Dest, "a", "many1")));
            // 4 original files plus the 40 many files gives 44, counting the 20 that were kept.
            Assert.Equal(44, DestFiles().Length);
        }

        // A named pipe in the source blocks the single copy thread, with the files of the
        // subfolders still queued behind it.
        private string StartBlockedCopy()
        {
            string pipe = Path.Combine(_Source, "pipe");
            // Needs mkfifo. Reading a FIFO blocks until a writer opens it.
            Process.Start("mkfifo", pipe).WaitForExit();
            StartCopy(1);
            Pump(() => Get<Label>("lblFiles").Text != "0");
            Assert.InRange(int.Parse(Get<Label>("lblFiles").Text), 3, 5);
            return pipe;
        }

        [Fact]
        public void StopEndsARunningCopyAndTheQueueEmpties()
        {
            StartBlockedCopy();

            // While a copy runs, the same button stops it.
            Get<Button>("btnCopy").PerformClick();
            Pump(() => Get<Label>("lblFiles").Text == "0");

            Assert.Equal("Stopping", Log[0]);
            Assert.Equal("Copy", Get<Button>("btnCopy").Text);
            // No folder a shows the queued files were never copied.
            Assert.False(Directory.Exists(Path.Combine(_Dest, "a")));
        }

        [Fact]
        public void ExitClosesTheFormAndStopsTheCopy()
        {
            string pipe = StartBlockedCopy();

            Menu(_Form, "exitToolStripMenuItem").PerformClick();
            // A copy thread still reading the pipe would go on with the queued files.
            var writer = new Thread(() => File.WriteAllText(pipe, "data")) { IsBackground = true };
            writer.Start();
            Thread.Sleep(1000);
            writer.Abort();

            Assert.True(_Form.IsDisposed);
            Assert.False(Directory.Exists(Path.Combine(_Dest, "a")));
        }

        [Fact]
        public void ThemeIsCheckedSavedAndRestoredAtStart()
        {
            // Settings is internal, so it is reached by reflection.
            var settings = (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("MassFileMover.Properties.Settings").GetProperty("Default").GetValue(null);
            string saved = (string)settings["Theme"];
            try
            {
                Menu(_Form, "menuOffice2007Silver").PerformClick();

                Assert.Equal(new[] { "menuOffice2007Silver" }, Menu(_Form, "themeToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>().Where(m => m.Checked).Select(m => m.Name));
                // Reload throws away the in-memory value, so reading the class name afterwards
                // proves the menu click saved it.
                settings["Theme"] = "";
                settings.Reload();
                Assert.Equal(typeof(PaletteOffice2007Silver).FullName, settings["Theme"]);

                // Set in memory only: the new form must take the theme from Settings when it
                // starts.
                settings["Theme"] = typeof(PaletteOffice2007Black).FullName;
                using (var next = new MainForm())
                {
                    next.Show();
                    Assert.IsType<PaletteOffice2007Black>(KryptonManager.CurrentGlobalPalette);
                    Assert.True(Menu(next, "menuOffice2007Black").Checked);
                    Assert.False(Menu(next, "menuOffice2007Blue").Checked);
                    Assert.NotNull(next.Icon);
                    next.Close();
                }
            }
            finally
            {
                // Restores the default theme and the user's saved value, so no other test or run
                // is affected.
                Menu(_Form, "menuOffice2007Blue").PerformClick();
                settings["Theme"] = saved;
                settings.Save();
            }
        }

        [Fact]
        public void AboutOpensAndCloses()
        {
            bool seen = false;
            // A forms timer ticks on the UI thread inside the dialog's message loop. That lets it
            // reach the About form before the menu click returns.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                About about = Application.OpenForms.OfType<About>().FirstOrDefault();
                if (about != null && about.Visible)
                {
                    seen = true;
                    ((Button)about.Controls.Find("btnOK", true)[0]).PerformClick();
                }
            };
            timer.Start();

            Menu(_Form, "aboutToolStripMenuItem").PerformClick();
            timer.Dispose();

            Assert.True(seen);
            Assert.Empty(Application.OpenForms.OfType<About>());
        }
    }
}
