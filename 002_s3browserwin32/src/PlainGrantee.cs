/*
 * Adds no members, so all state comes from the EntryBase constructor given the node.
 */
using System.Xml;

public class PlainGrantee : EntryBase
{
    public PlainGrantee(XmlNode node) : base(node)
    { }
}
