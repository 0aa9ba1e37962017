using System.Collections.Generic;

namespace Obmelor.Map
{
    /// <summary>
    /// The nodes, ways and relations of one OSM map, in file order.
    /// </summary>
    public class OsmData
    {
        public List<obu_lcm.ins_info> nodes = new List<obu_lcm.ins_info>();
        public List<Way> ways = new List<Way>();
        public List<Relation> relations = new List<Relation>();
    };
}//end_Obmelor.Map
