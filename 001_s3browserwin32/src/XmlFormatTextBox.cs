/// <summary>
/// Reformats its text as indented XML on every change. It parses with no resolver, writes indented
/// UTF-16 to a memory stream, and reads the result back into Text. That assignment raises
/// OnTextChanged again, so the already-indented text goes through one more pass. Empty text is
/// skipped, and text that fails to parse stays as typed because the exception is caught.
/// </summary>
public class XmlFormatTextBox : System.Windows.Forms.TextBox {
    protected override void OnTextChanged(System.EventArgs e) {
        base.OnTextChanged(e);
        this.FormatXml();
    }
    private void FormatXml() {
        if (string.IsNullOrEmpty(this.Text)) {
            return;
        }
        using (System.IO.MemoryStream minfo = new System.IO.MemoryStream()) {
            using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(minfo, System.Text.Encoding.Unicode)) {
                System.Xml.XmlDocument ms_description = new System.Xml.XmlDocument();
                ms_description.XmlResolver = null;
                try {
                    ms_description.LoadXml(this.Text);
                    writer.Formatting = System.Xml.Formatting.Indented;
                    ms_description.WriteContentTo(writer);
                    writer.Flush();
                    minfo.Flush();
                    minfo.Position = 0;
                    System.IO.StreamReader sr = new System.IO.StreamReader(minfo);
                    this.Text = sr.ReadToEnd();
                }
                catch {
                }
            }
        }
    }
}
