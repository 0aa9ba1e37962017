/*
 * A controller contract, initialised with an index that defaults to 1, with a call that reads a
 * local map.
 */
using UnityEngine;
using Obmelor.Sim;

namespace Obmelor
{
    public interface StandardController
    {
        void Init(int index = 1);
        void ReadLocalMap();
    }
}
