using ModelLibrary.DataClasses;

namespace ModelLibrary.Helpers
{
    /// <summary>
    /// Stored message broker settings: which broker to use and how to reach Azure Service Bus.
    /// </summary>
    public interface IMsgBrokerStoredConfig
    {
        SelectedMessageBrokerTech MySelectedMessageBrokerTech { get; }
        string AzureBusConnectionString { get; }
        string AzureBusQueueNameTr { get; }
    }
}
