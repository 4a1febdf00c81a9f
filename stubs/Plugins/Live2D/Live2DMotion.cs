// Stands in for the Live2D runtime's Live2DMotion: reads a .mtn motion (text lines "$fps=30" and
// "PARAM_ID=v0,v1,..." one value a frame) and gives each parameter's value at a time.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace live2d
{
    public class Live2DMotion
    {
        private float fps = 30f;
        private int maxLength;
        private Dictionary<string, float[]> tracks = new Dictionary<string, float[]>();

        public static Live2DMotion loadMotion(byte[] buf)
        {
            Live2DMotion motion = new Live2DMotion();
            string text = buf == null ? "" : Encoding.UTF8.GetString(buf);
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line[0] == '#' || eq <= 0)
                    continue;
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                if (key == "$fps")
                {
                    float f;
                    if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) && f > 0)
                        motion.fps = f;
                    continue;
                }
                // Other "$" settings (fades) and part/layout lines ("VISIBLE:...") are not parameters.
                if (key[0] == '$' || key.IndexOf(':') >= 0)
                    continue;
                List<float> frames = new List<float>();
                foreach (string s in value.Split(','))
                {
                    float v;
                    if (float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                        frames.Add(v);
                }
                motion.tracks[key] = frames.ToArray();
                if (frames.Count > motion.maxLength)
                    motion.maxLength = frames.Count;
            }
            return motion;
        }

        public int getDurationMSec()
        {
            return (int)(maxLength * 1000 / fps);
        }

        // Sets every parameter to its value timeMSec after the motion's start (the last frame's
        // value once the motion has ended).
        internal void updateParamExe(Live2DModelUnity model, long timeMSec)
        {
            float frame = timeMSec * fps / 1000f;
            foreach (KeyValuePair<string, float[]> track in tracks)
            {
                float[] values = track.Value;
                if (values.Length == 0)
                    continue;
                int i = (int)frame;
                if (i >= values.Length - 1)
                {
                    model.setParamFloat(track.Key, values[values.Length - 1]);
                    continue;
                }
                float t = frame - i;
                model.setParamFloat(track.Key, values[i] + (values[i + 1] - values[i]) * t);
            }
        }
    }
}
