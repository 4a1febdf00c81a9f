/*
 * Saves and loads the user's setting record (name, language, background scene and character) as
 * one serialized file in the local resource directory. GetLocalAccountSettingPath creates that
 * directory when needed, and both methods build the same file path from it.
 */
using UnityEngine;
using System.IO;

public class DataSysUserSetting : DataSys
{
    public DataSysUserSetting(int id) : base(id)
    {
    }

    public string GetLocalAccountSettingPath()
    {
        string directory = ResMgr.locaResPath;

        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        return directory;
    }

    public void SaveUserSetting(string userName, PBViewCharacter disc, int language = 2, int sceneID = 1)
    {
        PBUserSetting setting = null;

        if (setting == null)
        {
            setting = new PBUserSetting();
            setting.name = userName;
            setting.languageId = language;
            setting.sceneBgId = sceneID;
            setting.playerCharacter = disc;
        }

        string fileName = "userSetting";
        fileName += ".data";
        string filePath = GetLocalAccountSettingPath();
        // The file name is appended directly, so locaResPath must end with a directory separator.
        filePath += fileName;

        MemoryStream stream = new MemoryStream(2048);
        DataSerializer<PBUserSetting>.Serialize(stream, setting);

        byte[] data = stream.ToArray();
        FileStream file = null;
        if (File.Exists(filePath))
        {
            // Truncate empties an existing file, so a shorter record leaves none of the old bytes
            // behind; OpenOrCreate alone would not.
            file = new FileStream(filePath, FileMode.Truncate);
        }
        else
        {
            file = new FileStream(filePath, FileMode.OpenOrCreate);
        }
        file.Write(data, 0, data.Length);
        file.Flush();
        file.Close();
    }

    public PBUserSetting LoadUserSetting()
    {
        string fileName = "userSetting";
        fileName += ".data";
        string filePath = GetLocalAccountSettingPath();
        filePath += fileName;

        if (!File.Exists(filePath))
        {
            // Returns null when no settings have been saved yet.
            return null;
        }
        FileStream file = new FileStream(filePath, FileMode.OpenOrCreate);
        byte[] data = new byte[file.Length];
        file.Read(data, 0, (int)file.Length);
        PBUserSetting info = DataSerializer<PBUserSetting>.Deserialize(new MemoryStream(data));

        file.Flush();
        file.Close();

        return info;
    }
}
