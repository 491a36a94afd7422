// Stand-in for Wintellect.PowerCollections: the Pair and Triple value types that SQLdoctor uses.
using System;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// No CompareTo or ToString override here, unlike the library's Pair.
    /// </summary>
    [Serializable]
    public struct Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }
    }

    [Serializable]
    public struct Triple<TFirst, TSecond, TThird>
    {
        public TFirst First;
        public TSecond Second;
        public TThird Third;

        public Triple(TFirst first, TSecond second, TThird third)
        {
            First = first;
            Second = second;
            Third = third;
        }
    }
}
