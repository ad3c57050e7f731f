using System;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// A stored time plot set-up of a sensor tag.
    /// </summary>
    public interface ITimePlot
    {
    }
}
