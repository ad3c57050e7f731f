/*
 * Receives raw byte messages from either a RabbitMQ queue on localhost or an Azure Service Bus
 * queue, and passes each body to the delegate given to the constructor.
 * ListingAfterRabbitMQMessages blocks its caller on a static ManualResetEvent. RunServiceBus
 * blocks its thread on a cancellation token. StopService releases one of the two, chosen by the
 * configured broker technology, and must run on another thread. The Service Bus client and
 * processor are kept in fields so that the finally block in RunServiceBus can stop and dispose
 * what ListenAfterMessage created.
 */
using Azure.Messaging.ServiceBus;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using System;
using System.Threading.Tasks;
using System.Threading;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace CommonNetCode.MessageBroker
{
    public class MsgBrokerReceiver
    {
        /// <summary>
        /// Invoked with each received body. MessageHandler skips it when null because it calls it
        /// through ?.Invoke.
        /// </summary>
        HandleReceivedRawDataDel _handleReceivedRawDataDel = null;
        IMsgBrokerStoredConfig _msgBrokerStoredConfig = null;
        /// <summary>
        /// Created fresh by each RunServiceBus call; StopService cancels and disposes it to end
        /// that call's wait.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource;
        private CancellationToken _stoppingToken;

        #region Helpers rabbitMq

        /// <summary>
        /// Static, so every instance shares it: each listen call replaces it, and StopService on
        /// any instance sets the one created last.
        /// </summary>
        private static ManualResetEvent mre; // ger block of thread 

        #endregion Helpers rabbitMq

        #region Helpers Service bus

        private ServiceBusClient _client;
        private ServiceBusProcessor _processor;
        
        #endregion Helpers Service bus

        public MsgBrokerReceiver(HandleReceivedRawDataDel handleReceivedRawDataDel, IMsgBrokerStoredConfig msgBrokerStoredConfig)
        {
            _handleReceivedRawDataDel = handleReceivedRawDataDel;
            _msgBrokerStoredConfig = msgBrokerStoredConfig;
        }

        public void ListingAfterRabbitMQMessages(string queue, out string statusTxt, out LogSeverity logSeverity)
        {
            string statusInfoMsg = null;
            LogSeverity logSeverityInInfoMsg = LogSeverity.Error;

            var factory = new ConnectionFactory() { HostName = "localhost" };
            using (var connection = factory.CreateConnection())
            {
                using (var channel = connection.CreateModel())
                {
                    mre = new ManualResetEvent(false);
                    // Creates the queue if it is absent, with the same flags MsgBrokerSender uses;
                    // RabbitMQ rejects a redeclare whose flags differ, so change both together.
                    channel.QueueDeclare(queue: queue,
                                        durable: false,
                                        exclusive: false,
                                        autoDelete: false,
                                        arguments: null);

                    var consumer = new EventingBasicConsumer(channel);
                    // Runs once per delivery and writes the captured locals, so the status only
                    // reflects the latest message until the wait ends.
                    consumer.Received += async (model, ea) =>
                    {
                        byte[] body = ea.Body.ToArray();
                        if (body != null && body.Length > 0)
                        {
                            statusInfoMsg = "InitIridiumServerClient: message received from Rabbit queue. Length = " + body.Length.ToString() + ", first byte = " + body[0].ToString();
                            logSeverityInInfoMsg = LogSeverity.Debug;
                            Console.WriteLine(" [x] Received {0}", body);

                            // Blocks this callback until the handler's task finishes.
                            _handleReceivedRawDataDel(body).Wait();

                        }
                        else
                        {
                            statusInfoMsg = "Warning: InitIridiumServerClient: Empty body received?";
                            logSeverityInInfoMsg = LogSeverity.Info;
                        }
                    };
                    // With autoAck true the broker treats each message as acknowledged on
                    // delivery, so a message whose handler throws is not redelivered.
                    channel.BasicConsume(queue: queue, autoAck: true, consumer: consumer);

                    mre.WaitOne(); // block here until mre is set
                    // Overwrites whatever a message wrote, so on a normal return the caller gets
                    // this stop text with Info severity.
                    statusInfoMsg = "InitIridiumServerClient: warning: STOP to listen after Rabbit queue messages: ";
                    logSeverityInInfoMsg = LogSeverity.Info;
                }
            }

            statusTxt = statusInfoMsg;
            logSeverity = logSeverityInInfoMsg;
        }


        public async Task RunServiceBus(string azureBusQueue)
        {
            _cancelTokenSource = new CancellationTokenSource();
            _stoppingToken = _cancelTokenSource.Token;
            while (!_stoppingToken.IsCancellationRequested)
            {
                try
                {
                    await ListenAfterMessage(azureBusQueue);
                    // WaitAny returns only once the token is cancelled, so after one stop the loop
                    // condition fails and the method completes.
                    WaitHandle.WaitAny(new[] { _stoppingToken.WaitHandle });
                }
                finally
                {
                    Console.WriteLine("\nStopping the receiver...");
                    await _processor.StopProcessingAsync();
                    Console.WriteLine("Stopped receiving messages");
                    // Disposing the client and processor here, once stopped, means the outer loop
                    // reconnects with new ones on its next pass.
                    await _processor.DisposeAsync();
                    await _client.DisposeAsync();
                }
            }
        }


        private async Task ListenAfterMessage(string azureBusQueue)
        {
            // WebSockets carry AMQP over port 443, which gets through networks that block the
            // plain AMQP port.
            ServiceBusClientOptions clientOptions = new ServiceBusClientOptions { TransportType = ServiceBusTransportType.AmqpWebSockets};
            this._client = new ServiceBusClient(_msgBrokerStoredConfig.AzureBusConnectionString, clientOptions);

            _processor = _client.CreateProcessor(azureBusQueue, new ServiceBusProcessorOptions());
            // Handlers must be attached before StartProcessingAsync, which throws if none is
            // registered.
            _processor.ProcessMessageAsync += MessageHandler;
            _processor.ProcessErrorAsync += ErrorHandler;
            await _processor.StartProcessingAsync();
            Console.WriteLine("processor.StartProcessingAsync()");
        }

        private async Task MessageHandler(ProcessMessageEventArgs args)
        {
            string Body = args.Message.Body.ToString();
            Console.WriteLine($"Received: {Body}");
            byte[] data = args.Message.Body.ToArray();

            // The returned task is not awaited, so the message is completed as soon as the handler
            // hands back its task, whatever that task later does.
            _handleReceivedRawDataDel?.Invoke(data);

            // Completing settles the message, so Service Bus removes it instead of redelivering it
            // once the lock expires.
            await args.CompleteMessageAsync(args.Message);
        }

        private Task ErrorHandler(ProcessErrorEventArgs args)
        {
            // Only logs; the processor keeps running after an error is reported.
            Console.WriteLine(args.Exception.ToString()); //.ToString() -->  more detailed inform actually
            return Task.CompletedTask;
        }


        public async Task StopService()
        {
            // RabbitMQ releases the blocked listen call and Service Bus cancels the token
            // RunServiceBus waits on; any other value, or a null config, does nothing.
            if (_msgBrokerStoredConfig?.MySelectedMessageBrokerTech == SelectedMessageBrokerTech.RabbitMq)
            {
                if (mre != null)
                {
                    mre.Set();
                }
            }
            else if (_msgBrokerStoredConfig?.MySelectedMessageBrokerTech == SelectedMessageBrokerTech.AzureServiceBus && _cancelTokenSource != null)
            {
                _cancelTokenSource.Cancel();
                _cancelTokenSource.Dispose();
            }
        }

    }
}
