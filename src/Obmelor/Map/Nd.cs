namespace Obmelor.Map
{
    /// <summary>
    /// A way's reference to one node by its id.
    /// </summary>
    public class Nd
    {
        public long refid;
    };
}//end_Obmelor.Map
