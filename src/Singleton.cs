/// <summary>
/// 单例类
/// </summary>
public class Singleton<T> where T : class
{

    #region Members
    /// <summary>
    /// Static per closed generic type, so each T gets its own instance.
    /// </summary>
    private static T mInstance = null;
    private static object mLock = new object();

    #endregion

    #region Properties
    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        // T needs a public parameterless constructor. The second null check inside
                        // the lock stops two threads from each building an instance.
                        mInstance = System.Activator.CreateInstance<T>();
                    }
                }
            }
            return mInstance;
        }
    }
    #endregion

    /// <summary>
    /// Clears the stored instance; the next Instance access creates a new one.
    /// </summary>
    public void DeleteInstance()
    {
        mInstance = default(T);
    }

}
