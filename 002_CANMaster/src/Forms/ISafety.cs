namespace CANMaster.Forms
{
	/// <summary>
	/// The two halves of a safety frame pair and their timing in milliseconds.
	/// </summary>
	public interface ISafety : IConfiguration
	{
		SafetyCofiguration getNonInvertedConfiguration();

		void setNonInvertedConfiguration(SafetyCofiguration configuration);

		SafetyCofiguration getInvertedConfiguration();

		void setInvertedConfiguration(SafetyCofiguration configuration);

		int getServiceTime();

		void setServiceTime(int timeMs);

		int getValidationTime();

		void setValidationTime(int timeMs);
	}
}
