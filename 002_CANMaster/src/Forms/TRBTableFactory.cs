using System.Windows.Forms;
using System.Xml;
using CAN.CANOpen;

namespace CANMaster.Forms
{
	/// <summary>
	/// This class will generate Instances of the graphical TRBTable class
	/// </summary>
	public class TRBTableFactory : AbstractObjectFactory
	{
		#region IObjectFactory Members

		/// <summary>
		/// Returns the Name of the XmlNode linked to this Factory.
		/// </summary>
		/// <returns>XmlNodeName</returns>
		public override string getXmlNodeName()
		{
			return "TRBTable";
		}


		/// <summary>
		/// Returns the description of the factory object.
		/// </summary>
		/// <returns></returns>
		public override string getDescription()
		{
			return "Generates a TRBTable";
		}


		/// <summary>
		/// Returns the title to the toolbox button
		/// </summary>
		/// <returns></returns>
		public override string getTitle()
		{
			return "TRBTable";
		}


		/// <summary>
		/// Returns the group to that the button should be attached.
		/// </summary>
		/// <returns></returns>
		public override string getGroupName()
		{
			return "Extras";
		}


		/// <summary>
		/// Actually creates the Object when needed
		/// </summary>
		/// 
		/// <param name="node"></param>
		/// <param name="od"></param>
		/// <returns></returns>
		public override Control createObject(Node node, ObjectDirectory od)
		{
			return new TRBTable(node, od);
		}

		#endregion

		#region IObjectFactory Members


		/// <summary>
		/// Exact type comparison, so subclasses of TRBTable are not claimed by this factory.
		/// </summary>
		public override bool isMyType(Control control)
		{
			return typeof(TRBTable).Equals(control.GetType());
		}

		#endregion
	}
}
