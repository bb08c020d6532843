/*
 * Fills the entry from an XML reply. Each top-level field is copied only when its element exists,
 * and then the config element, chosen by kind, fills f.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class ItemDetail : BaseEntry
{
	/// <summary>
	/// new hides the inherited a and b, so the assignments below fill these fields and not the base
	/// ones.
	/// </summary>
	public new String a;

	public new String b;

	public int c;

	public String d;

	public ConfigRecord f;

	/// <summary>
	/// Reads a distribution (kind 1: a streaming one) and, into f, its configuration as
	/// ConfigRecord.Render writes it. The id, status, modification time and domain name are the
	/// elements ListFetchTask2 reads for the same fields of the list.
	/// </summary>
	public ItemDetail(int kind, XmlDocument document)
	{
		Kind = kind;
		f = new ConfigRecord(kind);
		XmlElement root = document.DocumentElement;
		if (root[StringTable.a(121487)] != null)
		{
			a = root[StringTable.a(121487)].InnerText;
		}
		if (root[StringTable.a(54472)] != null)
		{
			cgp = root[StringTable.a(54472)].InnerText;
		}
		if (root[StringTable.a(121480)] != null)
		{
			b = root[StringTable.a(121480)].InnerText;
		}
		if (root[StringTable.a(121561)] != null)
		{
			d = root[StringTable.a(121561)].InnerText;
		}
		if (root["InProgressInvalidationBatches"] != null)
		{
			// int.Parse throws on non-numeric text; without the element, c stays 0.
			c = int.Parse(root["InProgressInvalidationBatches"].InnerText);
		}

		// Kind 0 reads DistributionConfig and any other kind reads the streaming element; if that
		// element is absent, config is null and the reads below throw.
		XmlElement config = root[0 == kind ? "DistributionConfig" : "StreamingDistributionConfig"];
		if (config[StringTable.a(121258)] != null)
		{
			f.Body = new TextSetting(config[StringTable.a(121258)]);
		}
		if (config[StringTable.a(121309)] != null)
		{
			// When both elements exist, this assignment replaces the first one, so SizedSetting
			// wins.
			f.Body = new SizedSetting(config[StringTable.a(121309)]);
		}
		List<String> lines = new List<String>();
		foreach (XmlNode child in config.ChildNodes)
		{
			if ("CNAME" == child.Name)
			{
				lines.Add(child.InnerText);
			}
		}
		// With no CNAME children this gives an empty array, not null.
		f.Lines = lines.ToArray();
		if (config["Logging"] != null)
		{
			f.Details = new ConfigRecord.DetailsInfo { Bucket = config["Logging"]["Bucket"].InnerText, Prefix = config["Logging"]["Prefix"].InnerText };
		}
		if (config[StringTable.a(53282)] != null)
		{
			f.Title = config[StringTable.a(53282)].InnerText;
		}
		if (config[StringTable.a(34607)] != null)
		{
			f.Visible = bool.Parse(config[StringTable.a(34607)].InnerText);
		}
		if (config["DefaultRootObject"] != null)
		{
			f.Caption = config["DefaultRootObject"].InnerText;
		}
		// The element's presence alone sets Locked; its content is not read.
		f.Locked = config["RequiredProtocols"] != null;
		if (config["CallerReference"] != null)
		{
			f.Reference = config["CallerReference"].InnerText;
		}
	}
}
