/*
 * `MonoBehaviour` singleton: `Instance` returns the cached component, else the first active one in
 * the scene, else a new `GameObject` named after `T` carrying it. `OnInstance` runs for whichever
 * object becomes cached.
 */
using UnityEngine;
public class DortanorInstanceMono<T> : MonoBehaviour where T:DortanorInstanceMono<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                // 场景中存在
                mInstance = FindObjectOfType<T>();
                // A new component needs no call here: `AddComponent` runs `Awake` at once while
                // `mInstance` is still null, so `Awake` caches it and calls `OnInstance`.
                if (mInstance == null)
                {
                    // 新建物体
                    mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                else
                {
                    // 初始化
                    mInstance.OnInstance();
                }
            }
            return mInstance;
        }
    }
    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = (T)this;
            OnInstance();
        }
    }
    // 创建一个属性，让外部知道我们派生类是处于什么状态（_instance为null说明还没有处于第一次使用状态）
    public static bool HasInstance
    {
        get { return mInstance != null; }
    }
    protected virtual void OnInstance()
    {
    }
}
