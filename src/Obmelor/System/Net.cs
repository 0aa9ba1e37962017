/*
 * Finds this machine's first IPv4 address by resolving its own host name and scanning the returned
 * addresses in order. It returns an empty string when no IPv4 address is listed, or when name
 * resolution throws, in which case it first prints the error message.
 */
using System;

namespace Obmelor.System
{
    public class Net
    {
        public Net()
        {
        }
    public static string GetLocalIP()
        {
            try
            {
                string HostName = global::System.Net.Dns.GetHostName(); //得到主机名
                global::System.Net.IPHostEntry IpEntry = global::System.Net.Dns.GetHostEntry(HostName);
                for (int i = 0; i < IpEntry.AddressList.Length; i++)
                {
                    //从IP地址列表中筛选出IPv4类型的IP地址
                    //AddressFamily.InterNetwork表示此IP为IPv4,
                    //AddressFamily.InterNetworkV6表示此地址为IPv6类型
                    if (IpEntry.AddressList[i].AddressFamily == global::System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        // The first IPv4 entry wins, so on a machine with several interfaces the
                        // result depends on the resolver's order.
                        return IpEntry.AddressList[i].ToString();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                Console.WriteLine("获取本机IP出错:" + ex.Message);
                return "";
            }
        }
    }
}
