/*
 * A transport contract that publishes a byte slice to a channel, subscribes to or unsubscribes
 * from channels, and closes.
 */
namespace LCM.LCM
{
    public interface Provider
    {
        void Publish(string channel, byte[] data, int offset, int len);
        void Subscribe(string channel);
        void Unsubscribe(string channel);
        void Close();
    }
}
