using System;
using CAN;
using System.IO;
using System.Threading;
using CAN.CANOpen;

namespace UserTestModules
{
    /// <summary>
    /// Legt Methoden fest, die eine Lösung (ein Test) haben muss, damit sie
    /// in der Testumgebung nutzbar ist.
    /// </summary>
    public interface IUserTest
    {
        /// <summary>
        /// Initialisiert die IUserTest Instanz
        /// </summary>
        /// <param name="logging">Das TextWriter-Objekt, auf welches geloggt werden kann.</param>
        /// <param name="board">Das CANBoard, mit dem kommuniziert wird</param>
        /// <param name="sdo">Der SDO-Service des boards</param>
        /// <param name="updateState">Ein Thread-Event, welcher gesetzt wird, wenn sich etwas am Status ändert.</param>
        void init(TextWriter logging, CANBoard board, SDO sdo, EventWaitHandle updateState);

        /// <summary>
        /// Dient zum Schliessen der IUserTest Instanz
        /// </summary>
        void close();

        /// <summary>
        /// Wird aufgerufen, wenn die gesamte Ausführung abgebrochen wird.
        /// </summary>
        void terminate();

        /// <summary>
        /// Gibt einen lesbaren Status des Tests zurück.
        /// </summary>
        /// <returns>Der Status</returns>
        String getReadableState();

        /// <summary>
        /// Führt den Test aus.
        /// </summary>
        /// <returns>Einen Wert, der die Anzahl Fehler beim Ausführen wiederspiegelt.</returns>
        int execute();
    }
}
