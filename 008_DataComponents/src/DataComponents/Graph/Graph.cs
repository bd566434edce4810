using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
namespace DataComponents.Graph
{
    /** Class for creating a Graph object, adding Tuppels of double values(XY-pairs), searching and converting.*/
    public class Graph :IEnumerable<Tuppel>
    {
        /** A double linked list of Tuppels object. This LinkedList is extended by methods in this class, offers the comfort functions of the LinkedList class.
         * (See http://msdn.microsoft.com/en-us/library/he2s3bh7.aspx#Y1567)*/

        protected LinkedList<Tuppel> values = new LinkedList<Tuppel>();

        /** Function that adds two angles, expressed in radian, and returns the sum in the range 0 to 2PI. 
         *
         * @param angle1 
         * The first angle in radian. 
         *
         * @param angle2 
         * The second angle in radian. 
         * 
         * @return 
         * The two angles´ sum in radian. */
        public static double addRadFlipNegativeNumber2(double angle1, double angle2)
        {
            // Shifting angle1 by -PI lets addRad wrap the sum into -PI..PI, and adding PI back
            // moves that range to 0..2PI. Example: 3PI/2 + PI/2 gives addRad(PI/2, PI/2) = -PI,
            // and -PI + PI = 0.
            return (addRad(angle1 - Math.PI, angle2)) + Math.PI;
        }
        /** Function that normalizes a given angle into the range 0 to 2PI. Optimal to change the inner of a circleround cycle from -PI/PI to 0-2PI.
         * 
         * @param angle1 
         * The angle in radian to normalize.
         *
         * @return 
         * The angle in radian.*/
        public static double radFlipNegativeNumber(double angle1)
        {
            while (angle1 < 0)
                angle1 += (2 * Math.PI);
            while (angle1 >= 2 * Math.PI)
                angle1 -= (2 * Math.PI);
            return angle1;
        }
        /** Function which adds two radian values and takes care of the 2PI oversteps and the negative angles.
        *
        * @param angle1 
        * The first angle in radian. 
        *
        * @param angle2 
        * The second angle in radian. 
        * 
        * @return 
        * The added angles in radian. */
        public static double addRad(double angle1, double angle2)
        {
            //Korrigieren von nicht normalisierten Winkeln bzw. Startwerten zwischen -PI bis PI
            while (angle1 < -Math.PI)
                angle1 = angle1 + 2 * Math.PI;
            while (angle1 >= Math.PI)
                angle1 = angle1 - 2 * Math.PI;
            while (angle2 < -Math.PI)
                angle2 = angle2 + 2 * Math.PI;
            while (angle2 >= Math.PI)
                angle2 = angle2 - 2 * Math.PI;

            //Check on oversteps and take care of it.
            if ((angle1 + angle2) >= Math.PI) { return angle1 + angle2 - 2 * Math.PI; }
            else if ((angle1 + angle2) < -Math.PI) { return angle1 + angle2 + 2 * Math.PI; }
            else { return angle1 + angle2; }
        }
        /** Basic constructor of the class graph. */
        public Graph()
        {
        }
        /** Constructor for creating a Graph object as copy of a given graph
         * 
         * @param source 
         * Source graph that gets copied. 
         * */
        public Graph(Graph sourceForCopy)
        {
            // Add all Tuppel datasets from source to sourcebuilded new graph
            foreach (Tuppel data in sourceForCopy)
            {
                // Only the key and value are passed to add, which creates new Tuppel objects.
                // Later edits to either graph's points therefore do not touch the other graph.
                this.add(data.Key, data.Value);
            }
        }

