using System.Collections.Generic;

namespace CANMaster.Forms
{
	/// <summary>
	/// Table from raw values to the texts shown for them.
	/// </summary>
	public interface IValueAssignement : IConfiguration
	{
		Dictionary<uint, string> getDictionary();

		void setDictionary(Dictionary<uint, string> dictionary);
	}
}
