/*
 * Two named map choices, A and B, numbered 0 and 1 in declaration order.
 */
using UnityEngine;

namespace Obmelor.Map
{
    public enum MapSwitcher
    {
        A,
        B,
    }
}
