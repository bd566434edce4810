namespace CANMaster.Forms
{
	/// <summary>
	/// Drawing of a position value: pie or bar, the single-turn resolution (fixed, or read from an
	/// object when index and sub-index are not -1), the maximal multi-turn value and the text.
	/// </summary>
	public interface IGraphicalPosition : IConfiguration
	{
		bool isPieType();

		void setPieType(bool pieType);

		uint getFixedST();

		void setFixedST(uint value);

		int getSTIndex();

		void setSTIndex(int index);

		int getSTSubIndex();

		void setSTSubIndex(int subIndex);

		uint getMaxMT();

		void setMaxMt(uint value);

		bool isShowValueAsText();

		void setShowValueAsText(bool showValueAsText);
	}
}
