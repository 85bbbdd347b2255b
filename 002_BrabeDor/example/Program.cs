using System;
using System.IO;
using BrabeDor.BulkImageResizer;
using BrabeDor.Utilities;

namespace BrabeDor.Example
{
    /// <summary>
    /// Usage: http_proxy=http://127.0.0.1:PORT mono BrabeDor.Example.exe
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string key = "example key";
            // Encrypt gives an empty string for a 16-byte IV (see BrabeDorTests), so this IV has
            // 32 bytes: 0, 1, ..., 31.
            byte[] iv = new byte[32];
            for (int i = 0; i < iv.Length; i++)
                iv[i] = (byte)i;

            Statistic statistic = new Statistic();
            statistic.ProductInfo = "Bulk Image Resizer";
            Conversion conversion = new Conversion();
            conversion.Start = DateTime.Now;
            conversion.NumImages = 12;
            conversion.Type = "jpg";
            statistic.Add(conversion);
            statistic.AddAudit("Converted 12 images");
            statistic.EndConvert();
            Console.WriteLine("Conversion ended: " + statistic.Conversions[0].End);

            string xml = Serialization.SerializeObject(statistic);
            Console.WriteLine("Serialized: " + xml.Length + " characters");

            string encrypted = Security.Encrypt(xml, key, iv);
            // Throws ArgumentOutOfRangeException if Encrypt returns fewer than 40 characters, as
            // its empty result would be.
            Console.WriteLine("Encrypted: " + encrypted.Substring(0, 40) + "...");

            // A new GUID folder on each run. SaveFile creates the missing folders.
            string file = Path.Combine(Path.GetTempPath(), "BrabeDorExample", Guid.NewGuid().ToString(), "statistic.txt");
            FileUtilities.SaveFile(file, encrypted);
            Console.WriteLine("Saved and loaded back the same: " + (FileUtilities.LoadFile(file) == encrypted));

            Console.WriteLine("SendToServer: " + Communication.SendToServer("Statistic", encrypted, "Example"));
            // The answer can be decrypted below only when the server echoes the Data value, as
            // StatsServer does.
            string answer = Communication.SendToServerWithResponse("Statistic", encrypted, "Example");
            Console.WriteLine("Answer is the data sent: " + (answer == encrypted));

            Statistic back = (Statistic)Serialization.DeserializeObject(Security.Decrypt(answer, key, iv), typeof(Statistic));
            Console.WriteLine(back == null ? "No statistic came back" : "Statistic came back: " + back.ProductInfo + ", " + back.Conversions[0].NumImages + " images, audit \"" + back.Entries[0] + "\"");
        }
    }
}
