namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// The message broker that MsgBrokerSender and MsgBrokerReceiver use.
    /// </summary>
    public enum SelectedMessageBrokerTech
    {
        RabbitMq,
        AzureServiceBus
    }
}
