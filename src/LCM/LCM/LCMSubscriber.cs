/*
 * A callback contract that receives the LCM instance, the channel name and an input stream when a
 * message arrives.
 */
namespace LCM.LCM
{
    public interface LCMSubscriber
    {
        void MessageReceived(LCM lcm, string channel, LCMDataInputStream ins);
    }
}
