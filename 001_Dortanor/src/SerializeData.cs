/*
 * Stores named values of several types in flat lists that Unity can serialize, and reads them back
 * by name. `Write()` empties everything. Each `D*` call then appends its values to its type's list
 * and records the key with a packed start-and-count entry in `valList`. `Read()` rebuilds the key
 * lookup, after which the same `D*` calls copy stored ranges back into their ref arguments. One
 * routine can therefore both save and load by calling the same methods in either mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the public lists carry data through Unity serialization; `dic` and the private scratch
/// fields are rebuilt by `Read` or set afresh by each call.
/// </summary>
[System.Serializable]
public class SerializeData
{
    /// <summary>
    /// `keyList` and `valList` run in parallel: `valList[k]` is the packed range for `keyList[k]`,
    /// indexing into whichever typed list that key was written with.
    /// </summary>
    [Header("键值列表")]
    public List<string> keyList = new List<string>();
    [Header("数据列表")]
    public List<int> valList = new List<int>();
    /// <summary>
    /// `int` and `bool` share `intList`; `float`, `Vector2`, `Vector3` and `Quaternion` share
    /// `floatList`; strings use `strList`. A key must be read with the same method family it was
    /// written with, since its range only has meaning in that list.
    /// </summary>
    [HideInInspector]
    public List<string> strList = new List<string>();
    [HideInInspector]
    public List<int> intList = new List<int>();
    [HideInInspector]
    public List<float> floatList = new List<float>();

    /// <summary>
    /// Read-time lookup from key to packed range, filled only by `Read`. Reads before `Read`, or
    /// after `Clear` or `Write`, find no key and leave their arguments unchanged.
    /// </summary>
    Dictionary<string, int> dic = new Dictionary<string, int>();
    /// <summary>
    /// Scratch results of `DecodeRound`, and inputs to `EncodeRound`; every `D*` call sets them
    /// through `CheckRead` or `CheckWrite` before using them.
    /// </summary>
    private int numStart;
    private int numCount;
    //遍历器
    private int i;
    /// <summary>
    /// Number of floats one `Vector2`, `Vector3` or `Quaternion` takes in `floatList`. The list and
    /// array overloads multiply by these on write and divide by them on read.
    /// </summary>
    private const int Vector2_COUNT = 2;
    private const int VECTOR3_COUNT = 3;
    private const int QUAT_COUNT = 4;
    //操作类型
    private bool mIsWrite = false;
    //查询扩展
    public bool IsRead
    {
        // Read mode is the default: `mIsWrite` starts false and `Clear` sets it back, so a fresh
        // or cleared instance reads.
        get
        {
            return !mIsWrite;
        }
    }
    public bool IsWrite
    {
        get
        {
            return mIsWrite;
        }
    }
    //读
    public void Read()
    {
        // Needs `keyList` and `valList` of equal length with no repeated key, as `CheckWrite`
        // keeps them. `Dictionary.Add` throws on a repeat, and `valList[i]` throws if `valList` is
        // shorter.
        mIsWrite = false;
        dic.Clear();
        for (i = 0; i < keyList.Count; i++)
        {
            dic.Add(keyList[i], valList[i]);
        }
    }
    //写
    public void Write()
    {
        // Starting from empty lists means one pass of `D*` calls fully replaces the old content,
        // with values appended in call order.
        mIsWrite = true;
        ClearAllData();
    }
    //数据处理
    private void ClearAllData()
    {
        dic.Clear();
        keyList.Clear();
        valList.Clear();
        strList.Clear();
        intList.Clear();
        floatList.Clear();
    }
    //清理
    public void Clear()
    {
        // Same emptying as `Write`, but mode stays read; since `dic` is now empty, every later
        // read leaves its argument as it was.
        mIsWrite = false;
        ClearAllData();
    }
    public string Data
    {
        get
        {
            // The getter logs an error and returns an empty string, and the setter logs and
            // discards its value; neither touches the stored lists.
            DortanorLog.Error("无功能");
            return "";
        }
        set
        {
            DortanorLog.Error("无功能");
        }
    }
    #region 内部处理
    /// <summary>
    /// The shift works on the unsigned value, so a start of 524288 or more, which sets the sign bit
    /// once packed, comes back positive instead of sign-extended.
    /// </summary>
    private void DecodeRound(int num)
    {
        // Each key's value packs a slot range: bits 12-31 hold the start index and bits 0-11 the
        // count. For example, start 5 and count 3 give 5<<12|3 = 20483.
        numStart = (int)((uint)num >> 12);
        numCount = (num & 0xFFF);
    }
    /// <summary>
    /// Packs whatever `numStart` and `numCount` hold, so `CheckWrite` sets both just before calling
    /// it.
    /// </summary>
    private int EncodeRound()
    {
        // A count above 4095 spills into the start field, so one key holds at most 4095 entries.
        return (numStart << 12) | numCount;
    }
    /// <summary>
    /// Linear scan used while writing, because `dic` is not filled in write mode; returns the first
    /// matching index or -1.
    /// </summary>
    private int FindKey(string key)
    {
        for (i = 0; i < keyList.Count; i++)
        {
            if (keyList[i] == key)
                return i;
        }
        return -1;
    }
    /// <summary>
    /// True only for a known key with a count above zero, leaving that range in `numStart` and
    /// `numCount` for the caller. A missing key or zero count returns false, and the caller keeps
    /// its ref value.
    /// </summary>
    private bool CheckRead(string key)
    {
        int num;
        if (dic.TryGetValue(key, out num))
        {
            DecodeRound(num);
            return numCount > 0;
        }
        return false;
    }
    /// <summary>
    /// `sNum` is the target list's current length, so new values go at its end. For example, with
    /// `intList` holding 4 entries, a two-value `DInt` gives start 4 and count 2, packs
    /// 4&lt;&lt;12|2 = 16386, and its values land at indexes 4 and 5. A zero `len` records nothing.
    /// </summary>
    private bool CheckWrite(string key, int sNum, int len)
    {
        if (len > 0)
        {
            int k = FindKey(key);
            numStart = sNum;
            numCount = len;
            // A new key is appended to both parallel lists. A repeated key keeps its slot and now
            // points at the new range, leaving its earlier values in the typed list with no key
            // referring to them.
            if (k == -1)
            {
                keyList.Add(key);
                valList.Add(EncodeRound());
            }
            else
            {
                valList[k] = EncodeRound();
            }
            return true;
        }
        return false;
    }
    #endregion
    #region 泛型处理
    #region 泛型-int
    /// <summary>
    /// Every `D*` method has this shape: read mode copies from the stored range, write mode
    /// appends. A single-value read takes the first stored value even if the key was written with
    /// more.
    /// </summary>
    public void DInt(string key, ref int val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = intList[numStart];
            }
        }
        else
        {
            if (CheckWrite(key, intList.Count, 1))
            {
                intList.Add(val);
            }
        }
    }
    /// <summary>
    /// `val1` is filled only if at least two values were stored, so a key written by the
    /// single-value overload leaves `val1` untouched; stored values beyond two are ignored.
    /// </summary>
    public void DInt(string key, ref int val, ref int val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = intList[numStart];
                if (numCount > 1) val1 = intList[numStart + 1];
            }
        }
        else
        {
            if (CheckWrite(key, intList.Count, 2))
            {
                intList.Add(val);
                intList.Add(val1);
            }
        }
    }
    /// <summary>
    /// Each later argument is filled only when the stored count reaches its position: a count of 2
    /// sets `val` and `val1` but not `val2`.
    /// </summary>
    public void DInt(string key, ref int val, ref int val1, ref int val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = intList[numStart];
                if (numCount > 1) val1 = intList[numStart + 1];
                if (numCount > 2) val2 = intList[numStart + 2];
            }
        }
        else
        {
            if (CheckWrite(key, intList.Count, 3))
            {
                intList.Add(val);
                intList.Add(val1);
                intList.Add(val2);
            }
        }
    }
    /// <summary>
    /// A null list is replaced by a new one; an existing list is cleared and refilled, so the
    /// caller's list object is reused.
    /// </summary>
    public void DInt(string key, ref List<int> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<int>();
                else val.Clear();
                // `numCount` becomes the end index here: start 4 and count 3 make the loop read
                // indexes 4, 5 and 6. Overwriting it is harmless because the next call decodes it
                // again.
                numCount = numStart + numCount;
                for (i = numStart; i < numCount; i++)
                {
                    val.Add(intList[i]);
                }
            }
        }
        else
        {
            // A null or empty list records no key, so a later read finds nothing and leaves the
            // caller's list as it was, null included.
            if (val == null || val.Count == 0) return;
            if (CheckWrite(key, intList.Count, val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    intList.Add(val[i]);
                }
            }
        }
    }
    public void DInt(string key, ref int[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                // The caller's array is reused when its length equals the stored count; otherwise
                // a new array of exactly that length replaces it.
                if (val == null || val.Length != numCount)
                {
                    val = new int[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    val[i] = intList[numStart + i];
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            if (CheckWrite(key, intList.Count, val.Length))
            {
                for (i = 0; i < val.Length; i++)
                {
                    intList.Add(val[i]);
                }
            }
        }
    }
    #endregion
    #region 泛型-float
    /// <summary>
    /// Mirrors `DInt` over `floatList`, the same list the vector and quaternion methods fill, so a
    /// float key's range sits among their values.
    /// </summary>
    public void DFloat(string key, ref float val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = floatList[numStart];
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 1))
            {
                floatList.Add(val);
            }
        }
    }
    public void DFloat(string key, ref float val, ref float val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = floatList[numStart];
                if (numCount > 1) val1 = floatList[numStart + 1];
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 2))
            {
                floatList.Add(val);
                floatList.Add(val1);
            }
        }
    }
    public void DFloat(string key, ref float val, ref float val1, ref float val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = floatList[numStart];
                if (numCount > 1) val1 = floatList[numStart + 1];
                if (numCount > 2) val2 = floatList[numStart + 2];
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 3))
            {
                floatList.Add(val);
                floatList.Add(val1);
                floatList.Add(val2);
            }
        }
    }
    public void DFloat(string key, ref List<float> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<float>();
                else val.Clear();
                // As in the int list read, `numCount` turns into the end index, so the loop runs
                // from `numStart` up to `numStart + count - 1`.
                numCount = numStart + numCount;
                for (i = numStart; i < numCount; i++)
                {
                    val.Add(floatList[i]);
                }
            }
        }
        else
        {
            if (val == null || val.Count == 0) return;
            if (CheckWrite(key, floatList.Count, val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    floatList.Add(val[i]);
                }
            }
        }
    }
    public void DFloat(string key, ref float[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                // A stored count of 3 reuses a caller array of length 3 and replaces any other
                // length, including null.
                if (val == null || val.Length != numCount)
                {
                    val = new float[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    val[i] = floatList[numStart + i];
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            if (CheckWrite(key, floatList.Count, val.Length))
            {
                for (i = 0; i < val.Length; i++)
                {
                    floatList.Add(val[i]);
                }
            }
        }
    }
    #endregion
    #region 泛型-string
    /// <summary>
    /// Same pattern over `strList`, which only the string methods use, so string ranges never
    /// overlap numeric ones.
    /// </summary>
    public void DString(string key, ref string val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = strList[numStart];
            }
        }
        else
        {
            if (CheckWrite(key, strList.Count, 1))
            {
                strList.Add(val);
            }
        }
    }
    public void DString(string key, ref string val, ref string val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = strList[numStart];
                if (numCount > 1) val1 = strList[numStart + 1];
            }
        }
        else
        {
            if (CheckWrite(key, strList.Count, 2))
            {
                strList.Add(val);
                strList.Add(val1);
            }
        }
    }
    public void DString(string key, ref string val, ref string val1, ref string val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = strList[numStart];
                if (numCount > 1) val1 = strList[numStart + 1];
                if (numCount > 2) val2 = strList[numStart + 2];
            }
        }
        else
        {
            if (CheckWrite(key, strList.Count, 3))
            {
                strList.Add(val);
                strList.Add(val1);
                strList.Add(val2);
            }
        }
    }
    /// <summary>
    /// Strings are copied into the caller's list one by one; the list is cleared first, so earlier
    /// contents never mix with stored ones.
    /// </summary>
    public void DString(string key, ref List<string> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<string>();
                else val.Clear();
                numCount = numStart + numCount;
                for (i = numStart; i < numCount; i++)
                {
                    val.Add(strList[i]);
                }
            }
        }
        else
        {
            if (val == null || val.Count == 0) return;
            if (CheckWrite(key, strList.Count, val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    strList.Add(val[i]);
                }
            }
        }
    }
    public void DString(string key, ref string[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null || val.Length != numCount)
                {
                    val = new string[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    val[i] = strList[numStart + i];
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            if (CheckWrite(key, strList.Count, val.Length))
            {
                for (i = 0; i < val.Length; i++)
                {
                    strList.Add(val[i]);
                }
            }
        }
    }
    #endregion
    #region 泛型-bool
    /// <summary>
    /// Each bool takes one `intList` slot as 1 or 0; reading treats only 1 as true, so any other
    /// stored int reads as false.
    /// </summary>
    public void DBool(string key, ref bool val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = intList[numStart] == 1;
            }
        }
        else
        {
            if (CheckWrite(key, intList.Count, 1))
            {
                intList.Add(val ? 1 : 0);
            }
        }
    }
    /// <summary>
    /// Shares `intList` with the int methods: a key written here could be read by `DInt` and would
    /// yield 1s and 0s.
    /// </summary>
    public void DBool(string key, ref bool val, ref bool val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = intList[numStart] == 1;
                if (numCount > 1) val1 = intList[numStart + 1] == 1;
            }
        }
        else
        {
            if (CheckWrite(key, intList.Count, 2))
            {
                intList.Add(val ? 1 : 0);
                intList.Add(val1 ? 1 : 0);
            }
        }
    }
    public void DBool(string key, ref bool val, ref bool val1, ref bool val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                val = intList[numStart] == 1;
                if (numCount > 1) val1 = intList[numStart + 1] == 1;
                if (numCount > 2) val2 = intList[numStart + 2] == 1;
            }
        }
        else
        {
            if (CheckWrite(key, intList.Count, 3))
            {
                intList.Add(val ? 1 : 0);
                intList.Add(val1 ? 1 : 0);
                intList.Add(val2 ? 1 : 0);
            }
        }
    }
    public void DBool(string key, ref List<bool> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<bool>();
                else val.Clear();
                numCount = numStart + numCount;
                for (i = numStart; i < numCount; i++)
                {
                    val.Add(intList[i] == 1);
                }
            }
        }
        else
        {
            // Nothing is written for a null or empty list, matching the int and float overloads.
            if (val == null || val.Count == 0) return;
            if (CheckWrite(key, intList.Count, val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    intList.Add(val[i] ? 1 : 0);
                }
            }
        }
    }
    /// <summary>
    /// One int per bool, so the stored count equals the array length with no scaling.
    /// </summary>
    public void DBool(string key, ref bool[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null || val.Length != numCount)
                {
                    val = new bool[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    val[i] = intList[numStart + i] == 1;
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            if (CheckWrite(key, intList.Count, val.Length))
            {
                for (i = 0; i < val.Length; i++)
                {
                    intList.Add(val[i] ? 1 : 0);
                }
            }
        }
    }
    #endregion
    #region 泛型-Vector2
    /// <summary>
    /// Reads x and y from two consecutive floats starting at `ind`; callers pass the start of one
    /// stored vector.
    /// </summary>
    private void ReadVector2(ref Vector2 val, int ind)
    {
        val.x = floatList[ind];
        val.y = floatList[ind + 1];
    }
    private void WriteVector2(Vector2 val)
    {
        floatList.Add(val.x);
        floatList.Add(val.y);
    }
    /// <summary>
    /// A `Vector2` key records a count of 2 floats, not 1 vector, so counts here are always in
    /// floats.
    /// </summary>
    public void DVector2(string key, ref Vector2 val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadVector2(ref val, numStart);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 2))
            {
                WriteVector2(val);
            }
        }
    }
    public void DVector2(string key, ref Vector2 val, ref Vector2 val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadVector2(ref val, numStart);
                // With count 4, the second vector starts at `numStart + 2` and is read only when
                // more than 2 floats were stored.
                if (numCount > 2) ReadVector2(ref val1, numStart + 2);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 4))
            {
                WriteVector2(val);
                WriteVector2(val1);
            }
        }
    }
    public void DVector2(string key, ref Vector2 val, ref Vector2 val1, ref Vector2 val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadVector2(ref val, numStart);
                if (numCount > 2) ReadVector2(ref val1, numStart + 2);
                // The third vector needs more than 4 floats and starts at offset 4, matching the
                // 6-float write below.
                if (numCount > 4) ReadVector2(ref val2, numStart + 4);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 6))
            {
                WriteVector2(val);
                WriteVector2(val1);
                WriteVector2(val2);
            }
        }
    }
    public void DVector2(string key, ref List<Vector2> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<Vector2>();
                else val.Clear();
                // Converts the count from floats to vectors: 6 stored floats give 3 `Vector2`
                // values, read at offsets 0, 2 and 4.
                numCount /= Vector2_COUNT;
                for (i = 0; i < numCount; i++)
                {
                    Vector2 m = Vector2.zero;
                    ReadVector2(ref m, numStart + i * Vector2_COUNT);
                    val.Add(m);
                }
            }
        }
        else
        {
            if (val == null || val.Count == 0) return;
            // The recorded count is two floats per vector, which the division on read undoes.
            if (CheckWrite(key, floatList.Count, Vector2_COUNT * val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    WriteVector2(val[i]);
                }
            }
        }
    }
    public void DVector2(string key, ref Vector2[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                // The vector count is computed before the length check, so a caller's array of 3
                // is reused for a key holding 6 floats.
                numCount /= Vector2_COUNT;
                if (val == null || val.Length != numCount)
                {
                    val = new Vector2[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    Vector2 m = Vector2.zero;
                    ReadVector2(ref m, numStart + i * Vector2_COUNT);
                    val[i] = m;
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            if (CheckWrite(key, floatList.Count, Vector2_COUNT * val.Length))
            {
                for (i = 0; i < val.Length; i++)
                {
                    WriteVector2(val[i]);
                }
            }
        }
    }
    #endregion
    #region 泛型-Vector3
    private void ReadVector3(ref Vector3 val, int ind)
    {
        val.x = floatList[ind];
        val.y = floatList[ind + 1];
        // `ind + VECTOR3_COUNT - 1` is `ind + 2`, the z component after x and y.
        val.z = floatList[ind + VECTOR3_COUNT - 1];
    }
    private void WriteVector3(Vector3 val)
    {
        floatList.Add(val.x);
        floatList.Add(val.y);
        floatList.Add(val.z);
    }
    public void DVector3(string key, ref Vector3 val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadVector3(ref val, numStart);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 3))
            {
                WriteVector3(val);
            }
        }
    }
    public void DVector3(string key, ref Vector3 val, ref Vector3 val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadVector3(ref val, numStart);
                // The second vector needs more than 3 stored floats and starts at offset 3.
                if (numCount > 3) ReadVector3(ref val1, numStart + 3);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 6))
            {
                WriteVector3(val);
                WriteVector3(val1);
            }
        }
    }
    public void DVector3(string key, ref Vector3 val, ref Vector3 val1, ref Vector3 val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadVector3(ref val, numStart);
                if (numCount > 3) ReadVector3(ref val1, numStart + 3);
                // The third vector needs more than 6 stored floats and starts at offset 6,
                // matching the 9-float write.
                if (numCount > 6) ReadVector3(ref val2, numStart + 6);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, 9))
            {
                WriteVector3(val);
                WriteVector3(val1);
                WriteVector3(val2);
            }
        }
    }
    public void DVector3(string key, ref List<Vector3> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<Vector3>();
                else val.Clear();
                // 9 stored floats give 3 `Vector3` values, read at offsets 0, 3 and 6.
                numCount /= VECTOR3_COUNT;
                for (i = 0; i < numCount; i++)
                {
                    Vector3 m = Vector3.zero;
                    ReadVector3(ref m, numStart + i * VECTOR3_COUNT);
                    val.Add(m);
                }
            }
        }
        else
        {
            if (val == null || val.Count == 0) return;
            if (CheckWrite(key, floatList.Count, VECTOR3_COUNT * val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    WriteVector3(val[i]);
                }
            }
        }
    }
    public void DVector3(string key, ref Vector3[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                // Converted before sizing, so the array length is compared with the number of
                // vectors, not floats.
                numCount /= VECTOR3_COUNT;
                if (val == null || val.Length != numCount)
                {
                    val = new Vector3[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    Vector3 m = Vector3.zero;
                    ReadVector3(ref m, numStart + i * VECTOR3_COUNT);
                    val[i] = m;
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            // Each vector adds three floats after the current end of `floatList`, so the recorded
            // count is `3 * val.Length`.
            if (CheckWrite(key, floatList.Count, VECTOR3_COUNT * val.Length))
            {
                for (i = 0; i < val.Length; i++)
                {
                    WriteVector3(val[i]);
                }
            }
        }
    }
    #endregion
    #region 泛型-Quat
    /// <summary>
    /// Quaternions are stored as w, x, y, z, the order `WriteQuat` appends them; both helpers must
    /// keep this order for a round trip.
    /// </summary>
    private void ReadQuat(ref Quaternion val, int ind)
    {
        val.w = floatList[ind];
        val.x = floatList[ind + 1];
        val.y = floatList[ind + 2];
        val.z = floatList[ind + QUAT_COUNT - 1];
    }
    private void WriteQuat(Quaternion val)
    {
        floatList.Add(val.w);
        floatList.Add(val.x);
        floatList.Add(val.y);
        floatList.Add(val.z);
    }
    public void DQuat(string key, ref Quaternion val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadQuat(ref val, numStart);
            }
        }
        else
        {
            // A quaternion key records `QUAT_COUNT` = 4 floats.
            if (CheckWrite(key, floatList.Count, QUAT_COUNT))
            {
                WriteQuat(val);
            }
        }
    }
    public void DQuat(string key, ref Quaternion val, ref Quaternion val1)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadQuat(ref val, numStart);
                // The second quaternion is read only when more than 4 floats were stored, starting
                // at offset 4.
                if (numCount > QUAT_COUNT) ReadQuat(ref val1, numStart + QUAT_COUNT);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, QUAT_COUNT * 2))
            {
                WriteQuat(val);
                WriteQuat(val1);
            }
        }
    }
    public void DQuat(string key, ref Quaternion val, ref Quaternion val1, ref Quaternion val2)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                ReadQuat(ref val, numStart);
                if (numCount > QUAT_COUNT) ReadQuat(ref val1, numStart + QUAT_COUNT);
                // The third quaternion needs more than 8 stored floats and starts at offset 8.
                if (numCount > QUAT_COUNT * 2) ReadQuat(ref val2, numStart + QUAT_COUNT * 2);
            }
        }
        else
        {
            if (CheckWrite(key, floatList.Count, QUAT_COUNT * 3))
            {
                WriteQuat(val);
                WriteQuat(val1);
                WriteQuat(val2);
            }
        }
    }
    public void DQuat(string key, ref List<Quaternion> val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                if (val == null) val = new List<Quaternion>();
                else val.Clear();
                numCount /= QUAT_COUNT;
                for (i = 0; i < numCount; i++)
                {
                    // Starting from identity does not affect the result, since `ReadQuat`
                    // overwrites all four components.
                    Quaternion m = Quaternion.identity;
                    ReadQuat(ref m, numStart + i * QUAT_COUNT);
                    val.Add(m);
                }
            }
        }
        else
        {
            if (val == null || val.Count == 0) return;
            if (CheckWrite(key, floatList.Count, QUAT_COUNT * val.Count))
            {
                for (i = 0; i < val.Count; i++)
                {
                    WriteQuat(val[i]);
                }
            }
        }
    }
    public void DQuat(string key, ref Quaternion[] val)
    {
        if (IsRead)
        {
            if (CheckRead(key))
            {
                // 8 stored floats give 2 quaternions; the array is reallocated only if its length
                // is not 2.
                numCount /= QUAT_COUNT;
                if (val == null || val.Length != numCount)
                {
                    val = new Quaternion[numCount];
                }
                for (i = 0; i < numCount; i++)
                {
                    Quaternion m = Quaternion.identity;
                    ReadQuat(ref m, numStart + i * QUAT_COUNT);
                    val[i] = m;
                }
            }
        }
        else
        {
            if (val == null || val.Length == 0) return;
            if (CheckWrite(key, floatList.Count, QUAT_COUNT * val.Length))
            {
                // Quaternions are appended in array order, four floats each, so index i of the
                // array lands at `numStart + 4 * i`.
                for (i = 0; i < val.Length; i++)
                {
                    WriteQuat(val[i]);
                }
            }
        }
    }
    #endregion
    #endregion

}
