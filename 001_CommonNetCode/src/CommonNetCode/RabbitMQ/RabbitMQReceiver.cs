/*
 * Listens to a RabbitMQ queue on localhost and hands each non-empty message body to a synchronous
 * callback, blocking the thread that calls StartClient. When connecting or consuming throws, the
 * loop waits five seconds and reconnects; a normal release ends it instead. runLoop and the static
 * mre are the state Dispose and StartClient share, so Dispose must run on another thread while
 * StartClient blocks.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace CommonNetCode.RabbitMQ
{
    public class RabbitMQReceiver
    {
        /// <summary>
        /// Clears the retry flag and releases the wait, so a running listen loop ends instead of
        /// reconnecting and StartClient returns.
        /// </summary>
        public void Dispose()
        {
            runLoop = false;
            if (mre != null)
                mre.Set();
        }

        public delegate void HandleReceivedRawData(byte[] byteMsg);

        /// <summary>
        /// Cleared at the start of every pass and set again only by the catch blocks, so only an
        /// exception leads to another pass.
        /// </summary>
        private bool runLoop = true;
        /// <summary>
        /// Static, so every instance shares it; each pass replaces it, and Dispose on any instance
        /// sets the one created last.
        /// </summary>
        private static ManualResetEvent mre;

        public RabbitMQReceiver()
        {
            
        }

        /// <summary>
        /// Blocks the calling thread until Dispose ends the wait; info returns the last status text.
        /// </summary>
        public void StartClient(string queueName, string startInfoStringInSessionLog, string clientNameInSessionLog, HandleReceivedRawData handleReceivedRawData, out string info)
        {
            int counter = 0;
            string infoStatus = null;
            while (runLoop)
            {
                try
                {
                    runLoop = false;
                    // Resets the status on each pass, so error text added by an earlier failed
                    // pass is dropped on retry.
                    infoStatus = startInfoStringInSessionLog;
                    var factory = new ConnectionFactory() { HostName = "localhost" };
                    using (var connection = factory.CreateConnection())
                    {
                        using (var channel = connection.CreateModel())
                        {
                            mre = new ManualResetEvent(false);
                            channel.QueueDeclare(queue: queueName,
                                                durable: false,
                                                exclusive: false,
                                                autoDelete: false,
                                                arguments: null);

                            var consumer = new EventingBasicConsumer(channel);
                            consumer.Received += (model, ea) =>
                            {
                                byte[] body = ea.Body.ToArray();
                                if (body != null && body.Length > 0)
                                {
                                    infoStatus = (clientNameInSessionLog + ": " + "Message received from Rabbit queue. Length = " + body.Length.ToString()) + ", first byte = " + body[0].ToString();
                                    Console.WriteLine(" [x] Received {0}", body);

                                    // Runs synchronously in the consumer callback. Messages are
                                    // auto-acknowledged by BasicConsume, so a handler that throws
                                    // does not get a redelivery.
                                    handleReceivedRawData(body);
                                }
                                else
                                {
                                    infoStatus = "Warning:" + clientNameInSessionLog + ": Empty body received?";
                                }
                            };

                            channel.BasicConsume(queue: queueName, autoAck: true, consumer: consumer);

                            // Dispose sets mre to end the wait.
                            mre.WaitOne(); // block here until mre is set
                            infoStatus = clientNameInSessionLog + ": warning: STOP to listen after Rabbit queue messages: ";
                        }
                    }
                }
                catch (SocketException ex)
                {
                    // counter is logged before its increment here but after it in the general
                    // catch: a first socket failure reads counter = 0, a first other failure reads
                    // counter = 1.
                    infoStatus = infoStatus + "SERIOUS:  " + clientNameInSessionLog + "  failure so listening after Rabbit messages are stopped. counter = " + counter.ToString() + ", SocketException: " + ex?.ToString();
                    counter++;
                    runLoop = true;
                    // If Dispose clears runLoop during this sleep, the loop ends and info returns
                    // this error text.
                    Thread.Sleep(5000);
                }
                catch (Exception ex)
                {
                    counter++;
                    runLoop = true;
                    Thread.Sleep(5000);
                    infoStatus = infoStatus + "SERIOUS: " + clientNameInSessionLog + " failure so listening after Rabbit messages are stopped. counter = " + counter.ToString() + ", Exception: " + ex?.ToString();
                }
            }
            info = infoStatus;
        }
    }
}
