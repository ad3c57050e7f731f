using System;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// A logger module (ICL, ICL module, voltage logger or TR monitor) that sensor tags are added under.
    /// </summary>
    public interface ILoggerModule
    {
    }
}
