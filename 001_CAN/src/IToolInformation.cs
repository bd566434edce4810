using System;

namespace CAN
{
    /// <summary>
    /// Name and priority of a tool or library; a higher priority is listed first.
    /// </summary>
    public interface IToolInformation
    {
        String getName();

        Double getPriority();
    }
}
