// Stands in for the Live2D runtime's UtSystem: the user time in milliseconds, here the frame
// loop's Time.time, so motions, blinks and breathing follow the game's frames.
using UnityEngine;

namespace live2d
{
    public class UtSystem
    {
        public static long getUserTimeMSec()
        {
            return (long)(Time.time * 1000.0);
        }
    }
}
