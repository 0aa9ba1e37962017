/*
 * Builds each index's LCM multicast URL from port 7620 + index. The hundreds part and the last two
 * digits of the port become the last two group octets.
 */
namespace Obmelor.Obu
{
    public class Platoon
    {
        public Platoon()
        {
        }

        public static string LcmUrl(int index=1)
        {
            int port = 7620 + index;
            // Capping at 25599 keeps port / 100 at 255 or less, a valid octet. For example, index
            // 1 gives port 7621 and octets 76 and 21.
            if (port > 25599) port = 25599;
            string post_last = (port % 100).ToString();
            string post_strt = (port / 100).ToString();
            return string.Format("udpm://239.255.{2}.{1}:{0}?ttl=3", port, post_last, post_strt);
        }
    }
}
