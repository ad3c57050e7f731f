/*
 * Declares AcmSensorTagWrapper as an empty class with no members.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class AcmSensorTagWrapper
    {
    }
}
