/// <summary>
/// Creates one T with its parameterless constructor on the first Instance read, then keeps
/// returning that same object.
/// </summary>
class Singleton<T> where T : new()
{
    private static T instance = default(T);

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
