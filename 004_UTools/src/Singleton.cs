/*
 * Gives each derived manager type T one lazily created Transform, shared by all code that uses
 * that T.
 */
using UnityEngine;

/// <summary>
/// 定义一个管理类的基类
/// 继承该类的为独立挂载在gameObject上
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T : Singleton<T>
{
    public static Transform Trans
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = UTools.UTools.CreateTransform<T>();
            }
            return mTrans;
        }
    }
    /// <summary>
    /// Each closed generic type such as Singleton&lt;UDataManager&gt; has its own copy of this
    /// field.
    /// </summary>
    static Transform mTrans = null;
}
