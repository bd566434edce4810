namespace CANMaster.Forms
{
	/// <summary>
	/// Bits a command sets and clears in its object when pressed and when released.
	/// </summary>
	public interface ICommandMasks : IConfiguration
	{
		uint getPressedSetMask();

		void setPressedSetMask(uint mask);

		uint getPressedClearMask();

		void setPressedClearMask(uint mask);

		uint getReleasedSetMask();

		void setReleasedSetMask(uint mask);

		uint getReleasedClearMask();

		void setReleasedClearMask(uint mask);
	}
}
