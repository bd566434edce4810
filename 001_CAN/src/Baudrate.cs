using System;

namespace CAN
{
    /// <summary>
    /// Klasse, um die Baudrate zu repräsentieren
    /// </summary>
    public class Baudrate
    {
        private int rateKB;

        /// <summary>
        /// verfügbare Baudraten
        /// </summary>
        public static readonly int[] rates = { 10, 20, 50, 100, 125, 250, 500, 800, 1000 };

        /// <summary>
        /// Two rows by rate position: getT1 reads row 0 and getT2 reads row 1.
        /// </summary>
        static int[][] timings;

        static Baudrate()
        {
            Baudrate.timings = new int[2][];
            Baudrate.timings[0] = new int[9];
            Baudrate.timings[1] = new int[9];
            Baudrate.timings[0][0] = 49; Baudrate.timings[1][0] = 28;
            Baudrate.timings[0][1] = 24; Baudrate.timings[1][1] = 28;
            Baudrate.timings[0][2] = 9; Baudrate.timings[1][2] = 28;
            Baudrate.timings[0][3] = 4; Baudrate.timings[1][3] = 28;
            Baudrate.timings[0][4] = 3; Baudrate.timings[1][4] = 28;
            Baudrate.timings[0][5] = 1; Baudrate.timings[1][5] = 28;
            Baudrate.timings[0][6] = 0; Baudrate.timings[1][6] = 28;
            Baudrate.timings[0][7] = 0; Baudrate.timings[1][7] = 22;
            Baudrate.timings[0][8] = 0; Baudrate.timings[1][8] = 20;

        }
        /// <summary>
        /// Konstruktor initialisiert Baudrate mit int-Wert
        /// </summary>
        /// <param name="baudrate">Eine der verfügbaren Baudraten, die über rates abgefragt werden kann</param>
        public Baudrate(int baudrate)
        {
            // Accepts only the nine listed kBaud values; anything else, such as 125000 given in
            // Baud, throws.
            for (int i = 0; i < 9; i++)//die 9 aus der Liste ist die Anzahl der möglichen Baudraten/Array 
            //die Zahl lässt sich noch besser implementieren, ist aber hintergangen nur für die Geschwindigkeit
            {
                if (rates[i] == baudrate)
                {
                    this.rateKB = baudrate;
                    return;

                }
            }
            throw new ArgumentException("Ungültige Baudrate");
        }

        /// <summary>
        /// Needs no check because the source was already validated.
        /// </summary>
        public Baudrate(Baudrate copyFrom)
        {
            this.rateKB = copyFrom.rateKB;
        }


        /// <summary>
        /// Gibt Baudrate in Baud zurück.
        /// </summary>
        /// <returns>Baudrate in Baud</returns>
        public int getRateInBaud()
        {
            // E.g. 125 gives 125000.
            return rateKB * 1000;
        }

        /// <summary>
        /// Gibt Baudrate in kBaud zurück.
        /// </summary>
        /// <returns>Baudrate in kBaud</returns>
        public int getRateInKBaud()
        {
            return rateKB;
        }

        /// <summary>
        /// Gibt T1 Timingsegment zurück.
        /// </summary>
        /// <returns>T1-Wert für die eingestellte Baudrate</returns>
        public int getT1()
        {
            for (int i = 0; i < 9; i++)
            {
                if (rates[i] == rateKB)
                {
                    return timings[0][i];
                }
            }
            throw new ArgumentException("Ungültige Baudrate");
        }

        /// <summary>
        /// Gibt T2 Timingsegment zurück.
        /// </summary>
        /// <returns>T2-Wert für die eingestellte Baudrate</returns>
        public int getT2()
        {
            for (int i = 0; i < 9; i++)
            {
                if (rates[i] == rateKB)
                {
                    return timings[1][i];
                }
            }
            throw new ArgumentException("Ungültige Baudrate");
        }

        /// <summary>
        /// Gibt die Datenbytefrequenz zurück.
        /// </summary>
        /// <returns>Datenfrequenz.</returns>
        public int getTableEntry()
        {
            // Position in rates, e.g. 500 gives 6.
            for (int i = 0; i < 9; i++)
            {
                if (rates[i] == rateKB)
                {
                    return i;
                }
            }
            throw new ArgumentException("Ungültige Baudrate");
        }
    }
}
