using System;
using System.Collections.Generic;
using System.Timers;
using System.Collections;
using ValneLio;

/// <summary>
/// An immutable pair of a display text and a decimal value, both fixed at construction.
/// </summary>
public class AddValue
{
    private string m_Display;
    private decimal m_Value;


#pragma warning disable IDE1006 // Naming Styles
    public AddValue(string Display, decimal Value)
    {
        m_Display = Display;
        m_Value = Value;
    }

    public string Display
    {
        get { return m_Display; }
    }

    public decimal Value
    {
        get { return m_Value; }
    }
}

/// <summary>
/// GMP tag structure 
/// </summary>
public class gmpTag
{
    /// <summary>
    /// GMP tag id
    /// </summary>
    public Int32 Tag;
    /// <summary>
    /// GMP tag type
    /// </summary>
    public Int32 Type;
    /// <summary>
    /// GMP tag securit part
    /// </summary>
    public Int32 Part;
    /// <summary>
    /// GMP tag description
    /// </summary>
    public String Desc;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="pTag"></param>
    /// <param name="pType"></param>
    /// <param name="pPart"></param>
    /// <param name="pDesc"></param>
    public gmpTag(Int32 pTag, Int32 pType, Int32 pPart, String pDesc)
    {
        Tag = pTag;
        Type = pType;
        Part = pPart;
        Desc = pDesc;
    }
}
/// <summary>
/// Copies the passed array at construction, so later changes to that array do not show here; the
/// gmpTag objects themselves are shared.
/// </summary>
public class gmpTagList : IEnumerable
{
    #region Variabels
    private gmpTag[] _gmpTagList;
    #endregion
    /// <summary>
    /// 
    /// </summary>
    /// <param name="pArray"></param>
    public gmpTagList(gmpTag[] pArray)
    {
        _gmpTagList = new gmpTag[pArray.Length];

        for (Int32 i = 0; i < pArray.Length; i++)
        {
            _gmpTagList[i] = pArray[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// The typed enumerator lets foreach yield gmpTag without casts.
    /// </summary>
    public gmpTagListEnum GetEnumerator()
    {
        return new gmpTagListEnum(_gmpTagList);
    }
}

/// <summary>
/// Walks the given array directly, without copying it.
/// </summary>
public class gmpTagListEnum : IEnumerator
{
    public gmpTag[] _gmpTagList;

    // Enumerators are positioned before the first element
    // until the first MoveNext() call.
    int position = -1;

    public gmpTagListEnum(gmpTag[] list)
    {
        _gmpTagList = list;
    }

    public bool MoveNext()
    {
        position++;
        return (position < _gmpTagList.Length);
    }

    public void Reset()
    {
        position = -1;
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public gmpTag Current
    {
        get
        {
            // Before the first MoveNext or after the end, the IndexOutOfRangeException becomes the
            // InvalidOperationException that IEnumerator callers expect.
            try
            {
                return _gmpTagList[position];
            }
            catch (IndexOutOfRangeException)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
