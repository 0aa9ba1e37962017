// Replaces the LCM library's .NET runtime (no registry serves it): an LCM object publishes
// messages on its urls and hands each received message to the subscribers of its channel.
using System;
using System.Collections.Generic;

namespace LCM.LCM
{
    public class LCM
    {
        private List<Provider> providers = new List<Provider>();
        private Dictionary<string, List<LCMSubscriber>> subscribers = new Dictionary<string, List<LCMSubscriber>>();

        /// <summary>
        /// Each url is udpm://GROUP:PORT?ttl=N.
        /// </summary>
        public LCM(string[] urls)
        {
            foreach (string url in urls)
            {
                providers.Add(new UDPMulticastProvider(this, url));
            }
        }

        public void Publish(string channel, LCMEncodable message)
        {
            LCMDataOutputStream outs = new LCMDataOutputStream();
            message.Encode(outs);
            byte[] data = outs.ToArray();
            foreach (Provider provider in providers)
            {
                provider.Publish(channel, data, 0, data.Length);
            }
        }

        public void Subscribe(string channel, LCMSubscriber subscriber)
        {
            lock (subscribers)
            {
                if (!subscribers.ContainsKey(channel))
                {
                    subscribers[channel] = new List<LCMSubscriber>();
                }
                subscribers[channel].Add(subscriber);
            }
            foreach (Provider provider in providers)
            {
                provider.Subscribe(channel);
            }
        }

        public void Unsubscribe(string channel, LCMSubscriber subscriber)
        {
            lock (subscribers)
            {
                if (subscribers.ContainsKey(channel))
                {
                    subscribers[channel].Remove(subscriber);
                }
            }
            foreach (Provider provider in providers)
            {
                provider.Unsubscribe(channel);
            }
        }

        public void Close()
        {
            foreach (Provider provider in providers)
            {
                provider.Close();
            }
        }

        /// <summary>
        /// Called on the provider's receive thread; a subscriber that throws is reported and the
        /// others still get the message.
        /// </summary>
        internal void Receive(string channel, byte[] data)
        {
            LCMSubscriber[] targets;
            lock (subscribers)
            {
                // This stub matches channels by exact name in a dictionary, unlike the LCM
                // library, which treats a subscribed channel as a regular expression matched
                // against the whole channel name.
                if (!subscribers.ContainsKey(channel))
                {
                    return;
                }
                targets = subscribers[channel].ToArray();
            }
            foreach (LCMSubscriber subscriber in targets)
            {
                try
                {
                    subscriber.MessageReceived(this, channel, new LCMDataInputStream(data));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Ex: " + e);
                }
            }
        }
    }
}
