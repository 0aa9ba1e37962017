/*
 * A transfer contract, initialised with an index that defaults to 1, that sends once, starts or
 * stops receiving and sending, and closes.
 */
using UnityEngine;

namespace Obmelor
{
    public interface StandardTransfer
    {
        void Init(int index = 1);

        void Send();

        void StartRecieve();
        void StartSend();
        void StopRecieve();
        void StopSend();
        void Close();
    }
}
