/*
 * A record that adds nothing to the fields BaseRecord reads from the node.
 */
using System.Xml;

public class ItemTag : BaseRecord
{	
	public ItemTag(XmlNode node) : base(node)
	{
	}
}
