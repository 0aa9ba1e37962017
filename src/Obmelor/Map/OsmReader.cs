/*
 * Loads an OSM XML map file and appends its nodes, ways and relations to the inherited lists.
 * OsmRead reads the whole file into an XDocument, then walks the root's direct children once, in
 * document order, turning each node, way or relation element into a new entry. The constructor
 * runs OsmRead on a fixed file, and nothing clears the lists first, so a second call appends to
 * what is already there.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Obmelor.Map
{
    public class OsmReader : OsmData
    {

        public OsmReader()
        {
            // The name is a relative path, so a missing file makes the constructor throw.
            OsmRead("map_trajectory_center.osm");
        }

        public void OsmRead(string filename)
        {
            // Any failure (missing file, bad XML, missing attribute, unparsable number) is passed
            // on to the caller; elements already added before the failure stay in the lists.
            try
            {
                //Load OSM
                XDocument document;
                // With DTD processing set to Ignore, a DOCTYPE is skipped rather than raising an
                // exception, and the null resolver stops external references from being fetched.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    // The reader is disposed once the whole tree is in memory, so the file is not
                    // held open while the elements are walked.
                    document = XDocument.Load(reader);
                }

                //Get Root
                XElement root = document.Root;

                //Loop For All Nodes and Ways 
                var elementlist = root.Elements();
                foreach (XElement element in elementlist)
                {
                    // Only elements with no XML namespace match these cases; any other child, such
                    // as bounds, falls through and is ignored.
                    switch (element.Name.ToString())
                    {
                        case "node":
                            obu_lcm.ins_info tempNode = new obu_lcm.ins_info();
                            // The node's id is not stored, so entries are known only by their
                            // position in document order; invariant culture makes "37.5" parse as
                            // 37.5 on any locale.
                            tempNode.lat = double.Parse(element.Attribute("lat").Value, CultureInfo.InvariantCulture);
                            tempNode.lon = double.Parse(element.Attribute("lon").Value, CultureInfo.InvariantCulture);
                            nodes.Add(tempNode);
                            break;
                        case "way":
                            Way tempWay = new Way();
                            tempWay.id = long.Parse(element.Attribute("id").Value);

                            foreach (XElement child in element.Elements())
                            {
                                if (child.Name == "nd")
                                {
                                    // Refs are appended in the order they appear, which keeps the
                                    // way's point order.
                                    tempWay.nds.Add(new Nd { refid = long.Parse(child.Attribute("ref").Value) });
                                }
                                // Tags on ways are read past without being stored.
                                if (child.Name == "tag")
                                {
                                }
                            }
                            ways.Add(tempWay);
                            break;

                        case "relation":
                            Relation tempRelation = new Relation();
                            tempRelation.id = long.Parse(element.Attribute("id").Value);

                            foreach (XElement child in element.Elements())
                            {
                                if (child.Name == "member")
                                {
                                    // Members of other types or roles are skipped; if several way
                                    // members share a role, the last one wins.
                                    if (child.Attribute("type").Value == "way"
                                        && child.Attribute("role").Value == "left") //타입이 way고 role이 left일 경우, id 출력
                                    {
                                        // int.Parse throws OverflowException for a ref above
                                        // 2147483647, which leaves OsmRead like any other parse
                                        // error.
                                        tempRelation.way_left = int.Parse(child.Attribute("ref").Value);
                                    }
                                    if (child.Attribute("type").Value == "way"
                                        && child.Attribute("role").Value == "right") //타입이 way고 role이 right일 경우, id 출력
                                    {
                                        tempRelation.way_right = int.Parse(child.Attribute("ref").Value);
                                    }

                                }

                                if (child.Name == "tag")
                                {
                                    // A repeated key keeps its last value, unknown keys are
                                    // ignored, and a field with no matching tag keeps the value a
                                    // new Relation starts with.
                                    if (child.Attribute("k").Value == "type") //k 속성이 type일경우, v 출력
                                    {
                                        tempRelation.type = child.Attribute("v").Value;
                                    }
                                    if (child.Attribute("k").Value == "speed") //k 속성이 speed일경우, v 출력
                                    {
                                        tempRelation.speed = float.Parse(child.Attribute("v").Value, CultureInfo.InvariantCulture);
                                    }
                                    if (child.Attribute("k").Value == "road_level") //k 속성이 road_level일경우, v 출력
                                    {
                                        tempRelation.road_level = int.Parse(child.Attribute("v").Value);
                                    }
                                    if (child.Attribute("k").Value == "lanes") //k 속성이 lanes일경우, v 출력
                                    {
                                        tempRelation.lanes = child.Attribute("v").Value;
                                    }
                                }
                            }
                            relations.Add(tempRelation);
                            break;
                    }
                }
            }
            catch
            {
                // The bare throw keeps the original stack trace; the catch adds nothing else.
                throw;
            }
        }

    }
}
