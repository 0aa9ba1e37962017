/*
 * Two map kinds, Text and OsmLine, numbered 0 and 1 in declaration order.
 */
using UnityEngine;

namespace Obmelor.Map
{
    public enum MapType
    {
        Text,
        OsmLine
    }
}
