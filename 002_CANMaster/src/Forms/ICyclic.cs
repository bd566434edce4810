namespace CANMaster.Forms
{
	/// <summary>
	/// Repetition of a control's action; the cycle time is in milliseconds.
	/// </summary>
	public interface ICyclic : IConfiguration
	{
		bool isCyclic();

		int getCycleTime();

		void setCycleTime(int timeMs);
	}
}
