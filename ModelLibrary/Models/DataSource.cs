/*
 * Lists the origins of calculated data; Database is 0, so it is what an unset field holds.
 */
namespace ModelLibrary.Models
{
    public enum DataSource
    {
        Database,
        MasterLink,
        Ellanex,
        MLinkWebPage,
        ManualUploadWebPage,
        CompactLogger,
        RTR4chWS,
        ICLOnlineUpdatedCert,
        Excel,
        SmartWeb,
        Rs232FromWeb,
        TrLogFileTE,
    }
}
