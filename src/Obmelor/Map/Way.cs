/*
 * Holds a way's id, visibility, version and its list of Nd entries; the list starts empty rather
 * than null.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Obmelor.Map
{
    public class Way
    {
        public long id;
        public bool visible;
        public int version;
        public List<Nd> nds=new List<Nd>();
    };
}
