// Stand-in for the steel model's early-binding instance model (EbInstanceModel): every new
// instance gets the next entity instance number (EIN), a multiple of Interval, and can be fetched
// back by it until Reset(). The value bases hold the plain value of an IFC defined type.
using System.Collections.Generic;

namespace EbInstanceModel
{
    public abstract class P21Instance
    {
        protected P21Instance()
        {
            EIN = EarlyBindingInstanceModel.Add(this);
        }

        public uint EIN { get; }
    }

    public static class EarlyBindingInstanceModel
    {
        private static readonly Dictionary<uint, P21Instance> instances = new Dictionary<uint, P21Instance>();

        public static uint Interval { get; } = 1;

        /// <summary>The EIN of the last instance made.</summary>
        public static uint Index { get; private set; }

        internal static uint Add(P21Instance instance)
        {
            Index += Interval;
            instances[Index] = instance;
            return Index;
        }

        public static P21Instance Get(uint ein)
        {
            instances.TryGetValue(ein, out var instance);
            return instance;
        }

        public static void Reset()
        {
            instances.Clear();
            Index = 0;
        }
    }

    public class REAL
    {
        public double Value { get; set; }
    }

    public class INTEGER
    {
        public int Value { get; set; }
    }

    public class BOOLEAN
    {
        public bool Value { get; set; }
    }

    public class STRING
    {
        public string Value { get; set; }

        public static implicit operator string(STRING s) => s?.Value;
    }
}
