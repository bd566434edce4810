using System;
using System.Globalization;
using System.IO;

namespace DataComponents.Graph
{
    /** Writes graphs to text files.*/
    public static class GraphReader
    {
        /** Writes the samples of a graph to a text file, one sample a line as "angle;value" in the invariant
         * culture, the angle in radian.
         * @param graph The graph to write.
         * @param fileName The file to write, an existing file is replaced.*/
        public static void export(TimeDiscreteCyclicGraph graph, string fileName)
        {
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                foreach (Tuppel t in graph)
                {
                    sw.WriteLine(t.Key.ToString("R", CultureInfo.InvariantCulture) + ";" + t.Value.ToString("R", CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
