/// <summary>
/// Lazy singleton for plain classes: the first `Instance` access builds `T` with `new()` and calls
/// `OnInstance`. `Destroy` calls `OnDestroy` and drops the cache, so the next access builds a fresh
/// object.
/// </summary>
public class DortanorInstanceEasy<T> where T : DortanorInstanceEasy<T>, new()
{
    private static T mInstance;
    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                // 给_instance赋值
                mInstance = new T();
                // The field is set before `OnInstance` runs, so code in it that reads `Instance`
                // gets this object instead of building another.
                mInstance.OnInstance();
            }
            return mInstance;
        }
    }
    protected virtual void OnInstance() { }

    // 创建一个属性，让外部知道我们派生类是处于什么状态（_instance为null说明还没有处于第一次使用状态）
    public static bool HasInstance
    {
        get { return mInstance != null; }
    }
    public static void Destroy()
    {
        if (mInstance != null)
        {
            mInstance.OnDestroy();
            mInstance = null;
        }
    }
    protected virtual void OnDestroy()
    {

    }
}
