using System;

namespace ModelLibrary.CalculateDataHandling
{
    /// <summary>
    /// The wall thickness last calculated for a sensor tag and when it was measured. The alarm
    /// check compares the newer readings against it (thickness alarm and corrosion rate).
    /// </summary>
    public class ThicknessAndCorrosionModel
    {
        public double? Thickness { get; set; }
        public DateTime? ThicknessDate { get; set; }
    }
}
