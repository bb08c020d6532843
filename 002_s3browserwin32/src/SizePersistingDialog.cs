/// <summary>
/// Shows one name and value pair in an InfoPanel, with a button that closes the dialog; the
/// constructor builds the controls and calls RestoreSizeAndPosition before filling the panel.
/// </summary>
public class SizePersistingDialog : BaseForm
{
	private System.ComponentModel.IContainer components;

	private InfoPanel infoPanel;

	private System.Windows.Forms.Button closeButton;

	public SizePersistingDialog(string name, string value)
		: base(new System.Drawing.Size(615, 260))
	{
		// Capped at the 615 by 260 size passed to the base constructor.
		base.MaximumSize = new System.Drawing.Size(615, 260);
		InitializeComponent();
		RestoreSizeAndPosition();
		string summary;
		// One string serves as both window title and panel summary, replacing the designer's text.
		base.Text = (summary = StringTable.a(22706));
		infoPanel.SummaryText = summary;
		// Overrides the designer setting, which makes the link visible.
		infoPanel.LinkVisible = false;
		infoPanel.NameText = name;
		infoPanel.ValueText = value;
	}

	private void CloseButton_Click(object sender, System.EventArgs e)
	{
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		new System.ComponentModel.ComponentResourceManager(typeof(SizePersistingDialog));
		infoPanel = new InfoPanel();
		this.closeButton = new System.Windows.Forms.Button();
		this.SuspendLayout();
		infoPanel.NameText = "";
		infoPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		infoPanel.SummaryText = StringTable.a(22539);
		infoPanel.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
		infoPanel.LinkVisible = true;
		infoPanel.Location = new System.Drawing.Point(13, 13);
		infoPanel.Margin = new System.Windows.Forms.Padding(4);
		infoPanel.Name = StringTable.a(22779);
		infoPanel.ValueText = "";
		infoPanel.Size = new System.Drawing.Size(573, 196);
		infoPanel.TabIndex = 0;
		this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.closeButton.Image = s3browser_win32.Properties.Resources.gj;
		this.closeButton.Location = new System.Drawing.Point(486, 161);
		this.closeButton.Margin = new System.Windows.Forms.Padding(4);
		this.closeButton.Name = StringTable.a(55756);
		this.closeButton.Size = new System.Drawing.Size(100, 36);
		this.closeButton.TabIndex = 4;
		this.closeButton.Text = StringTable.a(56671);
		this.closeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		this.closeButton.UseVisualStyleBackColor = true;
		this.closeButton.Click += CloseButton_Click;
		this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(599, 222);
		this.Controls.Add(this.closeButton);
		this.Controls.Add(infoPanel);
		this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
		this.Margin = new System.Windows.Forms.Padding(4);
		base.Name = StringTable.a(22742);
		this.Text = StringTable.a(22742);
		this.ResumeLayout(performLayout: false);
	}
}
