namespace CoffeeBean
{
    /// <summary>
    /// Plain (non-Unity) singleton base. The instance is made on first read of Instance, stored
    /// before LazyInit runs (so LazyInit may itself read Instance), then LazyInit sets it up once.
    /// </summary>
    public abstract class CSingleton<T> where T : CSingleton<T>, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                    _instance.LazyInit();
                }
                return _instance;
            }
        }

        protected virtual void LazyInit()
        {
        }
    }
}
