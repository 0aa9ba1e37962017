/*
 * A locator contract holding the current iPoint location, with calls that start publishing (given
 * milliseconds) and start subscribing.
 */
using UnityEngine;

namespace Obmelor
{
    public interface StandardLocator
    {
        iPoint Location { get; set; }
        void StartPublish(int millisecond);//开始定位信息发布
        void StartSubscribe();//开始接收定位信息
    }
}
