// Stands in for FxPro's Singleton<T>: one lazily made instance per type.
namespace FxProNS
{
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new T();
                return instance;
            }
        }
    }
}
