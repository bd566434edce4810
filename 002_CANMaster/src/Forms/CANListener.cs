/*
 * Two factories in the "Listeners" group that create listener controls on a node's CAN board.
 * SRDOVisualizerFactory builds an SRDOVisualizer, and FrameListenerFactory builds a FrameListener
 * with -1 as its second argument. Neither uses the ObjectDirectory passed to createObject.
 */
using CAN;
using System;
using System.Windows.Forms;

namespace CANMaster.Forms {
    public class SRDOVisualizerFactory : AbstractObjectFactory {
        public override string getXmlNodeName() {
            return "SRDOVisualizer";
        }

        public override string getTitle() {
            return "SRDOVisualizer";
        }

        public override string getGroupName() {
            return "Listeners";
        }

        public override string getDescription() {
            return "A Visualizer for Safety Relevant Data Objects";
        }

        public override Control createObject(Node node, CAN.CANOpen.ObjectDirectory od) {
            return new SRDOVisualizer(node.board);
        }

        /// <summary>
        /// Matches by exact runtime type, so subclasses of SRDOVisualizer are not recognised.
        /// </summary>
        public override bool isMyType(Control control) {
            return control.GetType().Equals(typeof(SRDOVisualizer));
        }
    }

    public class FrameListenerFactory : AbstractObjectFactory {
        public override string getXmlNodeName() {
            return "FrameListener";
        }

        public override string getDescription() {
            return "Shows A Frame From The CAN Bus";
        }
        public override string getTitle() {
            return "CAN Frame Listener";
        }
        public override string getGroupName() {
            return "Listeners";
        }
        public override Control createObject(Node node, CAN.CANOpen.ObjectDirectory od) {
            return new FrameListener(node.board, -1);
        }
        /// <summary>
        /// Exact type match, as in SRDOVisualizerFactory.
        /// </summary>
        public override bool isMyType(Control control) {
            return typeof(FrameListener).Equals(control.GetType());
        }
    }
}
