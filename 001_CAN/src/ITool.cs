using System;

namespace CAN
{
    /// <summary>
    /// A tool window created by an IToolFactory.
    /// </summary>
    public interface ITool
    {
        void Show();

        void Close();
    }
}
