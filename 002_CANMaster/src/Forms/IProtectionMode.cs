namespace CANMaster.Forms
{
	/// <summary>
	/// A read-only field does not write to the node.
	/// </summary>
	public interface IProtectionMode : IConfiguration
	{
		bool isReadOnly();

		void setReadOnly(bool readOnly);
	}
}
