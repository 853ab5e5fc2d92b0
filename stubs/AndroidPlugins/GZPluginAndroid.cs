// Stand-in for the game's Java plugin com.ZaldaLia.fan.GZPluginAndroid: gzip of UTF-8 text, carried as Base64.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace AndroidPlugins
{
    [AndroidJavaClassName("com.ZaldaLia.fan.GZPluginAndroid")]
    public static class GZPluginAndroid
    {
        public static string GZcompress(string text)
        {
            if (text == null) return null;
            var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionMode.Compress, true))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                gzip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(output.ToArray());
        }

        public static string GZdecompress(string base64)
        {
            if (base64 == null) return null;
            using var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress);
            using var output = new MemoryStream();
            gzip.CopyTo(output);
            return Encoding.UTF8.GetString(output.ToArray());
        }
    }
}
