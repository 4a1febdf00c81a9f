// Stand-in for UnityEngine.Application: a Linux player whose data folder is the build output folder.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = dataPath + "/persistent";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        // Sends OnApplicationQuit to every script; the process itself goes on (the host ends it).
        public static void Quit()
        {
            foreach (MonoBehaviour mb in EngineLoop.Behaviours()) Messages.CallMessage(mb, "OnApplicationQuit");
        }
    }
}
