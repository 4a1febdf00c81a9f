// Stands in for the Live2D Cubism 2 runtime's Live2D class: init() starts the runtime. Nothing
// needs starting here; it only records that it was called.
namespace live2d
{
    public class Live2D
    {
        public static bool initialized;

        public static void init()
        {
            initialized = true;
        }
    }
}
