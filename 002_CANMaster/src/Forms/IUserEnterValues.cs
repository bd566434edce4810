using CAN.CANOpen;

namespace CANMaster.Forms
{
	/// <summary>
	/// The value shown or entered in a control; null clears it.
	/// </summary>
	public interface IUserEnterValues
	{
		SDOData getUserEnteredData();

		void setUserEnteredData(SDOData data);
	}
}
