/*
 * Non-generic dictionary view exposing its object-keyed backing Dictionary, count and insertion.
 */
using System.Collections;
using System.Collections.Generic;

public interface IDict : IEnumerable
{
    Dictionary<object, object> OriginCollection { get; }
    int Count { get; }
    void AddObject(object key, object value);
}
