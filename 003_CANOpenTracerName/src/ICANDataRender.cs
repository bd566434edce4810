using System.Drawing;
using CAN;

/// <summary>
/// Zeichenklasse zur Ausgabe von CAN-Daten
/// </summary>
namespace CANOpenTracerName
{
	/// <summary>
	/// Interface zur Definition einer Datenforderung
	/// </summary>
	public interface ICANDataRender
	{
		/// <summary>
		/// Zeichnet die übergebenen CAN-Daten in einer Zeile
		/// </summary>
		/// <param name="g">Graphics-Objekt zum Zeichnen</param>
		/// <param name="offset">Aktuelle entfernung vom oberen Rand in Pixel</param>
		/// <param name="width">Breite zum Zeichnen in Pixeln</param>
		/// <param name="font">Schriftart</param>
		/// <param name="data">Zu zeichnendes Datum</param>
		void drawLine(Graphics g, int offset, int width, Font font, CANFrame data);

		/// <summary>
		/// Zeichnet die Captionzeile
		/// </summary>
		/// <param name="g">Graphics-Objekt zum Zeichnen</param>
		/// <param name="offset">Aktuelle entfernung vom oberen Rand in Pixel</param>
		/// <param name="width">Breite zum Zeichnen in Pixeln</param>
		/// <param name="font">Schriftart</param>
		void drawCaption(Graphics g, int offset, int width, Font font);

		/// <summary>
		/// Gibt die Höhe der Captionline zurück
		/// </summary>
		/// <param name="font">Schriftart</param>
		/// <returns>Höhe der Captionline in Pixel</returns>
		int getCaptionHeight(Font font);

		/// <summary>
		/// Gibt die Höhe einer Linie zurück
		/// </summary>
		/// <param name="font">Schriftart</param>
		/// <returns>Höhe einer Linie in Pixel</returns>
		int getLineHeight(Font font);

	}
}
