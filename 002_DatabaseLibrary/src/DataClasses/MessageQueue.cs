/*
 * A first-in first-out queue of Message items shared between threads, guarded by a lock on the
 * instance and an AutoResetEvent. Insert enqueues and signals. Wait blocks until an item arrives
 * and returns it. Get returns the next item, or null at once.
 */
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading;


namespace DatabaseLibrary.DataClasses
{
    public class MessageQueue
    {

        private Queue<Message> _Queue;
        private AutoResetEvent _AutoReset;

        public MessageQueue()
        {
            _Queue = new Queue<Message>();
            _AutoReset = new AutoResetEvent(false);
        }

        public Message Wait()
        {
            while (true)
            {
                Monitor.Enter(this);
                if (_Queue.Count > 0)
                {

                    Message mail = _Queue.Dequeue();
                    // Pass the signal on while items remain, since merged Sets wake only one waiter.
                    if (_Queue.Count > 0)
                        _AutoReset.Set();

                    Monitor.Exit(this);
                    return mail;
                }
                Monitor.Exit(this);
                // The lock is released before waiting so that Insert can take it and Set the
                // event; the loop then checks the queue again.
                _AutoReset.WaitOne();
            }
        }

        public Message Get()
        {
            Monitor.Enter(this);
            // Does not block: an empty queue gives null instead of waiting.
            if (_Queue.Count <= 0)
            {
                Monitor.Exit(this);
                return null;
            }

            Message mail = _Queue.Dequeue();
            Monitor.Exit(this);

            return mail;
        }

        public void Insert(Message mail)
        {
            Monitor.Enter(this);
            _Queue.Enqueue(mail);
            _AutoReset.Set();
            Monitor.Exit(this);
        }
    }
}
