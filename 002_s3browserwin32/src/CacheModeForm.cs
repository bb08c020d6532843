using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// The panel with the storage mode options.
/// </summary>
public class CacheModeForm : DetailPanelBase
{
    /// <summary>
    /// Container for form components.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// The standard option.
    /// </summary>
    private RadioButton standardOption;

    /// <summary>
    /// The second option.
    /// </summary>
    private RadioButton secondOption;

    /// <summary>
    /// The third option.
    /// </summary>
    private RadioButton thirdOption;

    /// <summary>
    /// The label 1.
    /// </summary>
    private Label firstLabel;

    /// <summary>
    /// The label 2.
    /// </summary>
    private Label secondLabel;

    /// <summary>
    /// The label 3.
    /// </summary>
    private Label thirdLabel;

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheModeForm" /> class.
    /// </summary>
    /// <param name="owner">
    /// The control.
    /// </param>
    public CacheModeForm(object owner)
        : base(owner)
    {
        // Initialize the control.
        InitializeComponent();

        // Set the default text.
        sx = StringTable.a(44760);
        // These values come from the string table. The base class reads them and nothing on this
        // panel does.
        sy = StringTable.a(44776);

        // These flags belong to the base class. This panel sets them once and never changes them
        // again.
        ta = true;
        base.e = false;

        // Subscribe to events.
        standardOption.Click += new EventHandler(this.OnStandardOptionClick);
        // Each handler writes both fields of the payload, so a click fully replaces the previous
        // choice. No field is left over from an earlier option.
        secondOption.Click += new EventHandler(this.OnSecondOptionClick);
        thirdOption.Click += new EventHandler(this.OnThirdOptionClick);
    }

    /// <summary>
    /// Dispose the resources. Called by the dispose method of the base class.
    /// </summary>
    /// <param name="disposing">
    /// True if managed resources should be disposed.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        // The components container may stay null because the designer code never creates it. The
        // check keeps disposal from failing in that case.
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        // The base class runs its own cleanup after the local components are released.
        base.Dispose(disposing);
    }

    /// <summary>
    /// Initializes the class.
    /// </summary>
    private void InitializeComponent()
    {
        this.standardOption = new RadioButton();
        this.secondOption = new RadioButton();
        this.thirdOption = new RadioButton();
        this.firstLabel = new Label();
        this.secondLabel = new Label();
        this.thirdLabel = new Label();
        this.SuspendLayout();

        // standardOption
        this.standardOption.AutoSize = true;
        this.standardOption.Checked = true;
        this.standardOption.Location = new System.Drawing.Point(25, 16);
        this.standardOption.Name = StringTable.a(44544);
        this.standardOption.Size = new System.Drawing.Size(87, 20);
        this.standardOption.TabIndex = 0;
        this.standardOption.TabStop = true;
        this.standardOption.Text = StringTable.a(44576);
        this.standardOption.UseVisualStyleBackColor = true;

        // secondOption
        this.secondOption.AutoSize = true;
        this.secondOption.Location = new System.Drawing.Point(25, 76);
        this.secondOption.Name = StringTable.a(44433);
        this.secondOption.Size = new System.Drawing.Size(87, 20);
        this.secondOption.TabIndex = 1;
        this.secondOption.Text = StringTable.a(44607);
        this.secondOption.UseVisualStyleBackColor = true;

        // thirdOption
        this.thirdOption.AutoSize = true;
        this.thirdOption.Location = new System.Drawing.Point(25, 136);
        this.thirdOption.Name = StringTable.a(44651);
        this.thirdOption.Size = new System.Drawing.Size(300, 20);
        this.thirdOption.TabIndex = 2;
        this.thirdOption.Text = StringTable.a(44311);
        this.thirdOption.UseVisualStyleBackColor = true;

        // label1
        this.firstLabel.AutoSize = true;
        this.firstLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.firstLabel.Location = new System.Drawing.Point(42, 41);
        this.firstLabel.Name = StringTable.a(44591);
        this.firstLabel.Size = new System.Drawing.Size(141, 16);
        this.firstLabel.TabIndex = 53;
        this.firstLabel.Text = StringTable.a(44301);

        // label2
        this.secondLabel.AutoSize = true;
        this.secondLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.secondLabel.Location = new System.Drawing.Point(42, 101);
        this.secondLabel.Name = StringTable.a(44440);
        this.secondLabel.Size = new System.Drawing.Size(191, 16);
        this.secondLabel.TabIndex = 54;
        this.secondLabel.Text = StringTable.a(44355);

        // label3
        this.thirdLabel.AutoSize = true;
        this.thirdLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.thirdLabel.Location = new System.Drawing.Point(42, 161);
        this.thirdLabel.Name = StringTable.a(44597);
        this.thirdLabel.Size = new System.Drawing.Size(505, 16);
        this.thirdLabel.TabIndex = 55;
        this.thirdLabel.Text = StringTable.a(44479);

        // CacheModeForm
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.thirdLabel);
        this.Controls.Add(this.secondLabel);
        this.Controls.Add(this.firstLabel);
        this.Controls.Add(this.thirdOption);
        this.Controls.Add(this.secondOption);
        this.Controls.Add(this.standardOption);
        this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.Margin = new Padding(4);
        this.Name = StringTable.a(44622);
        this.Size = new System.Drawing.Size(553, 209);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Invoked when the standard option is clicked.
    /// </summary>
    /// <param name="sender">
    /// The sender object.
    /// </param>
    /// <param name="args">
    /// The event args.
    /// </param>
    private void OnStandardOptionClick(object sender, EventArgs args)
    {
        (sz as DetailPayload).cgr = 0;
        (sz as DetailPayload).cgt = false;
    }

    /// <summary>
    /// Invoked when the second option is clicked.
    /// </summary>
    /// <param name="sender">
    /// The object sender.
    /// </param>
    /// <param name="args">
    /// The event args.
    /// </param>
    private void OnSecondOptionClick(object sender, EventArgs args)
    {
        (sz as DetailPayload).cgr = 1;
        (sz as DetailPayload).cgt = false;
    }

    /// <summary>
    /// Invoked when the third option is clicked.
    /// </summary>
    /// <param name="sender">
    /// The object sender.
    /// </param>
    /// <param name="args">
    /// The event args.
    /// </param>
    private void OnThirdOptionClick(object sender, EventArgs args)
    {
        (sz as DetailPayload).cgr = 0;
        (sz as DetailPayload).cgt = true;
    }
}
