using CAN.CANOpen;

namespace CANMaster.Forms
{
	/// <summary>
	/// Receives the object dictionary of the panel's EDS file when it changes.
	/// </summary>
	public interface IObjectDictionary
	{
		void refreshOd(ObjectDirectory od);
	}
}
