using System;

namespace CAN
{
    /// <summary>
    /// Creates a tool that works on an already started board.
    /// </summary>
    public interface IToolFactory
    {
        ITool create(CANBoard board);
    }
}
