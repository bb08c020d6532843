/*
 * Holds a tree of named string settings that can be written to and read back from XML. Each node
 * has a name, a string value and children with distinct names. ToXml walks the tree recursively,
 * and LoadFromXml rebuilds it from an XmlNode, adding children through AddChild. The typed
 * properties convert the stored string on every read and raise Changed on every write.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Security;
using System.Xml;

public class ConfigNode
{
    /// <summary>
    /// Only the property setters raise this event; the constructors, AddChild, LoadFromXml and
    /// direct writes to NodeValue do not.
    /// </summary>
    public event ChangedHandler Changed;
    private void OnChanged()
    {
        if (Changed != null)
        {
            Changed();
        }
    }
    private List<ConfigNode> children = new List<ConfigNode>();
    private ConfigNode()
    {
    }
    public ConfigNode(string name, string value)
    {
        NodeName = name;
        NodeValue = value;
    }
    public ConfigNode(string name, bool value)
    {
        NodeName = name;
        NodeValue = value.ToString();
    }
    public ConfigNode(string name, int value)
    {
        NodeName = name;
        NodeValue = value.ToString();
    }
    public void AddChild(ConfigNode node)
    {
        // A child with a null or empty name is dropped without notice.
        if (string.IsNullOrEmpty(node.NodeName))
        {
            return;
        }
        // A child with the same name is replaced, so names stay unique among siblings; the break
        // is needed because the loop cannot go on after the list is changed.
        foreach (ConfigNode child in children)
        {
            if (child.NodeName == node.NodeName)
            {
                children.Remove(child);
                break;
            }
        }
        children.Add(node);
    }
    public ConfigNode FindChild(string name)
    {
        foreach (ConfigNode child in children)
        {
            if (name == child.NodeName)
            {
                return child;
            }
        }
        return null;
    }
    public string Value
    {
        get
        {
            return NodeValue;
        }
        set
        {
            NodeValue = value;
            this.OnChanged();
        }
    }
    public int IntValue
    {
        get
        {
            // Parsing happens on every read, so a null or non-numeric value throws here rather
            // than when it is stored.
            return int.Parse(NodeValue);
        }
        set
        {
            NodeValue = value.ToString();
            this.OnChanged();
        }
    }
    public uint UIntValue
    {
        get
        {
            return uint.Parse(NodeValue);
        }
        set
        {
            NodeValue = value.ToString();
            this.OnChanged();
        }
    }
    public long LongValue
    {
        get
        {
            return long.Parse(NodeValue);
        }
        set
        {
            NodeValue = value.ToString();
            this.OnChanged();
        }
    }
    public bool BoolValue
    {
        get
        {
            return bool.Parse(NodeValue);
        }
        set
        {
            NodeValue = value.ToString();
            this.OnChanged();
        }
    }
    public string ToXml()
    {
        StringBuilder builder;
        // A non-empty value wins and its children are not written; a node with neither a value nor
        // children yields null, which Append skips in the parent.
        if (string.IsNullOrEmpty(NodeValue))
        {
            if (children.Count > 0)
            {
                builder = new StringBuilder();
                builder.AppendFormat(StringTable.a(36413), NodeName);
                foreach (ConfigNode child in children)
                {
                    builder.Append(child.ToXml());
                }
                builder.AppendFormat(StringTable.a(36388), NodeName);
                return builder.ToString();
            }
            else
            {
                return null;
            }
        }
        return String.Format(StringTable.a(28506), NodeName, SecurityElement.Escape(NodeValue));
    }
    public void LoadFromXml(XmlNode node)
    {
        ConfigNode childNode = default;
        if (node == null)
        {
            return;
        }
        // When the element has attributes, the first attribute's text becomes the value and any
        // child nodes are ignored.
        if (node.Attributes != null
            && node.Attributes.Count > 0)
        {
            NodeValue = node.Attributes[0].InnerText;
            return;
        }
        foreach (XmlNode child in node.ChildNodes)
        {
            // Each child starts with a null value and fills itself recursively.
            childNode = new ConfigNode(child.Name, (string)null);
            childNode.LoadFromXml(child);
            this.AddChild(childNode);
        }
    }
    public String NodeName;
    public string NodeValue;
    public delegate void ChangedHandler();
}
