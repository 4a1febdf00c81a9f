// Stands in for the Live2D framework's L2DPhysics: keeps the physics settings it was loaded
// from. Hair physics is not simulated here, so updateParam leaves the model's values as they are.
using live2d;

namespace live2d.framework
{
    public class L2DPhysics
    {
        private byte[] data;

        public static L2DPhysics load(byte[] buf)
        {
            L2DPhysics physics = new L2DPhysics();
            physics.data = buf;
            return physics;
        }

        public void updateParam(Live2DModelUnity model)
        {
        }
    }
}
