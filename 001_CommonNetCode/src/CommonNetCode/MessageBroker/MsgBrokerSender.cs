/*
 * Sends one byte array to a queue on RabbitMQ on localhost or on Azure Service Bus, chosen by the
 * broker setting given to the constructor. ForwardReceivedMsg is the public entry: it publishes
 * directly for RabbitMQ and otherwise blocks on InformUsingAzureBus. Both paths open and close
 * their connection or client on each call. Neither path throws to the caller: failures come back
 * as error text, and null means the send succeeded.
 */
using Azure.Messaging.ServiceBus;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using RabbitMQ.Client;
using System;
using System.Threading.Tasks;

namespace CommonNetCode.MessageBroker
{
    public class MsgBrokerSender
    {
        /// <summary>
        /// Any value other than RabbitMq sends through Azure Service Bus.
        /// </summary>
        private SelectedMessageBrokerTech _messageBroker;
        private string _rabbitMqQueueName;
        private string _azureServiceBusQueueName;
        private string _azureConnectionString;

        public MsgBrokerSender(SelectedMessageBrokerTech messageBroker, string rabbitMqQueueName, string azureServiceBusQueueName, string azureConnectionString)
        {
            _messageBroker = messageBroker;
            _rabbitMqQueueName = rabbitMqQueueName;
            _azureServiceBusQueueName = azureServiceBusQueueName;
            _azureConnectionString = azureConnectionString;
            
        }

        /// <summary>
        /// Returns null on success and the exception text on failure. Each call builds its own
        /// client, sender and one-message batch.
        /// </summary>
        private async Task<string> InformUsingAzureBus(byte[] body)
        {
            string txt = null;
            try
            {
                var clientOptions = new ServiceBusClientOptions { TransportType = ServiceBusTransportType.AmqpWebSockets};

                var client = new ServiceBusClient(_azureConnectionString, clientOptions);
                var sender = client.CreateSender(_azureServiceBusQueueName);

                ServiceBusMessageBatch messageBatch = await sender.CreateMessageBatchAsync();

                // TryAddMessage returns false when the body exceeds the batch size limit; the
                // throw is caught below and becomes the returned text.
                if (!messageBatch.TryAddMessage(new ServiceBusMessage(body)))
                {
                    throw new Exception($"The message {body} is too large to fit in the batch.");
                }

                try
                {
                    await sender.SendMessagesAsync(messageBatch);
                }
                finally
                {
                    // Calling DisposeAsync on client types is required to ensure that network
                    // resources and other unmanaged objects are properly cleaned up.
                    await sender.DisposeAsync();
                    await client.DisposeAsync();
                }
            }
            catch (Exception e)
            {
                // Catches both send failures and the oversize case above, so no exception leaves
                // this method.
                txt = $"MsgBrokerSender Exception, messageBroker = {_messageBroker}, rabbitMqQueueName = {_rabbitMqQueueName}," +
                      $"azureServiceBusQueueName = {_azureServiceBusQueueName}, Ex = '{e}'";
            }
            return txt;
        }

        public string ForwardReceivedMsg(byte[] body, string startInfoStringInSessionLog, string clientNameInSessionLog, LogSeverity logSeverityInInfoMsg)
        {
            string statusInfoMsg = null;
            
            if (_messageBroker == SelectedMessageBrokerTech.RabbitMq)
            {
                try
                {
                    var factory = new ConnectionFactory() { HostName = "localhost" };
                    using (var connection = factory.CreateConnection())
                    {
                        using (var channel = connection.CreateModel())
                        {
                            // Uses the same queue flags as the declare in MsgBrokerReceiver; a
                            // mismatch makes RabbitMQ reject the declaration.
                            channel.QueueDeclare(queue: _rabbitMqQueueName,
                                                 durable: false,
                                                 exclusive: false,
                                                 autoDelete: false,
                                                 arguments: null);

                            // The empty exchange name is the default exchange, which routes to the
                            // queue whose name equals the routing key.
                            channel.BasicPublish(exchange: "",
                                                 routingKey: _rabbitMqQueueName,
                                                 basicProperties: null,
                                                 body: body);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Stays as this label if the body cannot be read as a DataAndSensorBrokerMsg.
                    // The empty catch keeps that failure from escaping, so the original exception
                    // is still reported.
                    string rabbitMq = "UnknownByteArray";
                    try
                    {
                        var bMsg = ObjectToByteHandler<DataAndSensorBrokerMsg>.ByteArrayToObject(body);
                        if (bMsg != null)
                        {
                            rabbitMq = string.Format("RabbitMqMessage::  RawDataUploadId = {0}, SensorTagId =  {1}, TypeOfData =  {2}, MySensorTagType =  {3} ",
                                                       bMsg.RawDataUploadId, bMsg.SensorTagId, bMsg.TypeOfData, bMsg.MySensorTagType);
                        }
                    }
                    catch
                    { }
                    finally
                    {
                        // statusInfoMsg is still null here and concatenates as an empty string, so
                        // the result starts with "Error:".
                        statusInfoMsg = @statusInfoMsg + "Error: IridiumController.ForwardReceivedMsg failed, QueueName = '" + _rabbitMqQueueName + "', startInfoStringInSessionLog = '" + startInfoStringInSessionLog + "', clientNameInSessionLog = '" + clientNameInSessionLog + "', rabbitMq = " + rabbitMq + " : " + ex.ToString();
                    }
                }
            }
            else  // //Azure Service Bus:
            {
                // Task.Run plus .Result blocks the calling thread until the send ends;
                // InformUsingAzureBus catches its own exceptions, so .Result yields text or null.
                string statusInfoMsg1 = Task.Run(async () =>
                {
                    return await InformUsingAzureBus(body);
                }).Result;

                // A null result leaves statusInfoMsg null, which tells the caller the send
                // succeeded.
                if (statusInfoMsg1 != null) statusInfoMsg += statusInfoMsg1;

            }

            return statusInfoMsg;
        }
    }
}
