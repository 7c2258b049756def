/*
 * Builds a name-to-Transform lookup by walking a hierarchy depth-first. The first object added to
 * an empty map is stored under ROOT_NAME rather than its own name. Every descendant is visited,
 * and the optional filter decides only whether a descendant is recorded, not whether its children
 * are searched. Lookups return null or default when a name is missing; AddTrans and Remove edit
 * the map directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dortanor.Aid
{
    /// <summary>
    /// 记录物体子物体
    /// </summary>
    public class TransformDic
    {
        public const string ROOT_NAME = "ROOT_TRANS";
        Func<Transform, bool> loopFunc;
        Dictionary<string, Transform> dic = new Dictionary<string, UnityEngine.Transform>();

        public TransformDic() { }

        public TransformDic(Func<Transform, bool> func)
        {
            loopFunc = func;
        }
        public TransformDic(Func<Transform, bool> func, Transform tr)
        {
            loopFunc = func;
            SetTarget(tr);
        }
        public TransformDic(Transform tr)
        {
            SetTarget(tr);
        }
        /// <summary>
        /// 设置目标 目标分割
        /// </summary>
        public void SetTarget(Transform tr)
        {
            // Calling this again adds to the existing map, and because the map is no longer empty,
            // the new target is stored under its own name instead of ROOT_NAME.
            LoopTrans(tr);
        }
        /// <summary>
        /// 获取
        /// </summary>
        public Transform GetTrans(string nameStr)
        {
            Transform tr;
            if (dic.TryGetValue(nameStr, out tr))
            {
                return tr;
            }
            return null;
        }
        public GameObject GetObj(string nameStr)
        {
            Transform tr;
            if (TryGetTrans(nameStr, out tr))
            {
                return tr.gameObject;
            }
            return null;
        }
        public T GetComponent<T>(string nameStr)
        {
            Transform tr;
            if (TryGetTrans(nameStr, out tr))
            {
                return tr.GetComponent<T>();
            }
            return default(T);
        }
        public bool TryGetTrans(string nameStr, out Transform tr)
        {
            return dic.TryGetValue(nameStr, out tr);
        }
        public void Remove(string nameStr)
        {
            if (dic.ContainsKey(nameStr))
                dic.Remove(nameStr);
        }
        public void AddTrans(Transform tr)
        {
            // Unlike the hierarchy walk, this overwrites an existing entry, so the last object
            // added under a name wins.
            if (dic.ContainsKey(tr.name))
                dic[tr.name] = tr;
            else
                dic.Add(tr.name, tr);
        }
        void LoopTrans(Transform tr)
        {
            if (dic.Count == 0)
            {
                // The root always goes in under ROOT_NAME and is never passed through the filter.
                dic.Add(ROOT_NAME, tr);
            }
            else
            {
                if (loopFunc == null)
                {
                    // Example: for children named "Btn", "Btn" under a root "Panel", the map holds
                    // ROOT_TRANS for Panel and Btn for the first child only.
                    if (!dic.ContainsKey(tr.name))
                        dic.Add(tr.name, tr);
                }
                else
                {
                    // With a filter, the first accepted object with a name wins.
                    if (loopFunc(tr) && !dic.ContainsKey(tr.name))
                        dic.Add(tr.name, tr);
                }
            }
            // Children are searched even when their parent was rejected by the filter or left out
            // as a duplicate name.
            for (int i = 0; i < tr.childCount; i++)
            {
                LoopTrans(tr.GetChild(i));
            }
        }
    }
}
