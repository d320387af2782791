/*
 * Base of every *Proxy: a plain singleton holding one window's data, with the Ready and OnClear
 * hooks each proxy fills.
 */
public abstract class ProxyBase<T> : Singleton<T> where T : class
{
    public abstract void Ready();

    public abstract void OnClear();
}
