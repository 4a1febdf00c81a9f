// Stands in for the Live2D runtime's MotionQueueManager: plays one motion at a time on a model,
// timed by UtSystem's user time.
namespace live2d
{
    public class MotionQueueManager
    {
        private Live2DMotion current;
        private long startTimeMSec;

        // A null motion is ignored; a new one replaces the one playing.
        public void startMotion(Live2DMotion motion, bool isForceStop)
        {
            if (motion == null)
                return;
            current = motion;
            startTimeMSec = UtSystem.getUserTimeMSec();
        }

        // Applies the playing motion to the model; false when none plays. A finished motion is
        // applied one last time and dropped.
        public bool updateParam(Live2DModelUnity model)
        {
            if (current == null)
                return false;
            long elapsed = UtSystem.getUserTimeMSec() - startTimeMSec;
            current.updateParamExe(model, elapsed);
            if (elapsed >= current.getDurationMSec())
                current = null;
            return true;
        }

        public void stopAllMotions()
        {
            current = null;
        }
    }
}
