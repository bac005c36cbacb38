// Stand-in for the SOLROREL SDK kit's Singleton<T>: one T, made with new T() on first use.
namespace SOLROREL
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance { get { return instance ?? (instance = new T()); } }
    }
}
