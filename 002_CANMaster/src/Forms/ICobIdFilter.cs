namespace CANMaster.Forms
{
	/// <summary>
	/// The COB-ID a control listens to or sends with; -1 means every frame.
	/// </summary>
	public interface ICobIdFilter : IConfiguration
	{
		int getCobId();

		void setCobId(int cobId);
	}
}
