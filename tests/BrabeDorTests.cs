using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BrabeDor.BulkImageResizer;
using BrabeDor.Utilities;
using Xunit;

namespace Tests
{
    public class BrabeDorTests
    {
        /// <summary>
        /// A length that Encrypt accepts; a 16-byte IV makes it return an empty string.
        /// </summary>
        private static readonly byte[] IV = new byte[32];

        [Fact]
        public void EncryptDecryptRoundTripsAndFailsOnBadInput()
        {
            string encrypted = Security.Encrypt("some text ünïcode", "key", IV);

            Assert.NotEqual("some text ünïcode", encrypted);
            Assert.Equal("some text ünïcode", Security.Decrypt(encrypted, "key", IV));
            // A wrong key gives null rather than throwing.
            Assert.Null(Security.Decrypt(encrypted, "other key", IV));
            Assert.Null(Security.Decrypt("not base 64!", "key", IV));
            // On failure, Encrypt gives "" while Decrypt gives null.
            Assert.Equal("", Security.Encrypt("text", "key", new byte[16]));
        }

        [Fact]
        public void ValidKeyNeedsAnEmailAddress()
        {
            Assert.True(Security.ValidKey(new License { EmailAddress = "someone@example.org" }));
            // ValidKey needs text before the @ and a whole address. A missing address or a null
            // license gives false rather than throwing.
            Assert.False(Security.ValidKey(new License { EmailAddress = "@example.org" }));
            Assert.False(Security.ValidKey(new License { EmailAddress = "someone" }));
            Assert.False(Security.ValidKey(new License()));
            Assert.False(Security.ValidKey(null));
        }

        [Fact]
        public void SerializationRoundTripsAndRejectsOtherTypes()
        {
            var statistic = new Statistic { ProductInfo = "Resizer", Licensed = true, LicenseID = 7 };
            statistic.Add(new Conversion { NumImages = 3, Type = "png", Start = new DateTime(2020, 1, 2) });
            statistic.AddAudit("one");

            var back = (Statistic)Serialization.DeserializeObject(Serialization.SerializeObject(statistic), typeof(Statistic));
            Assert.Equal("Resizer", back.ProductInfo);
            Assert.True(back.Licensed);
            Assert.Equal(7, back.LicenseID);
            Assert.Equal(3, back.Conversions[0].NumImages);
            Assert.Equal(new DateTime(2020, 1, 2), back.Conversions[0].Start);
            Assert.Equal(statistic.Entries, back.Entries);

            // Markup characters in Comments must survive the XML round trip.
            var feedback = (Feedback)Serialization.DeserializeObject(Serialization.SerializeObject(new Feedback { Email = "a@b", Comments = "<fine> & good" }), typeof(Feedback));
            Assert.Equal("<fine> & good", feedback.Comments);
            Assert.Equal("a@b", feedback.Email);

            string license = Serialization.SerializeObject(new License { Name = "N", ID = 4, LicenseKey = "K" });
            Assert.Equal(4, ((License)Serialization.DeserializeObject(license, typeof(License))).ID);
            // XML of another type, or text that is not XML, gives null rather than throwing.
            Assert.Null(Serialization.DeserializeObject(license, typeof(Feedback)));
            Assert.Null(Serialization.DeserializeObject("not xml", typeof(License)));
        }

        [Fact]
        public void SaveFileMakesFoldersAndLoadFileReadsBack()
        {
            string root = Path.Combine(Path.GetTempPath(), "BrabeDorTests", Guid.NewGuid().ToString());
            string file = Path.Combine(root, "a", "b", "file.txt");

            FileUtilities.SaveFile(file, "contents\nline two");

            Assert.Equal("contents\nline two", FileUtilities.LoadFile(file));
            // A missing file loads as "".
            Assert.Equal("", FileUtilities.LoadFile(Path.Combine(root, "missing.txt")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void EndConvertStampsOnlyTheLastConversion()
        {
            var statistic = new Statistic();
            // With no conversions yet, EndConvert must not throw.
            statistic.EndConvert();
            statistic.Add(new Conversion { Type = "first" });
            statistic.Add(new Conversion { Type = "last" });

            statistic.EndConvert();
            statistic.AddAudit("done");

            Assert.Equal(default(DateTime), statistic.Conversions[0].End);
            Assert.Equal("last", statistic.Conversions[1].Type);
            Assert.True(DateTime.Now - statistic.Conversions[1].End < TimeSpan.FromMinutes(1));
            // An entry is a non-empty prefix, then ":" and the audit text.
            Assert.EndsWith(":done", statistic.Entries[0]);
            Assert.True(statistic.Entries[0].Length > ":done".Length);
        }

        [Fact]
        public void CommunicationPostsToTheServerAndFailsWhenNoneListens()
        {
            // Bind to port 0 so the OS picks a free port, then release it for StatsServer. Another
            // process could take it in between.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string log = Path.GetTempFileName();
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StatsServer.exe");
            var process = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\" " + port + " \"" + log + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            try
            {
                // Wait for the server's first line so it is listening before anything is posted.
                Assert.StartsWith("Listening", process.StandardOutput.ReadLine());
                // Communication's requests go through the default proxy, so this sends them to
                // StatsServer whatever host they name.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");

                Assert.True(Communication.SendToServer("Stat", "ab+c/d==", "Prog"));
                Assert.Equal("ab+c/d==", Communication.SendToServerWithResponse("Stat", "ab+c/d==", "Prog"));
                // The server logs and answers Data as it arrived, "ab c/d^^".
                // SendToServerWithResponse still returns "ab+c/d==", so it turns the answer back
                // into the text sent.
                Assert.Equal(new[] { "Prog Stat ab c/d^^", "Prog Stat ab c/d^^" }, File.ReadAllLines(log));

                process.Kill();
                process.WaitForExit();
                // With no server, the calls give false and "" rather than throwing.
                Assert.False(Communication.SendToServer("Stat", "x", "Prog"));
                Assert.Equal("", Communication.SendToServerWithResponse("Stat", "x", "Prog"));
            }
            finally
            {
                // The default proxy is process-wide, so it is restored even when an assert fails.
                WebRequest.DefaultWebProxy = proxy;
                if (!process.HasExited)
                    process.Kill();
                File.Delete(log);
            }
        }
    }
}
