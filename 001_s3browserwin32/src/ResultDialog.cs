/*
 * Shows a message and its details in an output box under a localized title, in a window capped at
 * 615 by 260 and closed by one button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public class ResultDialog : LayoutForm
{
    private System.ComponentModel.IContainer components;
    private OutputBox outputBox;
    private Button button1;

    public ResultDialog(string message, string details) : base(new Size(615, 260))
    {
        MaximumSize = new Size(615, 260);

        InitializeComponent();

        RestoreSizeAndPosition();

        // One title string becomes both the window caption and the box summary, replacing the
        // values InitializeComponent set.
        string title = StringTable.Get(21097);
        Text = title;
        outputBox.SummaryText = title;
        // Hides the link that InitializeComponent turned on.
        outputBox.LinkVisible = false;
        outputBox.NameText = message;
        outputBox.ValueText = details;
    }

    void button1_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        new System.ComponentModel.ComponentResourceManager(typeof(ResultDialog));
        outputBox = new OutputBox();
        button1 = new Button();
        SuspendLayout();

        outputBox.NameText = "";
        outputBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        outputBox.SummaryText = StringTable.Get(21206);
        outputBox.Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        outputBox.LinkVisible = true;
        outputBox.Location = new Point(13, 13);
        outputBox.Margin = new Padding(4);
        outputBox.Name = StringTable.Get(21158);
        outputBox.ValueText = "";
        outputBox.Size = new Size(573, 196);
        outputBox.TabIndex = 0;

        button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        button1.Image = s3browser_win32.Properties.Resources.Image138;
        button1.Location = new Point(486, 161);
        button1.Margin = new Padding(4);
        button1.Name = StringTable.Get(54150);
        button1.Size = new Size(100, 36);
        button1.TabIndex = 4;
        button1.Text = StringTable.Get(55129);
        button1.TextImageRelation = TextImageRelation.ImageBeforeText;
        button1.UseVisualStyleBackColor = true;
        button1.Click += new EventHandler(button1_Click);

        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(599, 222);
        Controls.Add(button1);
        Controls.Add(outputBox);
        Font = new Font(StringTable.Get(43007), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
        Margin = new Padding(4);
        Name = StringTable.Get(21173);
        Text = StringTable.Get(21173);
        ResumeLayout(false);
    }
}
