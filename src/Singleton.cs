/// <summary>
/// 单件类模板
/// </summary>
public class Singleton<T> where T : new()
{
    private static T instance;

    /// <summary>
    /// T类的单件实例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // default(T) == null holds for reference types, so the first access creates the
                // instance with new T() and every later access reuses it.
                instance = default(T) == null ? new T() : default(T);
            }
            return instance;
        }
    }
}
