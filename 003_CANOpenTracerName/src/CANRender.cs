/*
 * Draws plain CAN trace rows without protocol decoding. Each frame gets a light gray row with its
 * timestamp, then either a red error row or the RTR marker, the COB-ID, the length and the data
 * bytes in hex. drawCaption writes headers at the same x positions as drawLine's columns. Both
 * height methods return the font height that every row fills.
 */
using System.Drawing;
using CAN;
using CANErrorFrame = CANOpenTracerName.CANOpenTracer.CANErrorFrame;

namespace CANOpenTracerName
{
	public class CANRender : ICANDataRender
	{

		public CANRender()
		{
		}

		public void drawLine(Graphics g, int offset, int width, Font font, CAN.CANFrame data)
		{
			//Traceline Hintergrund
			g.FillRectangle(Brushes.LightGray, 0, offset, width, font.Height);

			// Same three-field split as CANOpenRender: 12345678901 becomes 12345678, shown as
			// 012.345.678.
			ulong time = data.timestamp / 1000;

			string time_s = ((time / 1000000) % 1000).ToString("000") + "." + ((time / 1000) % 1000).ToString("000") + "." + (time % 1000).ToString("000");

			//Timestamp anzeigen
			g.DrawString(time_s, font, Brushes.Black, new PointF(0, offset));

			// An error frame paints red over the gray row and timestamp already drawn, so the
			// timestamp is drawn again on top.
			if (typeof(CANErrorFrame).IsAssignableFrom(data.GetType()))
			{
				// Error Frame
				g.FillRectangle(Brushes.Red, 0, offset, width, font.Height);
				g.DrawString(time_s, font, Brushes.Black, new PointF(0, offset));
				g.DrawString("Error Frame: " + ((CANErrorFrame)data).error, font, Brushes.White, new PointF(75, offset));
			}
			else
			{
				//RTR anzeigen
				if (data.rtr)
				{
					g.FillRectangle(Brushes.Black, 75, offset, 30, font.Height);
					g.DrawString("RTR", font, Brushes.White, new PointF(75, offset));
				}

				//COBId anzeigen
				g.DrawString(data.cobId.ToString("X3"), font, Brushes.Black, new PointF(105, offset));

				//Datalänge anzeigen
				g.DrawString(data.length.ToString(), font, Brushes.Black, new PointF(165, offset));

				//Datenbyte anzeigen
				if (!data.rtr)
				{
					// Data bytes are skipped for remote frames; each byte takes 15 px, so eight
					// bytes start at x 205 through 310.
					for (int i = 0; i < data.length; i++)
					{
						g.DrawString(data.data[i].ToString("X2"), font, Brushes.Black, new PointF(205 + (i * 15), offset));
					}
				}
			}
		}

		public void drawCaption(Graphics g, int offset, int width, Font font)
		{
			//CaptionLine ausgeben
			g.FillRectangle(Brushes.White, 0, offset, width, font.Height);
			g.DrawString("Timestamp", font, Brushes.Black, new PointF(0, offset));
			g.DrawString("RTR", font, Brushes.Black, new PointF(75, offset));
			g.DrawString("COBID", font, Brushes.Black, new PointF(105, offset));
			g.DrawString("Length", font, Brushes.Black, new PointF(165, offset));
			g.DrawString("RAW-Data", font, Brushes.Black, new PointF(205, offset));
		}

		/// <summary>
		/// Gibt die Höhe der Captionline zurück
		/// </summary>
		/// <returns>Höhe der Captionline in Pixel</returns>
		public int getCaptionHeight(Font font)
		{
			// Matches the height drawLine fills, so rows stack without gaps when offset advances
			// by this value.
			return font.Height;
		}

		/// <summary>
		/// Gibt die Höhe einer Linie zurück
		/// </summary>
		/// <returns>Höhe einer Linie in Pixel</returns>
		public int getLineHeight(Font font)
		{
			return font.Height;
		}

	}

}
