// Stands in for the Live2D runtime's EyeBlinkMotion: opens and closes both eyes of a model
// (PARAM_EYE_L_OPEN / PARAM_EYE_R_OPEN) on a fixed cycle: 4 s open, then 100 ms closing,
// 50 ms closed and 150 ms opening.
namespace live2d
{
    public class EyeBlinkMotion
    {
        private const long Interval = 4000;
        private const long Closing = 100;
        private const long Closed = 50;
        private const long Opening = 150;

        private bool started;
        private long startTimeMSec;

        public void setParam(Live2DModelUnity model)
        {
            long now = UtSystem.getUserTimeMSec();
            if (!started)
            {
                started = true;
                startTimeMSec = now;
            }
            long t = (now - startTimeMSec) % (Interval + Closing + Closed + Opening);
            float eyeOpen;
            if (t < Interval)
                eyeOpen = 1f;
            else if (t < Interval + Closing)
                eyeOpen = 1f - (float)(t - Interval) / Closing;
            else if (t < Interval + Closing + Closed)
                eyeOpen = 0f;
            else
                eyeOpen = (float)(t - Interval - Closing - Closed) / Opening;
            model.setParamFloat("PARAM_EYE_L_OPEN", eyeOpen);
            model.setParamFloat("PARAM_EYE_R_OPEN", eyeOpen);
        }
    }
}
