using CAN.CANOpen;

namespace CANMaster.Forms
{
	/// <summary>
	/// The object (index and sub-index) a control reads and writes by SDO, how its value is shown
	/// and how many bits are written.
	/// </summary>
	public interface ISDOConfiguration : IConfiguration, IObjectDictionary
	{
		int getIndex();

		void setIndex(int index);

		int getSubIndex();

		void setSubIndex(int subIndex);

		ReadTypeEnum getReadType();

		void setReadType(ReadTypeEnum readType);

		int getWriteLenght();

		void setWriteLength(int length);

		ObjectDirectory getUsedOd();
	}
}
