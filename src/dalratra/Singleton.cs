namespace dalratra
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                    Singletons.forget += () => instance = null;
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// ForgetAll drops every Singleton made so far, so the next use of each makes a fresh one (a
    /// return to the splash screen loads the sheets again from the start).
    /// </summary>
    public static class Singletons
    {
        internal static System.Action forget;

        public static void ForgetAll()
        {
            System.Action made = forget;
            forget = null;
            made?.Invoke();
        }
    }
}
