using System;

namespace DataComponents.Graph
{
    /** One XY pair of a Graph. It is a class, so the graph's list and array share the same objects and
     * a change made through one of them is seen through the other.*/
    public class Tuppel
    {
        /** Creates a pair.
         * @param key The x-value (the angle in radian for cyclic graphs).
         * @param value The y-value (the sample).*/
        public Tuppel(double key, double value)
        {
            Key = key;
            Value = value;
        }
        /** The x-value of the pair.*/
        public double Key { get; set; }
        /** The y-value of the pair.*/
        public double Value { get; set; }
        /** The x-value of the pair, same as Key.*/
        public double X
        {
            get { return Key; }
        }
        /** The y-value of the pair, same as Value.*/
        public double Y
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
