// Stand-in for the AGF framework's Singleton<T>: one T, made with new T() on first use.
namespace AGF
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance { get { return instance ?? (instance = new T()); } }
    }
}
