/*
 * Holds one int, one float and one string value, plus a list of child items. Numbers are stored
 * offset by a random per-instance FLAG chosen at construction, and the offset is removed on every
 * read, so callers see plain values. Reset zeroes the values and resets each child without
 * removing it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



class UGameDataItem
{
    private int iVal;
    private float fVal;
    private string sVal;
    private int FLAG;

    public List<UGameDataItem> list;

    public UGameDataItem()
    {
        // Random.Range with int bounds excludes the maximum, so FLAG falls in 124..878.
        FLAG = UnityEngine.Random.Range(124, 879);
        Reset();
    }

    public void Reset()
    {
        Ival = 0;
        Fval = 0;
        sVal = "";
        if (list == null)
        {
            list = new List<UGameDataItem>();
        }
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Reset();
        }
    }


    public void setVal(int val)
    {
        Ival = val;
    }

    private int Ival
    {
        get
        {
            return iVal - FLAG;
        }
        set
        {
            iVal = value + FLAG;
        }
    }
    private float Fval
    {
        get
        {
            return fVal - FLAG;
        }
        set
        {
            fVal = value + FLAG;
        }
    }
    public void addVal(int val)
    {
        Ival += val;
    }

    public void setVal(float val)
    {
        Fval = val;
    }
    public void addVal(float val)
    {
        Fval += val;
    }
    public void setVal(string val)
    {
        sVal = val;
    }

    public float getValf()
    {
        return Fval;
    }
    public int getVali()
    {
        return Ival;
    }
    public string getValstr()
    {
        return sVal;
    }

}
