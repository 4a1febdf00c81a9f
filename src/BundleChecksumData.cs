/*
 * Keeps two bundle checksum tables, one read from a local text file and one from server text, and
 * works out which bundles need downloading. Both tables are built by ParseChecksum from lines of
 * the form name=md5=bigVersion=smallVersion. The expected order is SetServerChecksumDic and
 * LoadLocalChecksum, then ComputeNeedDownLoadBundles. After the caller marks the returned elements
 * isDownloaded, SaveChecksumToDisk copies their server entries into the local table and rewrites
 * the whole local file.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One checksum table entry. Its fields are public and SaveChecksumToDisk overwrites them in place.
/// </summary>
public class ChecksumData
{
    public int bigVersion;
    public string md5;
    public int smallVersion;

    public
        ChecksumData(string MD5, int bV, int sV)
    {
        md5 = MD5;
        bigVersion = bV;
        smallVersion = sV;
    }
}

public class BundleChecksumData
{
    private string checksumFileName;

    private Dictionary<string, ChecksumData> localChecksumDic = new Dictionary<string, ChecksumData>();
    /// <summary>
    /// ComputeNeedDownLoadBundles returns this list object itself, so the isDownloaded flags the
    /// caller sets on its elements are what SaveChecksumToDisk reads.
    /// </summary>
    private List<BundleElement> needDownloadBundles = new List<BundleElement>();
    private Dictionary<string, ChecksumData> serverChecksumDic = new Dictionary<string, ChecksumData>();

    public BundleChecksumData(string fileName)
    {
        checksumFileName = fileName;
        needDownloadBundles.Clear();
    }

    public List<BundleElement> ComputeNeedDownLoadBundles()
    {
        needDownloadBundles.Clear();
        foreach (string str in serverChecksumDic.Keys)
        {
            // Only md5 decides; version numbers are not compared, and names found only locally are
            // never queued. Example: server {a: m1, b: m2} and local {a: m1, b: m0} queue only b.
            if (!localChecksumDic.ContainsKey(str) || (serverChecksumDic[str].md5 != localChecksumDic[str].md5))
            {
                needDownloadBundles.Add(new BundleElement(str));
            }
        }
        return needDownloadBundles;
    }

    /// <summary>
    /// Looks only in the server table and returns null when the name is absent.
    /// </summary>
    public ChecksumData GetChecksum(string bundleName)
    {
        ChecksumData data;
        serverChecksumDic.TryGetValue(bundleName, out data);
        return data;
    }

    public string GetChecksumBundleName()
    {
        return (checksumFileName + ".bundle");
    }

    public string GetChecksumFileName()
    {
        return checksumFileName;
    }

    public void LoadLocalChecksum()
    {
        string text;

        // LocalChecksumPath is set by BundleChecksumMgr.InitLocalPath, so that must run first.
        // FileMode.Open throws when the file is absent.
        using (FileStream stream = new FileStream(BundleChecksumMgr.LocalChecksumPath + checksumFileName, FileMode.Open))
        {
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, (int)stream.Length);
            // SaveChecksumToDisk also writes with Encoding.Default, so the file reads back the way
            // it was written.
            text = System.Text.Encoding.Default.GetString(buffer);
        }

        using (StringReader reader = new StringReader(text))
        {
            char[] separator = new char[] { '\n' };
            string[] lines = reader.ReadToEnd().Split(separator);
            localChecksumDic = ParseChecksum(lines);
        }
    }

    /// <summary>
    /// A line is skipped unless it splits into exactly four non-empty '=' fields, which drops a
    /// trailing empty line. Trim removes a '\r' left by Windows line ends. Dictionary.Add throws on
    /// a repeated name and int.Parse throws on a non-numeric version. Example: 'ui=abc=2=5' gives
    /// key ui with md5 abc, bigVersion 2, smallVersion 5.
    /// </summary>
    private Dictionary<string, ChecksumData> ParseChecksum(string[] lines)
    {
        Dictionary<string, ChecksumData> dictionary = new Dictionary<string, ChecksumData>();
        if ((lines != null) && (lines.Length != 0))
        {
            foreach (string str in lines)
            {
                char[] separator = new char[] { '=' };
                string[] fields = str.Split(separator);
                if ((((fields.Length == 4) && !string.IsNullOrEmpty(fields[0])) && (!string.IsNullOrEmpty(fields[1]) && !string.IsNullOrEmpty(fields[2]))) && !string.IsNullOrEmpty(fields[3]))
                {
                    dictionary.Add(fields[0].Trim(), new ChecksumData(fields[1].Trim(), int.Parse(fields[2].Trim()), int.Parse(fields[3].Trim())));
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Only elements from the last ComputeNeedDownLoadBundles call that have isDownloaded set are
    /// merged, and names missing from the server table are left alone. Values are copied field by
    /// field, so local entries never share objects with the server table.
    /// </summary>
    public void SaveChecksumToDisk()
    {
        string str = string.Empty;
        foreach (BundleElement element in needDownloadBundles)
        {
            if (element.isDownloaded)
            {
                if (!localChecksumDic.ContainsKey(element.bundleName) && serverChecksumDic.ContainsKey(element.bundleName))
                {
                    localChecksumDic.Add(element.bundleName, new ChecksumData(serverChecksumDic[element.bundleName].md5, serverChecksumDic[element.bundleName].bigVersion, serverChecksumDic[element.bundleName].smallVersion));
                }
                else if (localChecksumDic.ContainsKey(element.bundleName) && serverChecksumDic.ContainsKey(element.bundleName))
                {
                    localChecksumDic[element.bundleName].md5 = serverChecksumDic[element.bundleName].md5;
                    localChecksumDic[element.bundleName].bigVersion = serverChecksumDic[element.bundleName].bigVersion;
                    localChecksumDic[element.bundleName].smallVersion = serverChecksumDic[element.bundleName].smallVersion;
                }
            }
        }
        foreach (string str2 in localChecksumDic.Keys)
        {
            str = str + str2 + "=" + localChecksumDic[str2].md5 + "=" + localChecksumDic[str2].bigVersion + "=" + localChecksumDic[str2].smallVersion + "\n";
        }

        string path = BundleChecksumMgr.LocalChecksumPath + checksumFileName;
        // Truncate clears an existing file before the write. Create is used when the file is
        // absent, because Truncate throws on a missing file.
        FileMode mode = !File.Exists(path) ? FileMode.Create : FileMode.Truncate;

        using (FileStream stream = new FileStream(path, mode))
        {
            byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
            stream.Write(bytes, 0, bytes.Length);
        }

        UnityEngine.Debug.Log("Save Checksum To Disk --- name: " + checksumFileName);
    }

    public void SetServerChecksumDic(string text)
    {
        using (StringReader reader = new StringReader(text))
        {
            char[] separator = new char[] { '\n' };
            string[] lines = reader.ReadToEnd().Split(separator);
            serverChecksumDic = ParseChecksum(lines);
        }
    }
}
