/*
 * Holds one cycle of a periodic signal as N equally spaced samples whose keys run from 0 up to,
 * but not including, 2π. Each sample is a Tuppel object held both in the inherited linked list
 * values and in the array accessByArray, so a write through either is seen by both. A graph is
 * built from an array, from generated sine or ramp values, or by discretizing any Graph: each
 * sample window is reduced by mean, maximum or minimum, and empty windows, marked NaN, are then
 * filled from their neighbours. Neighbour and window indices wrap modulo N, so the last sample is
 * followed by the first. Arithmetic, resampling, filtering and angle reconstruction return new
 * graphs rather than changing this one. Spectral work goes through the nested complex pair class
 * and a private in-place radix-2 FFT.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataComponents.Graph
{
    /// <summary>
    /// Diskreter Zeitschrittzeitschrittzeitschritt
    /// Kann einen Wert enthalten muss aber nicht,
    /// evtl. einen Ersatzwert (Interpoliert) angeben
    /// Damit werden dann die Samples auf einen vorgegebenen Zeitschritt festegelegt,
    /// an diskrete digitale Messungen oder Interpolationsversuche anpassbar
    /// </summary>
    public class TimeDiscreteCyclicGraph : Graph
    {
        /// <summary>
        /// Number of samples N in the round; sample i sits at key i·2π/N, so the step between keys
        /// is 2π/N.
        /// </summary>
        private int samplesPerRound;
        /// <summary>
        /// Holds the same Tuppel objects as values, in key order, for indexed access by the
        /// indexer, the FFT methods and average. Every constructor rebuilds it after values is
        /// filled, and copyFrom writes into the existing objects, so the two views stay aligned.
        /// </summary>
        protected Tuppel[] accessByArray;

        /// <summary>
        /// Sin (so gut wie möglich abgetastet)
        /// </summary>
        /// <param name="samplesPerRound"></param>
        /// <returns></returns>
        public static TimeDiscreteCyclicGraph sin(int samplesPerRound)
        {
            // The private constructor fills every value with NaN; the loop below overwrites all of
            // them.
            var graph = new TimeDiscreteCyclicGraph(samplesPerRound);
            // Tuppel must be a reference type, because setting a property through a List indexer
            // does not compile for a struct. The list therefore holds the graph's own objects, and
            // writing lst[i].Value changes the graph. Example, N = 4: about 0, 1, 0, −1.
            var lst = graph.values.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                lst[i].Value = Math.Sin(i * Math.PI * 2 / samplesPerRound);
            }
            return graph;
        }

        /// <summary>
        /// Ideale Gerade
        /// </summary>
        /// <param name="samplesPerRound"></param>
        /// <returns></returns>
        public static TimeDiscreteCyclicGraph ideal(int samplesPerRound)
        {
            var graph = new TimeDiscreteCyclicGraph(samplesPerRound);
            var lst = graph.values.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                // Each value equals its own key, a ramp without wrap; for N = 4 the values are 0,
                // π/2, π, 3π/2.
                lst[i].Value = i * Math.PI * 2 / samplesPerRound;
            }
            return graph;
        }

        public int SamplesPerRound
        {
            get
            {
                return samplesPerRound;
            }
        }

        /// <summary>
        /// Creates N samples with correct keys and NaN values. NaN means "no value yet" to the
        /// discretizing converters and the gap fillers.
        /// </summary>
        private TimeDiscreteCyclicGraph(int samplesPerRound)
        {
            this.samplesPerRound = samplesPerRound;
            double incrementation = 2 * Math.PI / samplesPerRound;
            for (int i = 0; i < samplesPerRound; i++)
            {
                values.AddLast(new Tuppel(i * incrementation, double.NaN));
            }
            // Must run after the loop; built earlier, the array would not contain the samples just
            // added.
            accessByArray = this.ToArray();
        }

        /// <summary>
        /// Gibt die Daten nur weiter
        /// Setzt voraus, dass die Daten in sauberen Abständen
        /// zwischen 0 und 2pi kommen
        /// </summary>
        public TimeDiscreteCyclicGraph(double[] data)
        {
            // The array length becomes N, and data[i] is placed at key i·2π/N without checking how
            // the data was spaced. Example: a 4-element array lands at 0, π/2, π, 3π/2.
            this.samplesPerRound = data.Length;
            double incrementation = 2 * Math.PI / samplesPerRound;
            for (int i = 0; i < samplesPerRound; i++)
            {
                values.AddLast(new Tuppel(i * incrementation, data[i]));
            }
            accessByArray = this.ToArray();
        }

        /// <summary>
        /// Gibt die Daten nur weiter
        /// Setzt voraus, dass die Daten in sauberen Abständen
        /// zwischen 0 und 2pi kommen
        /// </summary>
        public TimeDiscreteCyclicGraph(float[] data)
        {
            // Same layout as the double[] constructor; each float is widened to double when the
            // Tuppel is built.
            samplesPerRound = data.Length;
            double incrementation = 2 * Math.PI / samplesPerRound;
            for (int i = 0; i < samplesPerRound; i++)
            {
                values.AddLast(new Tuppel(i * incrementation, data[i]));
            }
            accessByArray = this.ToArray();
        }

        /// <summary>
        /// Both factors use integer division. For N = 8, wanted 20 gives upSample(2) and 16
        /// samples, not 20. Wanted 3 gives downSample(2) and 4 samples. Wanted equal to N gives
        /// downSample(1), which is a plain copy. Wanted 0 throws DivideByZeroException.
        /// </summary>
        public TimeDiscreteCyclicGraph downUpSampleTo(int wantedSamples)
        {
            if (wantedSamples > SamplesPerRound)
            {
                return this.upSample(wantedSamples / SamplesPerRound);
            }
            else
            {
                return this.downSample(SamplesPerRound / wantedSamples);
            }
        }

        /// <summary>
        /// Erzeugt einen neuen TimeDiscreteCyclicGraph mit um den Faktor downSamplingRate verringerter Anzahl Punkte
        /// 
        /// </summary>
        /// <param name="downSamplingRate"></param>
        public TimeDiscreteCyclicGraph downSample(int downSamplingRate)
        {
            // The output count must be exact, so a rate that does not divide N throws. For
            // example, N = 12 accepts 2, 3, 4 or 6, but not 5.
            if (samplesPerRound % downSamplingRate != 0)
            {
                throw new Exception("Der Graph mit der Sampling Rate " + samplesPerRound + " kann nicht um den Faktor " + downSamplingRate + " verringert werden!");
            }
            TimeDiscreteCyclicGraph downSampled = new TimeDiscreteCyclicGraph(samplesPerRound / downSamplingRate);
            var downSampledList = downSampled.ToList();

            var thisList = this.ToList();
            for (int i = 0; i < downSampled.samplesPerRound; i++)
            {
                double sum = 0;
                for (int subChunk = 0; subChunk < downSamplingRate; subChunk++)
                {
                    // Averages rate consecutive samples, starting (rate−1)/2 samples before i·rate
                    // so the window lies roughly centred. Adding N keeps the index non-negative
                    // before the modulo. Example, N = 8, rate 4: offset 1, so output 0 averages
                    // indices 7, 0, 1, 2 and output 1 averages 3, 4, 5, 6.
                    sum += thisList[(i * downSamplingRate + subChunk - (downSamplingRate - 1) / 2 + this.samplesPerRound) % samplesPerRound].Value;
                }
                downSampledList[i].Value = sum / downSamplingRate;
            }
            return downSampled;

        }

        /// <summary>
        /// Erzeugt einen neuen TimeDiscreteCyclicGraphs mit um den Faktor upSamplingRate erhöhter Anzahl Punkte
        /// aus den Samples dieses Graphen
        /// </summary>
        /// <param name="upSamplingRate"></param>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph upSample(int upSamplingRate)
        {
            // Repeats each input sample upSamplingRate times (integer division i / rate), then
            // smooths the steps with a moving average of the same width.
            TimeDiscreteCyclicGraph upSampled = new TimeDiscreteCyclicGraph(samplesPerRound * upSamplingRate);
            var downSampledList = upSampled.ToList();

            var thisList = this.ToList();
            for (int i = 0; i < upSampled.samplesPerRound; i++)
            {
                // Example, N = 4, rate 2: the held values are a, a, b, b, c, c, d, d.
                downSampledList[i].Value = thisList[i / upSamplingRate].Value;
            }

            // With width 2 the window starts at i itself, so the result is a, (a+b)/2, b, (b+c)/2,
            // …, d, (d+a)/2. The last one wraps to the first sample.
            return upSampled.filterFIROnes(upSamplingRate);
        }

        /// <summary>
        /// Umrechnung eines Analog-Graphen in einen für die zyklischen Zeit diskreten Graphen,
        /// die für den Diskreten Zeitschritt bestdeutendste Repräsentation muss durch den jeweiligen Graph-Umrechungs-Algorithmus gefunden werden
        /// </summary>
        /// <param name="analogGraph"></param>
        /// <param name="samplesPerRound"></param>
        /// <param name="valueCyclic"></param>
        public TimeDiscreteCyclicGraph(Graph analogGraph, int samplesPerRound, bool valueCyclic)
            : this(analogGraph, samplesPerRound, (valueCyclic ? DiscretizationMethod.ValueCyclic : 0) | DiscretizationMethod.MiddleValueSelection | DiscretizationMethod.LinearGapFilling)
        {
        }

        /// <summary>
        /// Umrechnung eines Analog-Graphen in einen für die zyklischen Zeit diskreten Graphen,
        /// die für den Diskreten Zeitschritt bestdeutendste Repräsentation muss durch den jeweiligen Graph-Umrechungs-Algorithmus gefunden werden
        /// </summary>
        /// <param name="analogGraph"></param>
        /// <param name="samplesPerRound"></param>
        /// <param name="method"></param>
        public TimeDiscreteCyclicGraph(Graph analogGraph, int samplesPerRound, DiscretizationMethod method)
            : this(samplesPerRound)
        {
            // The bool constructor arrives here with MiddleValueSelection and LinearGapFilling
            // set, plus ValueCyclic when requested. ValueCyclic is supported only with mean
            // selection and linear filling, so any max or min flag combined with it throws.
            if ((method & DiscretizationMethod.ValueCyclic) != 0)
            {
                if (((method & DiscretizationMethod.MaxValueSelection) != 0) ||
                    ((method & DiscretizationMethod.MinValueSelection) != 0) ||
                    ((method & DiscretizationMethod.MaxGapFilling) != 0) ||
                    ((method & DiscretizationMethod.MinGapFilling) != 0))
                {
                    throw new Exception("Die Methode " + method + " wird nicht unterstützt");
                }
            }

            // Passed on so that averaging and interpolation treat values as angles through
            // Graph.addRad.
            bool isValueCyclic = (!((method & DiscretizationMethod.ValueCyclic) == 0));

            // Only one selection runs, with priority mean, then max, then min. With no selection
            // flag every sample stays NaN.
            if ((method & DiscretizationMethod.MiddleValueSelection) != 0)
            {
                convertMiddle(analogGraph, this, isValueCyclic);
            }
            else if ((method & DiscretizationMethod.MaxValueSelection) != 0)
            {
                convertMax(analogGraph, this);
            }
            else if ((method & DiscretizationMethod.MinValueSelection) != 0)
            {
                convertMin(analogGraph, this);
            }
            // Only one gap filler runs, with priority linear, then max, then min. Without one,
            // windows that had no source points stay NaN.
            if ((method & DiscretizationMethod.LinearGapFilling) != 0)
            {
                fillNaNLinear(this, isValueCyclic);
            }
            else if ((method & DiscretizationMethod.MaxGapFilling) != 0)
            {
                fillNaNMax(this);
            }
            else if ((method & DiscretizationMethod.MinGapFilling) != 0)
            {
                fillNaNMin(this);
            }
        }
        /// <summary>
        /// Arithmetic mean over all N samples; a single NaN makes the result NaN.
        /// </summary>
        public double average()
        {
            double sum = 0;

            foreach (Tuppel t in accessByArray)
            {
                sum += t.Value;
            }
            sum /= this.samplesPerRound;
            return sum;
        }

        /// <summary>
        /// Returns a new graph and leaves this one unchanged; multiply(1) is used elsewhere as a
        /// plain copy.
        /// </summary>
        public TimeDiscreteCyclicGraph multiply(double factor)
        {
            TimeDiscreteCyclicGraph result = new TimeDiscreteCyclicGraph(samplesPerRound);
            var ourValues = this.values.ToList();
            var resultValues = result.values.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                resultValues[i].Value = ourValues[i].Value * factor;
            }
            return result;
        }

        /// <summary>
        /// Computes this + summand as this − (−summand), so the equal-N check in subtract applies
        /// here too.
        /// </summary>
        public TimeDiscreteCyclicGraph add(TimeDiscreteCyclicGraph summand)
        {
            return this.subtract(summand.multiply(-1));
        }

        /// <summary>
        /// Samples are paired by position, so both graphs must have the same N.
        /// </summary>
        public TimeDiscreteCyclicGraph subtract(TimeDiscreteCyclicGraph subtrahendGraph)
        {
            if (samplesPerRound != subtrahendGraph.samplesPerRound)
            {
                throw new Exception("Ungleiche Sampling Auflösung");
            }
            TimeDiscreteCyclicGraph result = new TimeDiscreteCyclicGraph(samplesPerRound);
            var ourValues = this.values.ToList();

            var subTraValues = subtrahendGraph.values.ToList();

            var resultValues = result.values.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                resultValues[i].Value = ourValues[i].Value - subTraValues[i].Value;
            }
            return result;
        }

        /// <summary>
        /// Bildet die zyklische Differenz aus Vorgänger und Nachfolger bezogen auf den Zeitschritt
        /// </summary>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph difference()
        {
            TimeDiscreteCyclicGraph result = new TimeDiscreteCyclicGraph(samplesPerRound);
            var ourValues = this.values.ToList();
            var resultValues = result.values.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                // Uses the wrapped neighbours: result[i] = (v[i−1] − v[i+1]) / (2π/N). Example, N
                // = 4: result[0] = (v[3] − v[1]) / (π/2).
                resultValues[i].Value = (ourValues[(i + samplesPerRound - 1) % samplesPerRound].Value - ourValues[(i + 1) % samplesPerRound].Value) / (2 * Math.PI / samplesPerRound);
            }
            return result;
        }

        /// <summary>
        /// Erhöht alle Value-Werte des Graphen um offset und gibt als Kopie zurück
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph add(double offset)
        {
            // Each value is shifted by offset in a new graph. Keys stay the fresh i·2π/N keys
            // rather than being copied.
            TimeDiscreteCyclicGraph timeDiscreteCyclicGraph = new TimeDiscreteCyclicGraph(samplesPerRound);
            var valuesList = this.values.ToList();
            var sumValuesList = timeDiscreteCyclicGraph.values.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                sumValuesList[i].Value = valuesList[i].Value + offset;
            }
            return timeDiscreteCyclicGraph;
        }

        /// <summary>
        /// Returns a new List whose entries are this graph's own Tuppel objects. Changing an
        /// entry's Value changes the graph, while adding or removing list entries does not.
        /// </summary>
        public List<Tuppel> accessByArrayList()
        {
            return this.ToList();
        }

        /// <summary>
        /// Copies keys and values into the existing Tuppel objects rather than replacing them, so
        /// accessByArray keeps referring to the updated samples.
        /// </summary>
        public void copyFrom(TimeDiscreteCyclicGraph graph)
        {
            if (graph.samplesPerRound != samplesPerRound)
            {
                throw new Exception("Falsche Anzahl Elemente im Zu kopierenden Graphen");
            }
            // Both lists are walked in step; the equal-N check makes them end together.
            var currentTuppel = graph.values.First;
            var copyedTuppel = this.values.First;
            while (currentTuppel != null)
            {
                copyedTuppel.Value.Key = currentTuppel.Value.Key;
                copyedTuppel.Value.Value = currentTuppel.Value.Value;
                currentTuppel = currentTuppel.Next;
                copyedTuppel = copyedTuppel.Next;
            }
        }

        /// <summary>
        /// Erzeugt eine geglättete Kopie dieses Graphen
        /// </summary>
        /// <param name="filterWidth"></param>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph filterFIROnes(int filterWidth)
        {
            // Cyclic moving average of filterWidth samples, with equal weights of 1/filterWidth,
            // written to a new graph.
            TimeDiscreteCyclicGraph result = new TimeDiscreteCyclicGraph(samplesPerRound);
            var thisList = this.ToList();
            var resultList = result.ToList();
            for (int i = 0; i < samplesPerRound; i++)
            {
                double sum = 0;

                for (int subChunk = 0; subChunk < filterWidth; subChunk++)
                {
                    // The window starts (filterWidth−1)/2 samples before i. Width 3 averages i−1,
                    // i, i+1. Width 4 averages i−1 through i+2, one more sample after i than
                    // before.
                    sum += thisList[(i + subChunk - (filterWidth - 1) / 2 + this.samplesPerRound) % samplesPerRound].Value;
                }
                resultList[i].Value = sum / filterWidth;
            }
            return result;
        }

        /// <summary>
        /// Erzeugt in erster Ordnung einen Phasenwinkel aus den Samples sinus und cosinus und versucht dann
        /// anhand der beiden Kurven zu entscheiden, ob es auch einen Vollwinkel sein könnte
        /// dadurch können auch Winkel zwischen 180 und 360 Grad ermittelt werden
        /// </summary>
        /// <param name="sinus"></param>
        /// <param name="cosinus"></param>
        /// <returns></returns>
        public static TimeDiscreteCyclicGraph atan2AndHallExtension(TimeDiscreteCyclicGraph sinus, TimeDiscreteCyclicGraph cosinus)
        {
            // Both inputs are read sample by sample, so their N must match.
            if (sinus.samplesPerRound != cosinus.samplesPerRound)
            {
                throw new Exception("Ungleiche Sampling Auflösung");
            }
            TimeDiscreteCyclicGraph result = new TimeDiscreteCyclicGraph(cosinus.samplesPerRound);
            var resultList = result.ToList();
            var sinusList = sinus.ToList();
            var cosinusList = cosinus.ToList();
            for (int i = 0; i < cosinus.samplesPerRound; i++)
            {
                // Atan2 returns values in (−π, π]; adding 2π to negative results moves the angle
                // into [0, 2π).
                double result1 = Math.Atan2(sinusList[i].Value, cosinusList[i].Value);
                if(result1 < 0) {
                    result1 += 2 * Math.PI;
                }
                /*
                 * Hallsensor Erweiterung (Spannung ist nicht quadratisch auf die Phasenlage bezogen)
                 * Der EMK-Überschneidungsbereich schränkt sich außerdem nur in die eiene Richtung ein
                 */
                /**
                 * Ok, zu erkennen
                 * der Winkel wird schneller gelernt, wenn der Sinus/Cosinus Wert größer ist
                 */
                if (i < cosinus.samplesPerRound / 8)
                {
                    // The sample position decides whether 2π is added, which extends the range to
                    // [0, 4π). Before N/8, 2π is added when the angle is above π. From N/8 to 3N/8
                    // nothing is added. From 3N/8 to 5N/8, 2π is added when the angle is below π.
                    // From 5N/8 to 7N/8, 2π is always added. From 7N/8 on, 2π is added when the
                    // angle is above π. Integer division sets the bounds; N = 8 gives 1, 3, 5, 7.
                    if (result1 > Math.PI)
                    {
                        result1 += 2 * Math.PI;
                    }
                }
                else if (i >= cosinus.samplesPerRound * 3 / 8)
                {
                    if (i < cosinus.samplesPerRound * 5 / 8)
                    {
                        if (result1 < Math.PI)
                        {
                            result1 += 2 * Math.PI;
                        }
                    }
                    else if (i < cosinus.samplesPerRound * 7 / 8)
                    {
                        // In this band the first-order angle is always lifted, whatever its value.
                        result1 += 2 * Math.PI;
                    }
                    else if (result1 > Math.PI)
                    {
                        result1 += 2 * Math.PI;
                    }
                }

                // Halving maps [0, 4π) onto [0, 2π). Example, N = 8, i = 4, atan2 gives π/2: this
                // is below π, so 2π is added, giving 5π/2, and the stored value is 5π/4.
                resultList[i].Value = result1/2;
            }
            return result;
        }

        /// <summary>
        /// Returns the keys where values step from ≤ 0 to &gt; 0, in ascending key order. Any
        /// comparison with NaN is false, so NaN samples never produce a crossing.
        /// </summary>
        public List<double> findPositiveZeroCrossings()
        {
            List<double> result = new List<double>();
            var valuesList = this.ToList();
            for (int i = 0; i < this.samplesPerRound - 1; i++)
            {
                var current = valuesList[i].Value;
                var next = valuesList[i + 1].Value;
                if (current <= 0.0 && next > 0.0)
                {
                    // Reports the midpoint of the two keys. Example, N = 4, crossing between
                    // samples 1 and 2: (π/2 + π)/2 = 3π/4.
                    result.Add((valuesList[i].Key + valuesList[(i + 1) % this.samplesPerRound].Key) / 2);
                }
            }

            // The pair formed by the last and the first sample is checked separately, because the
            // loop stops before the wrap.
            var currentAtEnd = valuesList[this.samplesPerRound - 1].Value;
            var nextAtEnd = valuesList[0].Value;
            if (currentAtEnd <= 0.0 && nextAtEnd > 0.0)
            {
                // Midpoint between the last key 2π − 2π/N and 2π. Example, N = 4: 2π − π/4 = 7π/4.
                result.Add(Math.PI * 2 - Math.PI * 2 / (this.samplesPerRound * 2));
            }
            return result;
        }

        /// <summary>
        /// Plain array access with no wrap; an index outside 0..N−1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int i]
        {
            get
            {
                return accessByArray[i].Value;
            }
            set
            {
                accessByArray[i].Value = value;
            }
        }


        /// <summary>
        /// Gibt den Absolut-Wert nach der FFT zurück
        /// </summary>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph fftAbs()
        {

            // N must be a power of two, because the FFT works on 2^m points. For example, N = 12
            // throws.
            if (Math.Round(Math.Log(samplesPerRound, 2)) != Math.Log(samplesPerRound, 2))
            {
                throw new Exception("FFT nur für Graphen mit Anzahl Elemente Potenzen von 2 Erlaubt");
            }
            double[] real = new double[samplesPerRound];
            double[] complex = new double[samplesPerRound];
            for (int i = 0; i < samplesPerRound; i++)
            {
                real[i] = accessByArray[i].Value;
                complex[i] = 0;
            }
            // The forward direction divides by N, so bin 0 holds the mean. For a sampled sine,
            // bins 1 and N−1 each have magnitude 0.5.
            FFT(1, (int)Math.Log(samplesPerRound, 2), real, complex);
            TimeDiscreteCyclicGraph rs = new TimeDiscreteCyclicGraph(samplesPerRound);
            for (int i = 0; i < samplesPerRound; i++)
            {
                // Bin magnitude √(re² + im²), stored in a new graph at the same keys as the input
                // samples.
                rs.accessByArray[i].Value = Math.Sqrt(real[i] * real[i] + complex[i] * complex[i]);
            }
            return rs;
        }

        /// <summary>
        /// Gibt den Phase-Angle der Harmonischen nach der FFT zurück)
        /// </summary>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph fftAngle()
        {

            if (Math.Round(Math.Log(samplesPerRound, 2)) != Math.Log(samplesPerRound, 2))
            {
                throw new Exception("FFT nur für Graphen mit Anzahl Elemente Potenzen von 2 Erlaubt");
            }
            double[] real = new double[samplesPerRound];
            double[] complex = new double[samplesPerRound];
            for (int i = 0; i < samplesPerRound; i++)
            {
                real[i] = accessByArray[i].Value;
                complex[i] = 0;
            }
            FFT(1, (int)Math.Log(samplesPerRound, 2), real, complex);
            TimeDiscreteCyclicGraph rs = new TimeDiscreteCyclicGraph(samplesPerRound);
            for (int i = 0; i < samplesPerRound; i++)
            {
                // Phase of each bin in (−π, π], taken from the unconjugated forward transform.
                rs.accessByArray[i].Value = Math.Atan2(complex[i], real[i]);
            }
            return rs;
        }

        /// <summary>
        /// Pairs two graphs of equal N as the real and imaginary parts of a complex sequence. fft
        /// and ifft return new pairs, and the accessors read bins back.
        /// </summary>
        public class TimeDiscreteCyclicGraphComplex
        {
            public TimeDiscreteCyclicGraph real, imaginary;

            /// <summary>
            /// Lets fft create an empty pair and assign both parts itself.
            /// </summary>
            private TimeDiscreteCyclicGraphComplex()
            {

            }
            public TimeDiscreteCyclicGraphComplex(TimeDiscreteCyclicGraph real)
            {
                // The real part is copied with multiply(1), so later changes to the source graph
                // do not reach this pair. The imaginary part starts as all zeros.
                this.real = real.multiply(1);
                this.imaginary = new TimeDiscreteCyclicGraph(new double[real.samplesPerRound]);
            }

            public TimeDiscreteCyclicGraphComplex fft()
            {
                return fft(true);
            }
            public TimeDiscreteCyclicGraphComplex ifft()
            {
                return fft(false);
            }
            /// <summary>
            /// Conjugates the input, runs the FFT routine and conjugates the result. Forward
            /// therefore yields (1/N)·Σ x_n·e^(+2πikn/N), and for real input the imaginary part
            /// holds +(1/N)·Σ x_n·sin. Inverse yields an unscaled Σ X_k·e^(−2πikn/N), so fft
            /// followed by ifft returns the original samples.
            /// </summary>
            private TimeDiscreteCyclicGraphComplex fft(bool forward)
            {
                double[] real = new double[this.real.samplesPerRound];
                double[] complex = new double[imaginary.samplesPerRound];
                for (int i = 0; i < this.real.samplesPerRound; i++)
                {
                    real[i] = this.real.accessByArray[i].Value;
                    complex[i] = -imaginary.accessByArray[i].Value;
                }
                if (forward)
                {
                    // The point count is 2 raised to the truncated base-2 log of N, which equals N
                    // only when N is a power of two.
                    FFT(1, (int)Math.Log(this.real.samplesPerRound, 2), real, complex);
                }
                else
                {
                    FFT(-1, (int)Math.Log(this.real.samplesPerRound, 2), real, complex);
                }
                // New graphs are created for the result, so this pair is never changed in place.
                TimeDiscreteCyclicGraphComplex result = new TimeDiscreteCyclicGraphComplex();
                result.real = new TimeDiscreteCyclicGraph(new double[this.real.samplesPerRound]);
                result.imaginary = new TimeDiscreteCyclicGraph(new double[this.real.samplesPerRound]);
                for (int i = 0; i < this.real.samplesPerRound; i++)
                {
                    result.real.accessByArray[i].Value = real[i];
                    result.imaginary.accessByArray[i].Value = -complex[i];
                }
                return result;
            }
            public TimeDiscreteCyclicGraph getReal()
            {
                TimeDiscreteCyclicGraph rs = new TimeDiscreteCyclicGraph(real.samplesPerRound);
                for (int i = 0; i < real.samplesPerRound; i++)
                {
                    rs.accessByArray[i].Value = real.accessByArray[i].Value;
                }
                return rs;
            }
            public TimeDiscreteCyclicGraph getAbs()
            {
                TimeDiscreteCyclicGraph rs = new TimeDiscreteCyclicGraph(real.samplesPerRound);
                for (int i = 0; i < real.samplesPerRound; i++)
                {
                    rs.accessByArray[i].Value = Math.Sqrt(
                        real.accessByArray[i].Value * real.accessByArray[i].Value +
                        imaginary.accessByArray[i].Value * imaginary.accessByArray[i].Value);
                }
                return rs;
            }
            public double getAbs(int harmonic)
            {
                // Magnitude of a single bin; the harmonic must lie in 0..N−1.
                return Math.Sqrt(real.accessByArray[harmonic].Value * real.accessByArray[harmonic].Value + imaginary.accessByArray[harmonic].Value * imaginary.accessByArray[harmonic].Value);
            }
            public double getAngle(int harmonic)
            {
                return Math.Atan2(imaginary.accessByArray[harmonic].Value, real.accessByArray[harmonic].Value);
            }

            /// <summary>
            /// Wert der gewählten Harmonischen zu der gewünschten Polarkoordinate berechnen
            /// </summary>
            /// <param name="angle"></param>
            /// <param name="harmonic"></param>
            /// <returns></returns>
            public double getValueForHarmonic(double angle, int harmonic)
            {
                // Evaluates real·cos(h·angle) + imaginary·sin(h·angle). This matches the sign
                // convention of fft, whose imaginary part is the sine coefficient.
                return imaginary[harmonic] * Math.Sin(harmonic * angle) + real[harmonic] * Math.Cos(harmonic * angle);
            }
            /// <summary>
            /// Wert der gewählten mehreren Harmonischen zu der gewünschten Polarkoordinate berechnen
            /// </summary>
            /// <param name="angle"></param>
            /// <param name="lowHarmonic"></param>
            /// <param name="range"></param>
            /// <returns></returns>
            public double getValueForHarmonics(double angle, int lowHarmonic, int range)
            {
                double rs = 0;
                // Harmonics above N/2 are mirrors of lower ones, so the highest usable index is
                // N/2. Example, N = 8: lowHarmonic + range may be at most 5.
                if (lowHarmonic + range > this.real.SamplesPerRound / 2 + 1)
                {
                    throw new ArgumentOutOfRangeException();
                }
                // Bin 0 has no mirror, so it is added once and then removed from the doubled loop.
                if (lowHarmonic == 0)
                {
                    range--;
                    lowHarmonic++;
                    rs += getValueForHarmonic(angle, 0);
                }
                // Bin N/2 is its own mirror, so it too is added once when the requested range
                // reaches it.
                if (lowHarmonic + range == this.real.SamplesPerRound / 2 + 1)
                {
                    rs += getValueForHarmonic(angle, this.real.SamplesPerRound / 2);
                    range--;
                }
                // Each remaining harmonic counts twice, once for the bin and once for its mirror
                // N−h. Example, N = 8, low 0, range 5: h0 + h4 + 2·(h1 + h2 + h3), the full
                // reconstruction.
                for (int harmonic = 0; harmonic < range; harmonic++)
                {

                    /*
                     * Die Harmonischen haben, außer bei Harmonischen Null und bei Harmonischen
                     * die die Hälfte der Samples enthalten immer einen negativen Spiegel, dieser
                     * muss als gleicher Sinus-Term beachtet und addiert werden
                     */
                    rs += 2 * getValueForHarmonic(angle, lowHarmonic + harmonic);
                }
                return rs;
            }
        }

        /// <summary>
        /// @see http://www.codecogs.com/code/maths/fourier/fft.php
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="m"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private static void FFT(short dir, int m, double[] x, double[] y)
        {
            // In-place iterative radix-2 transform of nn = 2^m points; x holds the real parts and
            // y the imaginary parts. dir 1 uses e^(−i…) twiddles and divides the result by nn. Any
            // other dir uses e^(+i…) and does not scale.
            long nn, i, i1, j, k, i2, l, l1, l2;
            double c1, c2, tx, ty, t1, t2, u1, u2, z;

            /* Calculate the number of points */
            nn = 1;
            // Example: m = 3 gives nn = 8. Both arrays must hold at least nn elements.
            for (i = 0; i < m; i++)
                nn *= 2;

            /* Do the bit reversal */
            i2 = nn >> 1;
            // j tracks the bit-reversed partner of i. Swapping only when i < j exchanges each pair
            // exactly once. The last index is its own partner, which is why the loop stops before
            // it.
            j = 0;
            for (i = 0; i < nn - 1; i++)
            {
                if (i < j)
                {
                    tx = x[i];
                    ty = y[i];
                    x[i] = x[j];
                    y[i] = y[j];
                    x[j] = tx;
                    y[j] = ty;
                }
                k = i2;
                // Adds 1 to j in reversed bit order: leading one-bits are cleared from the top and
                // the carry goes into the next lower bit.
                while (k <= j)
                {
                    j -= k;
                    k >>= 1;
                }
                j += k;
            }

            /* Compute the FFT */
            c1 = -1.0;
            // (c1, c2) starts at (cos π, sin π) = (−1, 0), the twiddle step for a 2-point
            // butterfly. Each stage halves the step angle.
            c2 = 0.0;
            l2 = 1;
            for (l = 0; l < m; l++)
            {
                l1 = l2;
                l2 <<= 1;
                u1 = 1.0;
                u2 = 0.0;
                for (j = 0; j < l1; j++)
                {
                    // Butterflies pair i with i + l1, where l1 doubles each stage: 1, 2, 4, ….
                    for (i = j; i < nn; i += l2)
                    {
                        i1 = i + l1;
                        // t = u · (x[i1], y[i1]) as a complex product; the pair becomes (a − t, a
                        // + t).
                        t1 = u1 * x[i1] - u2 * y[i1];
                        t2 = u1 * y[i1] + u2 * x[i1];
                        x[i1] = x[i] - t1;
                        y[i1] = y[i] - t2;
                        x[i] += t1;
                        y[i] += t2;
                    }
                    // Rotates the twiddle u by the stage step (c1, c2) using complex
                    // multiplication.
                    z = u1 * c1 - u2 * c2;
                    u2 = u1 * c2 + u2 * c1;
                    u1 = z;
                }
                // Half-angle formulas; c2 must be computed from the old c1 before c1 is
                // overwritten. For dir 1 the sine is negated, so the rotation runs clockwise.
                c2 = Math.Sqrt((1.0 - c1) / 2.0);
                if (dir == 1)
                    c2 = -c2;
                c1 = Math.Sqrt((1.0 + c1) / 2.0);
            }

            /* Scaling for forward transform */
            if (dir == 1)
            {
                // Only the forward direction divides by nn, which is why the inverse needs no
                // extra scaling.
                for (i = 0; i < nn; i++)
                {
                    x[i] /= nn;
                    y[i] /= nn;
                }
            }
        }

        /// <summary>
        /// Teilt den Graphen gleichmäßig auf anhand des Mittelwertes des Zeitintervalles
        /// </summary>
        /// <param name="src"></param>
        /// <param name="target"></param>
        private static void convertMiddle(Graph src, TimeDiscreteCyclicGraph target, bool valueCyclic)
        {
            // Works on a copy built from src and calls order() on it before any range lookup.
            // Sample i collects the source points with keys in [i·step − step/2, i·step + step/2].
            Graph analogGraphCopy = new Graph(src);
            double dTimeStamp = 2 * Math.PI / target.samplesPerRound;
            analogGraphCopy.order();
            for (int chunkOffset = 0; chunkOffset < target.samplesPerRound; chunkOffset++)
            {
                // Example, N = 4, step π/2: sample 1 covers [π/4, 3π/4].
                double chunkStart = chunkOffset * dTimeStamp - dTimeStamp / 2;
                double chunkEnd = chunkOffset * dTimeStamp + dTimeStamp / 2;
                LinkedList<Tuppel> valuesOfChunk;
                LinkedList<Tuppel> valuesOfStartChunk;
                // The window of sample 0 starts below 0. Its lower part is read from just below 2π
                // and joined with the part from 0, e.g. [7π/4, 2π] plus [0, π/4].
                if (chunkStart < 0)
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart + Math.PI * 2, Math.PI * 2);
                    valuesOfStartChunk = analogGraphCopy.tuppelsInRange(0, chunkEnd);
                }
                else if (chunkEnd > Math.PI * 2)
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart, Math.PI * 2);
                    valuesOfStartChunk = analogGraphCopy.tuppelsInRange(0, chunkEnd - Math.PI * 2);
                }
                else
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart, chunkEnd);
                    valuesOfStartChunk = new LinkedList<Tuppel>();
                }
                var concatedChunkValues = new List<Tuppel>(valuesOfChunk);
                concatedChunkValues.AddRange(valuesOfStartChunk);


                // A window with no source points becomes NaN, to be filled later by the gap
                // filler.
                if (concatedChunkValues.Count == 0)
                {
                    /*
                     * Es gibt keinen Wert
                     */
                    target[chunkOffset] = Double.NaN;
                    continue;
                }

                /*
                 * Der erste Wert, als Basis zur Berechnung der Winkel-Differenzen
                 */

                double firstValue = concatedChunkValues[0].Value;


                double sumOfChunkValues = 0;

                // In value-cyclic mode each value is taken relative to the first one through
                // Graph.addRad. The mean of these offsets is then added back to the first value.
                foreach (Tuppel i in concatedChunkValues)
                {
                    if (valueCyclic)
                    {
                        sumOfChunkValues += Graph.addRad(i.Value, -firstValue);
                    }
                    else
                    {
                        sumOfChunkValues += i.Value;
                    }
                }
                // Non-cyclic values are averaged plainly; the count is never zero here, because
                // empty windows were already skipped.
                if (valueCyclic)
                {
                    /*
                     * Die Summe wird um den ersten Wert korrigiert
                     */
                    target[chunkOffset] = Graph.addRad(sumOfChunkValues / concatedChunkValues.Count, firstValue);
                }
                else
                {
                    target[chunkOffset] = sumOfChunkValues / concatedChunkValues.Count;
                }
            }

        }

        /// <summary>
        /// Teilt den Graphen gleichmäßig auf anhand des Maximalen-Wertes des Zeitintervalles
        /// </summary>
        /// <param name="src"></param>
        /// <param name="target"></param>
        private static void convertMax(Graph src, TimeDiscreteCyclicGraph target)
        {
            // Same windows and NaN handling as convertMiddle, but each sample takes the largest
            // value in its window.
            Graph analogGraphCopy = new Graph(src);
            double dTimeStamp = 2 * Math.PI / target.samplesPerRound;
            analogGraphCopy.order();
            for (int chunkOffset = 0; chunkOffset < target.samplesPerRound; chunkOffset++)
            {
                double chunkStart = chunkOffset * dTimeStamp - dTimeStamp / 2;
                double chunkEnd = chunkOffset * dTimeStamp + dTimeStamp / 2;
                LinkedList<Tuppel> valuesOfChunk;
                LinkedList<Tuppel> valuesOfStartChunk;
                if (chunkStart < 0)
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart + Math.PI * 2, Math.PI * 2);
                    valuesOfStartChunk = analogGraphCopy.tuppelsInRange(0, chunkEnd);
                }
                else if (chunkEnd > Math.PI * 2)
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart, Math.PI * 2);
                    valuesOfStartChunk = analogGraphCopy.tuppelsInRange(0, chunkEnd - Math.PI * 2);
                }
                else
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart, chunkEnd);
                    valuesOfStartChunk = new LinkedList<Tuppel>();
                }
                var concatedChunkValues = new List<Tuppel>(valuesOfChunk);
                concatedChunkValues.AddRange(valuesOfStartChunk);


                if (concatedChunkValues.Count == 0)
                {
                    /*
                     * Es gibt keinen Wert
                     */
                    target[chunkOffset] = Double.NaN;
                    continue;
                }

                // Seeded with the first value, so the result is always one of the window's own
                // values.
                double sumOfChunkValues = concatedChunkValues[0].Value;
                foreach (Tuppel i in concatedChunkValues)
                {
                    sumOfChunkValues = Math.Max(sumOfChunkValues, i.Value);
                }
                target[chunkOffset] = sumOfChunkValues;
            }

        }
        /// <summary>
        /// Teilt den Graphen gleichmäßig auf anhand des Minimalen-Wertes des Zeitintervalles
        /// </summary>
        /// <param name="src"></param>
        /// <param name="target"></param>
        private static void convertMin(Graph src, TimeDiscreteCyclicGraph target)
        {
            // Same windows as convertMiddle, but each sample takes the smallest value in its
            // window.
            Graph analogGraphCopy = new Graph(src);
            double dTimeStamp = 2 * Math.PI / target.samplesPerRound;
            analogGraphCopy.order();
            for (int chunkOffset = 0; chunkOffset < target.samplesPerRound; chunkOffset++)
            {
                double chunkStart = chunkOffset * dTimeStamp - dTimeStamp / 2;
                double chunkEnd = chunkOffset * dTimeStamp + dTimeStamp / 2;
                LinkedList<Tuppel> valuesOfChunk;
                LinkedList<Tuppel> valuesOfStartChunk;
                if (chunkStart < 0)
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart + Math.PI * 2, Math.PI * 2);
                    valuesOfStartChunk = analogGraphCopy.tuppelsInRange(0, chunkEnd);
                }
                else if (chunkEnd > Math.PI * 2)
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart, Math.PI * 2);
                    valuesOfStartChunk = analogGraphCopy.tuppelsInRange(0, chunkEnd - Math.PI * 2);
                }
                else
                {
                    valuesOfChunk = analogGraphCopy.tuppelsInRange(chunkStart, chunkEnd);
                    valuesOfStartChunk = new LinkedList<Tuppel>();
                }
                var concatedChunkValues = new List<Tuppel>(valuesOfChunk);
                concatedChunkValues.AddRange(valuesOfStartChunk);


                if (concatedChunkValues.Count == 0)
                {
                    /*
                     * Es gibt keinen Wert
                     */
                    target[chunkOffset] = Double.NaN;
                    continue;
                }

                double sumOfChunkValues = concatedChunkValues[0].Value;
                foreach (Tuppel i in concatedChunkValues)
                {
                    sumOfChunkValues = Math.Min(sumOfChunkValues, i.Value);
                }
                target[chunkOffset] = sumOfChunkValues;
            }
        }

        /// <summary>
        /// Füllt Diskontuinuitätsstellen auf dem Zeitstrahl der für den sampleGraph
        /// interpoliert worden sind lineär auf.
        /// WICHTIG muss ggf. modulare Werte wie den Phasenwinkel korrekt linear aufgefüllt bekommen
        /// </summary>
        /// <param name="target"></param>
        private static void fillNaNLinear(TimeDiscreteCyclicGraph target, bool valueCyclic)
        {
            /*
             * Wir suchen einen Start-Punkt, der nicht NaN ist
             */
            int offset = 0;
            // Finds the first sample that has a value, so the walk below starts on a known value.
            // If every sample is NaN, the search runs past the array and the indexer throws.
            while (Double.IsNaN(target[offset]))
            {
                offset++;
            }

            // All positions below are relative to this start, then mapped back with (i +
            // cyclicOffset) % N.
            int cyclicOffset = offset;
            int startIndex = -1;
            int endIndex = -1;
            bool haveValue = true;
            int incriment = target.samplesPerRound;
            // Relative position 0 is never NaN, so startIndex is set to a known sample before any
            // gap can begin.
            for (int i = 0; i < incriment; i++)
            {
                if (Double.IsNaN(target[(i + cyclicOffset) % incriment]))
                {
                    if (haveValue)
                    {
                        // Remembers the last known sample before the gap.
                        startIndex = i - 1;
                    }
                    haveValue = false;
                }
                else
                {
                    if (!haveValue)
                    {
                        // Fills the gap by straight-line interpolation between the two known ends.
                        // Example: values 1, NaN, NaN, 4 become 1, 2, 3, 4.
                        endIndex = i;
                        double startValue = target[(startIndex + cyclicOffset) % incriment];
                        double endValue = target[(endIndex + cyclicOffset) % incriment];
                        for (int j = 1; j < (endIndex - startIndex); j++)
                        {
                            if (valueCyclic)
                            {
                                // In value-cyclic mode the step is taken from Graph.addRad(end,
                                // −start) rather than a plain difference.
                                target[(startIndex + j + cyclicOffset) % incriment] = startValue + j * (Graph.addRad(endValue, -startValue)) / (endIndex - startIndex);
                            }
                            else
                            {
                                target[(startIndex + j + cyclicOffset) % incriment] = startValue + j * (endValue - startValue) / (endIndex - startIndex);
                            }
                        }
                    }
                    haveValue = true;
                }
            }
            /**
             * Falls noch Werte auf den letzten (fehlen)
             * werden diese gegen den ersten in % Index aufgelöst
             */
            if (!haveValue)
            {
                // A gap that runs to the end of the walk is closed against relative position 0.
                // The distance to it is N − startIndex.
                endIndex = 0;
                // Fills the N − startIndex − 1 trailing positions. Example, N = 6, known 2 at
                // position 0 and 3 at position 3, rest NaN after it: positions 4 and 5 become 3 −
                // 1/3 and 3 − 2/3.
                for (int i = 1; i < (endIndex - startIndex + incriment); i++)
                {
                    double startValue = target[(startIndex + cyclicOffset) % incriment];
                    double endValue = target[(endIndex + cyclicOffset) % incriment];
                    if (valueCyclic)
                    {
                        target[(startIndex + i + cyclicOffset) % incriment] = startValue + i * (Graph.addRad(endValue, -startValue)) / (incriment - startIndex);
                    }
                    else
                    {
                        target[(startIndex + i + cyclicOffset) % incriment] = startValue + i * (endValue - startValue) / (incriment - startIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Füllt Diskontuinuitätsstellen auf dem Zeitstrahl der für den sampleGraph
        /// extrapoliert worden sind nach dem Maximum-der Stützstellen auf.
        /// </summary>
        /// <param name="target"></param>
        private static void fillNaNMax(TimeDiscreteCyclicGraph target)
        {
            /*
             * Wir suchen einen Start-Punkt, der nicht NaN ist
             */
            int offset = 0;
            // Same cyclic walk and start search as fillNaNLinear. Each gap, including one that
            // wraps around the end, is filled with the larger of its two bounding values.
            while (Double.IsNaN(target[offset]))
            {
                offset++;
            }

            int cyclicOffset = offset;
            int startIndex = -1;
            int endIndex = -1;
            bool haveValue = true;
            int incriment = target.samplesPerRound;
            for (int i = 0; i < incriment; i++)
            {
                if (Double.IsNaN(target[(i + cyclicOffset) % incriment]))
                {
                    if (haveValue)
                    {
                        startIndex = i - 1;
                    }
                    haveValue = false;
                }
                else
                {
                    if (!haveValue)
                    {
                        endIndex = i;
                        double startValue = target[(startIndex + cyclicOffset) % incriment];
                        double endValue = target[(endIndex + cyclicOffset) % incriment];
                        for (int j = 1; j < (endIndex - startIndex); j++)
                        {
                            // Example: a gap between 1 and 4 is filled entirely with 4.
                            target[(startIndex + j + cyclicOffset) % incriment] = Math.Max(startValue, endValue);
                        }
                    }
                    haveValue = true;
                }
            }
            /**
             * Falls noch Werte auf den letzten (fehlen)
             * werden diese gegen den ersten in % Index aufgelöst
             */
            if (!haveValue)
            {
                endIndex = 0;
                for (int i = 1; i < (endIndex - startIndex + incriment); i++)
                {
                    double startValue = target[(startIndex + cyclicOffset) % incriment];
                    double endValue = target[(endIndex + cyclicOffset) % incriment];
                    target[(startIndex + i + cyclicOffset) % incriment] = Math.Max(startValue, endValue);
                }
            }
        }
        /// <summary>
        /// Füllt Diskontuinuitätsstellen auf dem Zeitstrahl der für den sampleGraph
        /// extrapoliert worden sind nach dem Minimum der Stützstellen auf.
        /// </summary>
        /// <param name="target"></param>
        private static void fillNaNMin(TimeDiscreteCyclicGraph target)
        {
            /*
             * Wir suchen einen Start-Punkt, der nicht NaN ist
             */
            int offset = 0;
            // Same walk as fillNaNMax, but each gap gets the smaller of its two bounding values,
            // e.g. 1 for a gap between 1 and 4.
            while (Double.IsNaN(target[offset]))
            {
                offset++;
            }

            int cyclicOffset = offset;
            int startIndex = -1;
            int endIndex = -1;
            bool haveValue = true;
            int incriment = target.samplesPerRound;
            for (int i = 0; i < incriment; i++)
            {
                if (Double.IsNaN(target[(i + cyclicOffset) % incriment]))
                {
                    if (haveValue)
                    {
                        startIndex = i - 1;
                    }
                    haveValue = false;
                }
                else
                {
                    if (!haveValue)
                    {
                        endIndex = i;
                        double startValue = target[(startIndex + cyclicOffset) % incriment];
                        double endValue = target[(endIndex + cyclicOffset) % incriment];
                        for (int j = 1; j < (endIndex - startIndex); j++)
                        {
                            target[(startIndex + j + cyclicOffset) % incriment] = Math.Min(startValue, endValue);
                        }
                    }
                    haveValue = true;
                }
            }
            /**
             * Falls noch Werte auf den letzten (fehlen)
             * werden diese gegen den ersten in % Index aufgelöst
             */
            if (!haveValue)
            {
                endIndex = 0;
                for (int i = 1; i < (endIndex - startIndex + incriment); i++)
                {
                    double startValue = target[(startIndex + cyclicOffset) % incriment];
                    double endValue = target[(endIndex + cyclicOffset) % incriment];
                    target[(startIndex + i + cyclicOffset) % incriment] = Math.Min(startValue, endValue);
                }
            }
        }

        /// <summary>
        /// Erzeugt eine gewellte Kopie des Graphens in dem eine FFT mit einem gewänschten Filter ausgefürt wird
        /// </summary>
        /// <param name="usedWaves"></param>
        /// <returns></returns>
        public TimeDiscreteCyclicGraph waveFFTFilter(int usedWaves)
        {
            // Transforms this graph, zeroes unwanted harmonics and transforms back. Only the real
            // part of the result is returned, as a new graph.
            TimeDiscreteCyclicGraphComplex original = new TimeDiscreteCyclicGraphComplex(this);
            TimeDiscreteCyclicGraphComplex transed = original.fft();
            /*
            * Hier wird über den Winkel gemittelt
            */
            if (0 > usedWaves)
            {
                // A negative usedWaves also zeroes the mean (bin 0). Since every harmonic is then
                // also above usedWaves, the result is all zeros.
                transed.real[0] = 0;
                transed.imaginary[0] = 0;
            }
            // Each harmonic above usedWaves is zeroed together with its mirror N−i. Example, N =
            // 8, usedWaves 1: bins 2–6 are cleared and 0, 1, 7 are kept. usedWaves 0 leaves only
            // the mean.
            for (int i = 1; i <= SamplesPerRound / 2; i++)
            {
                if (i > usedWaves)
                {
                    transed.real[i] = 0;
                    transed.imaginary[i] = 0;
                    transed.real[SamplesPerRound - i] = 0;
                    transed.imaginary[SamplesPerRound - i] = 0;
                }
            }
            // ifft reverses the 1/N scaling of the forward step, so kept harmonics return at their
            // original amplitude.
            return transed.ifft().getReal();
        }

        /// <summary>
        /// Flag bits: 0x1 marks values as angles, 0x2/0x4/0x8 choose mean, max or min selection,
        /// and 0x10/0x20/0x40 choose linear, max or min gap filling.
        /// </summary>
        [Flags]
        public enum DiscretizationMethod
        {
            ValueCyclic = 0x1, MiddleValueSelection = 0x2, MaxValueSelection = 0x4, MinValueSelection = 0x8, LinearGapFilling = 0x10, MaxGapFilling = 0x20
            , MinGapFilling = 0x40,
            /// <summary>
            /// The presets combine one selection bit with one filling bit: Standard is 0x12, Max is
            /// 0x24 and Min is 0x48.
            /// </summary>
            Standard = MiddleValueSelection + LinearGapFilling,
            Max = MaxValueSelection + MaxGapFilling,
            Min = MinValueSelection + MinGapFilling
        };
    }
}
