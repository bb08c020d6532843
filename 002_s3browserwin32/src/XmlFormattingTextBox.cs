/*
 * Text box that re-indents its content as XML whenever the text changes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public class XmlFormattingTextBox : TextBox
{
	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);
		FormatXml();
	}

	private void FormatXml()
	{
		if (string.IsNullOrEmpty(this.Text))
		{
			return;
		}
		using MemoryStream memoryStream = new MemoryStream();
		using XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.Unicode);
		XmlDocument xmlDocument = new XmlDocument();
		// With a null resolver, parsing never fetches external DTDs or entities.
		xmlDocument.XmlResolver = null;
		// Any parse or write error is swallowed, so text that is not well-formed XML stays exactly
		// as entered.
		try
		{
			xmlDocument.LoadXml(this.Text);
			xmlTextWriter.Formatting = Formatting.Indented;
			xmlDocument.WriteContentTo(xmlTextWriter);
			xmlTextWriter.Flush();
			memoryStream.Flush();
			// Rewinds so the reader returns everything written since position 0.
			memoryStream.Position = 0L;
			StreamReader streamReader = new StreamReader(memoryStream);
			Text = streamReader.ReadToEnd();
		}
		catch
		{
		}
	}
}
