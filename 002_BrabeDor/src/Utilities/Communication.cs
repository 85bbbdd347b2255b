using System;
using System.IO;
using System.Net;

namespace BrabeDor.Utilities
{
    public class Communication
    {
        /// <summary>
        /// Posts the data as a form body and returns true once the reply has been read; any
        /// failure, network or otherwise, returns false. The reply is only written to the console.
        /// </summary>
        public static bool SendToServer(string Method, string EncyptedData, string Program)
        {
            try
            {
                WebRequest request = WebRequest.Create("http://www.stats-host.example/Statistics.ashx");
                request.Method = "POST";
                // The body is not URL-encoded, so base64 '=' would clash with the key=value
                // separator; '+' and '=' are replaced with a space and '^'.
                EncyptedData = EncyptedData.Replace("+", " ");
                EncyptedData = EncyptedData.Replace("=", "^");
                // Program and Method are inserted raw, so they must not contain '&' or '='.
                string postData = "Program=" + Program + "&Method=" + Method + "&Data=" + EncyptedData;
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                byte[] byteArray = encoding.GetBytes(postData);
                // Set the ContentType property of the WebRequest.
                request.ContentType = "application/x-www-form-urlencoded";
                // Set the ContentLength property of the WebRequest.
                request.ContentLength = byteArray.Length;
                // Get the request stream.
                Stream dataStream = request.GetRequestStream();
                // Write the data to the request stream.
                dataStream.Write(byteArray, 0, byteArray.Length);
                // Close the Stream object.
                dataStream.Close();
                // Get the response.
                WebResponse response = request.GetResponse();
                // The cast throws for a non-HTTP response; that is caught and reported as false.
                Console.WriteLine(((HttpWebResponse)response).StatusDescription);
                // Get the stream containing content returned by the server.
                dataStream = response.GetResponseStream();
                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream);
                // Read the content.
                string responseFromServer = reader.ReadToEnd();
                // Display the content.
                Console.WriteLine(responseFromServer);
                // Clean up the streams.
                reader.Close();
                dataStream.Close();
                response.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same request as SendToServer, but returns the reply body, or an empty string on any
        /// failure.
        /// </summary>
        public static string SendToServerWithResponse(string Method, string EncyptedData, string Program)
        {
            try
            {
                WebRequest request = WebRequest.Create("http://www.stats-host.example/Statistics.ashx");
                request.Method = "POST";
                EncyptedData = EncyptedData.Replace("+", " ");
                EncyptedData = EncyptedData.Replace("=", "^");
                string postData = "Program=" + Program + "&Method=" + Method + "&Data=" + EncyptedData;
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                byte[] byteArray = encoding.GetBytes(postData);
                // Set the ContentType property of the WebRequest.
                request.ContentType = "application/x-www-form-urlencoded";
                // Set the ContentLength property of the WebRequest.
                request.ContentLength = byteArray.Length;
                // Get the request stream.
                Stream dataStream = request.GetRequestStream();
                // Write the data to the request stream.
                dataStream.Write(byteArray, 0, byteArray.Length);
                // Close the Stream object.
                dataStream.Close();
                // Get the response.
                WebResponse response = request.GetResponse();
                Console.WriteLine(((HttpWebResponse)response).StatusDescription);
                // Get the stream containing content returned by the server.
                dataStream = response.GetResponseStream();
                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream);
                // Read the content.
                string responseFromServer = reader.ReadToEnd();
                // Display the content.
                Console.WriteLine(responseFromServer);
                // Clean up the streams.
                reader.Close();
                dataStream.Close();
                response.Close();
                // Reverses the request-side mapping so base64 from the server decodes; a real
                // space in the reply also becomes '+'.
                return responseFromServer.Replace(" ", "+").Replace("^", "=");
            }
            catch
            {
                return "";
            }
        }
    }
}
