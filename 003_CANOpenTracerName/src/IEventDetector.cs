/*
 * Declares a test that reports whether a numbered frame counts as an event.
 */
using CAN;

namespace CANOpenTracerName
{
	/// <summary>
	/// Eventerennung
	/// </summary>
	public interface IEventDetector
	{
		bool isEvent(int frameNr, CANFrame frame);
	}
}
