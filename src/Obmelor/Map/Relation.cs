/*
 * Holds a relation's fields, including the numbers in way_left and way_right; it has no behaviour
 * of its own.
 */
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Obmelor.Map
{
    public class Relation
    {
        public long id;
        public bool visible;
        public int version;
        public int way_left;
        public int way_right;
        public string type;
        public float speed;
        public int road_level;
        public string lanes;
    };
}//end_Obmelor.Map
