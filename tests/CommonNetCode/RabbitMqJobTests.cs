/*
 * Integration tests drive the two RabbitMQ receiving paths end to end. Each test makes its own
 * queue, sends a fixed body with MsgBrokerSender, and waits up to 20 seconds for the receiver to
 * hand back the same bytes. It then stops the receiver, waits for the blocking listen call to end,
 * checks the final status text, and deletes the queue.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommonNetCode.MessageBroker;
using CommonNetCode.RabbitMQ;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using RabbitMQ.Client;
using Xunit;

namespace ProjectLibraries.Tests.CommonNetCode
{
    /// <summary>
    /// The RabbitMQ jobs of 001_CommonNetCode against the real broker on localhost (guest account).
    /// </summary>
    public class RabbitMqJobTests
    {
        /// <summary>
        /// Selects RabbitMQ and leaves both Azure settings null; it is only used to build the
        /// MsgBrokerReceiver below.
        /// </summary>
        private class RabbitConfig : IMsgBrokerStoredConfig
        {
            public SelectedMessageBrokerTech MySelectedMessageBrokerTech => SelectedMessageBrokerTech.RabbitMq;
            public string AzureBusConnectionString => null;
            public string AzureBusQueueNameTr => null;
        }

        /// <summary>
        /// The receive tests use Assert.Equal on arrays, which compares element by element, so this
        /// payload must come back unchanged.
        /// </summary>
        private static readonly byte[] Body = { 7, 1, 2, 3 };

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test gets its own queue and
        /// cannot take another test's message.
        /// </summary>
        private static string NewQueue() => "test-" + Guid.NewGuid().ToString("N");

        // The receive tests check what ForwardReceivedMsg delivers.
        private static void Send(string queue) =>
            Assert.Null(new MsgBrokerSender(SelectedMessageBrokerTech.RabbitMq, queue, null, null)
                .ForwardReceivedMsg(Body, "test", "test", LogSeverity.Info));

        /// <summary>
        /// Cleanup runs only after every assertion has passed, so a failing test leaves its queue
        /// behind.
        /// </summary>
        private static void DeleteQueue(string queue)
        {
            using (var connection = new ConnectionFactory { HostName = "localhost" }.CreateConnection())
            using (var channel = connection.CreateModel())
                channel.QueueDelete(queue);
        }

        [Fact]
        public async Task ListingAfterRabbitMQMessages_HandsMessageToHandlerAndStopsOnStopService()
        {
            string queue = NewQueue();
            // RunContinuationsAsynchronously keeps the awaiting test from running inline on the
            // receiver's callback thread.
            var received = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            var receiver = new MsgBrokerReceiver(b => { received.TrySetResult(b); return Task.CompletedTask; }, new RabbitConfig());
            string status = null;
            // Starts as Error, so the Info check below proves the listener set it.
            LogSeverity severity = LogSeverity.Error;
            var listening = Task.Run(() => receiver.ListingAfterRabbitMQMessages(queue, out status, out severity));

            Send(queue);
            Assert.Equal(Body, await received.Task.WaitAsync(TimeSpan.FromSeconds(20)));

            // Stopping must come first, or the listening task never finishes.
            await receiver.StopService();
            await listening.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Contains("STOP to listen", status);
            Assert.Equal(LogSeverity.Info, severity);
            DeleteQueue(queue);
        }

        [Fact]
        public async Task StartClient_HandsMessageToCallback()
        {
            string queue = NewQueue();
            var received = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            var client = new RabbitMQReceiver();
            string info = null;
            // StartClient blocks until Dispose, so it runs on a background thread.
            var thread = new Thread(() => client.StartClient(queue, "start", "test", b => received.TrySetResult(b), out info)) { IsBackground = true };
            thread.Start();

            Send(queue);
            Assert.Equal(Body, await received.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            client.Dispose();
            // Join returns false if the thread is still running after 20 seconds.
            Assert.True(thread.Join(TimeSpan.FromSeconds(20)));
            Assert.Contains("STOP to listen", info);
            DeleteQueue(queue);
        }
    }
}