        /** Function that collects every y-value in a graph that has a x-value which is included between two other given x-values.
        * 
        * @param low 
        * Low range boundary.
        * 
        * @param high
        * High range boundary. 
        * 
        * @return 
        * A linked list of y-values that have a x-value between the boundaries*/
        public LinkedList<double> samplesInRange(double low, double high)
        {
            //Create return LinkedList
            LinkedList<double> retvallist = new LinkedList<double>();

            //Iterate trough every value
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                //Stop running throug points if points are to high
                if (datanode.Value.Key >= high)
                    break;
                //If points are not lowerthan the lower bound search, we included the sample 
                else if (datanode.Value.Key >= low)
                    retvallist.AddLast(datanode.Value.Value);
            }
            return retvallist;
        }
        /** Function that collects every tuppel in a graph that has a x-value which is included between two other given x-values.
        * 
        * @param low 
        * Low range boundary.
        * 
        * @param high
        * High range boundary. 
        * 
        * @return 
        * A linked list of tuppels that have a x-value between the boundaries*/
        public LinkedList<Tuppel> tuppelsInRange(double low, double high)
        {
            //Create return LinkedList
            LinkedList<Tuppel> retvallist = new LinkedList<Tuppel>();

            //Iterate trough every value
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                //Stop running throug points if points are to high
                if (datanode.Value.Key >= high)
                    break;
                //If points are not lowerthan the lower bound search, we included the sample 
                else if (datanode.Value.Key >= low)
                    retvallist.AddLast(new Tuppel(datanode.Value.Key, datanode.Value.Value));
            }
            return retvallist;
        }


        /** Function that adds a XY pair to the graphs internal LinkedList.
         * 
         * @param x 
         * X-value to add to the graph. 
         * 
         * @param y 
         * Y-value to add to the graph. 
         * */
        public void add(double x, double y)
        {
            values.AddLast(new Tuppel(x, y));
        }
        /** Function that orders the tuppels by its keys.*/
        public void order()
        {
            // OrderBy is a stable sort, so pairs with equal keys keep their insertion order. The
            // list is replaced by a new one, so nodes taken from the old list are no longer part
            // of the graph.
            values = new LinkedList<Tuppel>(values.OrderBy(data => data.Key));
        }

        /// <summary>
        /// Each y is pulled into the window standardValue-PI..standardValue+PI. If
        /// flipNegativeNumbers is set, negative results are then lifted by one turn.
        /// </summary>
        public void generateYCircleCyclic(double standardValue, bool flipNegativeNumbers)
        {
            //Limit the values to one cycle around the standard value
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                //Y-Wert wird auf einen Bestimmten Abstand zum standardwert begrenzt. 
                datanode.Value.Value = Graph.addRad(datanode.Value.Value, -standardValue) + standardValue;
                //Hier wird jetzt nach y-Werten gesucht die negativ sind, um sie dann aufzustocken. 
                if (flipNegativeNumbers & datanode.Value.Value < 0)
                    datanode.Value.Value = datanode.Value.Value + 2 * Math.PI;
                
            }
        
        }
        /** Function to calculate the average of the differences between value and key pairs 
         *
         * @returns
         * Average in radian.*/
        public double averageDifferenceXYCyclic()
        {
            //Calculate beginning offset to prevent unnessesary CyclicOverjumps
            double offset = Graph.addRad(this.First().Key, -this.First().Value);

            double averageValue = 0;
            int counter = 0;
            //calculate cyclic average for all values while jumping cylces do calculate the average
            foreach (Tuppel datanode in this)
            {
                // Each difference is measured relative to the first pair's difference, so values
                // that lie close together on the circle stay near zero. Averaging them then does
                // not fail at the -PI/PI seam. Example: differences of 3.1 and -3.1 give an offset
                // of -3.1. The terms are 0 and about 0.083, so the average stays near the seam
                // instead of dropping to 0.
                averageValue += Graph.addRad(datanode.Key - datanode.Value, -offset);
                counter++;
            }
            // The offset is added back with wrap. An empty graph throws in First() before this
            // point, so counter is never zero here.
            return Graph.addRad(offset, averageValue / counter);
        }
        /**Function that shifts a graph earlier.
        * 
        * <param name = "angle">
        * Shift angle in radian.*/
        public void shiftEarlier(double angle)
        {
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                // Adding 2PI before the modulo keeps the result non-negative only while Key -
                // angle stays above -2PI. C# % keeps the sign of the dividend, so a larger shift
                // can still leave a negative value here.
                datanode.Value.Key = (datanode.Value.Key - angle + 2 * Math.PI) % (2 * Math.PI);
                //Mathematisch korrekt
                datanode.Value.Key = (datanode.Value.Key + 2 * Math.PI) % (2 * Math.PI);
            }
        }
        /** Function that shifts all y-points in a graph.
         * 
         * @param yOffset 
         * Y offset to shift the graph. */
        public void shiftOffset(double yOffset)
        {
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                datanode.Value.Value = datanode.Value.Value + yOffset;
            }
        }
        /** Function that substract all X-values from all Y-values */
        public void subtractXFromY()
        {
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                datanode.Value.Value -=  datanode.Value.Key;
            }

        }
        /** Function that stretches all y-points in a graph by a given factor.
         * 
         * @param yFactor 
         * Y factor to stretch the graph. */
        public void stretchY(double yFactor)
        {
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                datanode.Value.Value = datanode.Value.Value * yFactor;
            }
        }
        /** Function that stretches all x-points in a graph by a given factor.
         * 
         * @param xFactor 
         * X factor to stretch the graph. */
        public void stretchX(double xFactor)
        {
            for (LinkedListNode<Tuppel> datanode = values.First; datanode != null; datanode = datanode.Next)
            {
                datanode.Value.Key = datanode.Value.Key * xFactor;
            }
        }
        /** Function that creates an array of Graphs, splitted by cyclic boundary overjumps
         * 
         * @param ascending
         * Value if sample points are ascending ordered with reference systems.
         * 
         * @remarks Method doesnt work with datasets of streched x axis.
         * 
         * @return 
         * Array of Graphs. */
        public Graph[] searchCycles(Boolean ascending)
        {
            List<Graph> Cycles = new List<Graph>();
            Graph oneCycle = new Graph();
            //Last Cyclevalue is set to low negative to ensure, that the first first cylce is also found.
            double oldPhi = -1;

            //Go trough all the points and search for cyclic overjumps
            foreach (Tuppel datanode in this)
            {
                //Create new cycle for cyclic overjumps at the endguides and add old to list of cycles
                if (ascending && ((oldPhi > 6.1) && (radFlipNegativeNumber(datanode.X) < 0.1)) ||
                    (!ascending && ((oldPhi < 0.1) && (radFlipNegativeNumber(datanode.X) > 6.1))))
                {
                    Cycles.Add(oneCycle);
                    oneCycle = new Graph();
                }
                // X is normalized before it is stored. The stored key therefore always lies in
                // 0..2PI whatever range the input used.
                // The point after an overjump starts the new cycle.
                oneCycle.add(radFlipNegativeNumber(datanode.X), datanode.Y);
                //save old value for compare in next run
                oldPhi = radFlipNegativeNumber(datanode.X);
            }
            //Delete the first cycle because it is incomplete
            if (Cycles.Count > 0)
                Cycles.RemoveAt(0);
            //Convert into graph array and return it.
            return Cycles.ToArray();
        }
        /** Function that creates an array of Graphs, splitted by cyclic Y-boundary overjumps. Don always work correct, eg. if there is a cyclesplit in the X-axis coordinates next in the middle of the wanted cycles. Please extract the X Coordinates first then.
         * 
         * @remarks Method doesnt work with datasets of streched x axis.
         * 
         * @return 
         * Array of Graphs. */
        public Graph[] searchYCycles()
        {
            List<Graph> Cycles = new List<Graph>();
            Graph oneCycle = new Graph();
            //Last Cyclevalue is set to very low negative to ensure, that the first first cylce is also found.
            double oldPhi = -4 * Math.PI;
            double currentpoint;

            //Go trough all the points and search for cyclic overjumps
            foreach (Tuppel datanode in this)
            {
                currentpoint = radFlipNegativeNumber(datanode.Y);
                //Create new cycle for cyclic overjumps at the endguides and add old to list of cycles
                if (Math.Abs(currentpoint - oldPhi) > (Math.PI)) 
                {
                    Cycles.Add(oneCycle);
                    oneCycle = new Graph();
                }
                // The point after an overjump starts the new cycle.
                oneCycle.add(datanode.X, datanode.Y);
                //save old value for compare in next run
                oldPhi = currentpoint;
            }
            //Delete the first two cycles because they are incomplete (the first holds no point), delete last cycle as well
            if (Cycles.Count < 3)
                return new Graph[0];
            Cycles.RemoveAt(0);
            Cycles.RemoveAt(0);
            Cycles.RemoveAt(Cycles.Count - 1);
            //Convert into graph array and return it.
            return Cycles.ToArray();
        }
        /** Maximum value of the graph in the y-axis.*/
        public double Max { get { return max(); } }
        /** Minimal value of the graph in the y-axis.*/
        public double Min { get { return min(); } }
        /** Maximum value of the graph in the x-axis.*/
        public double MaxX
        {
            get
            {
                // On an empty graph this returns double.MinValue.
                double maxvalue = double.MinValue;
                //Go trough list of values and tests against the current maximum.
                foreach (Tuppel data in values)
                {
                    if (data.Key > maxvalue)
                        maxvalue = data.Key;
                }
                return maxvalue; 
            }
        }
        /** Minimal value of the graph in the x-axis.*/
        public double MinX
        {
            get
            {
                // On an empty graph this returns double.MaxValue.
                double minvalue = double.MaxValue;
                //Go trough list of values and tests against the current minimum.
                foreach (Tuppel data in values)
                {
                    if (data.Key < minvalue)
                        minvalue = data.Key;
                }
                return minvalue;
            }
        }
            
        /** Function that returns the maximum y-value in the internal linked list. 
         *
         * @return 
         * Returns the maximum value.
         * */
        public double max()
        {
            // On an empty graph this returns double.MinValue, so callers cannot tell it apart from
            // real data without checking Count.
            double maxvalue = double.MinValue;
            //Go trough list of values and tests against the current maximum.
            foreach (Tuppel data in values)
            {
                if (data.Value > maxvalue)
                    maxvalue = data.Value;
            }
            return maxvalue;
        }
        /** Function that returns the minimum y-value in the internal linked list. 
         * 
         * @return 
         * Returns the minimum value*/
        public double min()
        {
            // On an empty graph this returns double.MaxValue.
            double minvalue = double.MaxValue;
            //Go trough list of values and tests against the current minimum.
            foreach (Tuppel data in values)
            {
                if (data.Value < minvalue)
                    minvalue = data.Value;
            }
            return minvalue;
        }

        public IEnumerator<Tuppel> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return values.GetEnumerator();
        }
        /** Disables the debugger acess*/
        public static bool DisableDebuggerAccess { get; set; }
        /** Sends the current graph to the debugger and retruns true if debuggerbacess is granted.*/
        public bool SentToDebuggerSucceded
        {
            get
            {
                // Each read of this property sends the graph again, using ToString() as the title.
                return sendToDebugger(this.ToString());
            }
        }
        /** Sends the current graph to the debugger and retruns true if debuggerbacess is granted.
         * @param title Title of the graph, can be used to distinguish wich graphs is currently displayed.
         * @return True if connection with debugger was established and data was sent, false if debugger was closed or disabled by an debugger acess exception.*/
        public bool sendToDebugger(String title) {
            // Once disabled, every later send on any Graph returns false without trying, because
            // the flag is static.
            if (DisableDebuggerAccess)
                return false;
            try
            {
                Debugger.GraphDebugger.sendGraph(this, title);
                return true;
            }
            catch (Exception)
            {
                // Any failure from the viewer turns off all later sends for the rest of the
                // process.
                DisableDebuggerAccess = true;
                return false;
            }
        }
    }
}
