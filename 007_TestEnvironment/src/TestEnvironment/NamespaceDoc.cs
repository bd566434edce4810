using System;

namespace TestEnvironment
{
    /// <summary>
    /// Library für das Test-Environment
    /// </summary>
    class NamespaceDoc
    {
    }
}
