// Stand-in for AdvancedInspector's UDictionary: a Dictionary the inspector could edit; here a plain serializable Dictionary.
using System;
using System.Collections.Generic;

namespace AdvancedInspector
{
    [Serializable]
    public class UDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
