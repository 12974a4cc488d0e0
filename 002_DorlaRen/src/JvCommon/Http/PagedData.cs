/*
 * One page of results with a Count; the parameterless constructor starts with an empty list, and
 * the other keeps the list it is given.
 */
using System.Collections.Generic;

namespace JvCommon.Http;

public class PagedData<T>
{
    public PagedData()
    {
        Items = new List<T>();
    }

    public PagedData(List<T> datas,int count)
    {
        Items = datas;
        Count = count;
    }

    public List<T> Items { get; set; }

    public int Count { get; set; }
}
