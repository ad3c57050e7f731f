namespace DatabaseLibrary.ModelLibrary.WebApiCommonDataClasses
{
    /// <summary>
    /// An LCS and the resistances of its certificate, as the logger line calculation needs them.
    /// </summary>
    public class LcsData
    {
        public int? LcsSensorTagId { get; set; }
        public string SerialNo { get; set; }
        /// <summary>
        /// DC resistance of the LCS; null or zero leaves the DC current unset.
        /// </summary>
        public double? RlcsDc { get; set; }
        /// <summary>
        /// AC resistance of the LCS; null leaves the AC current unset.
        /// </summary>
        public double? RlcsAc { get; set; }
    }
}
