// Stands in for the Live2D framework's L2DTargetPoint: the point a model looks at follows the
// set target (-1..1 on both axes) at a bounded speed, timed by UtSystem's user time.
namespace live2d.framework
{
    public class L2DTargetPoint
    {
        // At most 40/7.5 units a second: from one edge to the other in 0.375 s.
        private const float MaxSpeed = 40f / 7.5f;

        private float faceTargetX;
        private float faceTargetY;
        private float faceX;
        private float faceY;
        private bool started;
        private long lastTimeMSec;

        public void Set(float x, float y)
        {
            faceTargetX = x;
            faceTargetY = y;
        }

        public void update()
        {
            long now = UtSystem.getUserTimeMSec();
            if (!started)
            {
                started = true;
                lastTimeMSec = now;
                return;
            }
            float step = MaxSpeed * (now - lastTimeMSec) / 1000f;
            lastTimeMSec = now;
            float dx = faceTargetX - faceX;
            float dy = faceTargetY - faceY;
            float dist = (float)System.Math.Sqrt(dx * dx + dy * dy);
            if (dist <= step)
            {
                faceX = faceTargetX;
                faceY = faceTargetY;
                return;
            }
            faceX += dx / dist * step;
            faceY += dy / dist * step;
        }

        public float getX()
        {
            return faceX;
        }

        public float getY()
        {
            return faceY;
        }
    }
}
