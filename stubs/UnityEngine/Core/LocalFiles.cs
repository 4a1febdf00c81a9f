// Part of the engine stand-in: what WWW and UnityWebRequest fetch. Local files (file:// or plain paths)
// are read; a remote address (http, https) fails like an unreachable server.
using System;
using System.IO;

namespace UnityEngine
{
    internal static class LocalFiles
    {
        internal static bool IsRemote(string url)
        {
            return url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        // The file's bytes, or null and the error Unity would give.
        internal static byte[] Fetch(string url, out string error)
        {
            error = null;
            if (IsRemote(url))
            {
                error = "Cannot resolve destination host";
                return null;
            }
            string path = url;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(path.Substring(7));
            if (!File.Exists(path))
            {
                error = "Cannot connect to destination host";
                return null;
            }
            return File.ReadAllBytes(path);
        }
    }
}
