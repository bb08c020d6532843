using System;
using System.Windows.Forms;

public class ChoicePage : WizardPage
{
    #region Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if ( disposing )
        {
            if ( components != null )
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.localRadio = new System.Windows.Forms.RadioButton();
        this.globalRadio = new System.Windows.Forms.RadioButton();
        this.customRadio = new System.Windows.Forms.RadioButton();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // localRadio
        // 
        this.localRadio.Name = "localradio";
        this.localRadio.Size = new System.Drawing.Size(87, 20);
        this.localRadio.TabIndex = 0;
        this.localRadio.TabStop = true;
        this.localRadio.Text = "Only for me";
        this.localRadio.UseVisualStyleBackColor = true;
        this.localRadio.Checked = true;
        this.localRadio.AutoSize = true;
        this.localRadio.Location = new System.Drawing.Point(25, 16);
        // 
        // globalRadio
        // 
        this.globalRadio.Size = new System.Drawing.Size( 87, 20 );
        this.globalRadio.TabIndex = 1;
        this.globalRadio.Text = "For all users";
        this.globalRadio.UseVisualStyleBackColor = true;
        this.globalRadio.AutoSize = true;
        this.globalRadio.Location = new System.Drawing.Point( 25, 76 );
        this.globalRadio.Name = "globalradio";
        // 
        // customRadio
        // 
        this.customRadio.Name = "customradio";
        this.customRadio.Size = new System.Drawing.Size(300, 20);
        this.customRadio.TabIndex = 2;
        this.customRadio.Text = "Custom";
        this.customRadio.UseVisualStyleBackColor = true;
        this.customRadio.AutoSize = true;
        this.customRadio.Location = new System.Drawing.Point(25, 136);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.label1.Location = new System.Drawing.Point(42, 41);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(141, 16);
        this.label1.TabIndex = 53;
        this.label1.Text = "Recommended for users";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.label2.Location = new System.Drawing.Point(42, 101);
        this.label2.Name = StringTable.a(42203);
        this.label2.Size = new System.Drawing.Size(191, 16);
        this.label2.TabIndex = 54;
        this.label2.Text = "Recommended for Administrators";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.ForeColor = System.Drawing.SystemColors.ControlDark;
        this.label3.Location = new System.Drawing.Point(42, 161);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(505, 16);
        this.label3.TabIndex = 55;
        this.label3.Text = "* Windows XP, Windows Vista and Windows 2000 users should install it for all user" +
            "s";
        // 
        // BrowserLocation
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.label3);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.customRadio);
        this.Controls.Add(this.globalRadio);
        this.Controls.Add(this.localRadio);
        this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "BrowserLocation";
        this.Size = new System.Drawing.Size(553, 209);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private Label label1;
    private Label label2;
    private Label label3;
    private RadioButton globalRadio;
    private RadioButton localRadio;
    private RadioButton customRadio;

    #endregion

    public ChoicePage(object context)
        : base(context)
    {
        this.InitializeComponent();

        headerText = "Where do you wish to install S3 Browser?";
        footerText = "You can make S3 Browser only available currently logged in user or all users on computer. Custom option is available for advanced users.";
        CanGoNext = true;
        CanGoBack = false;

        localRadio.Click += new EventHandler(this.OnLocalRadioClick);
        globalRadio.Click += new EventHandler(this.OnGlobalRadioClick);
        customRadio.Click += new EventHandler(this.OnCustomRadioClick);
    }

    private void OnLocalRadioClick(object sender, EventArgs e)
    {
        (context as ConfigRecord).Mode = 0;
        (context as ConfigRecord).Active = false;
    }

    private void OnGlobalRadioClick(object sender, EventArgs e)
    {
        (context as ConfigRecord).Mode = 1;
        (context as ConfigRecord).Active = false;
    }
    private void OnCustomRadioClick(object sender, EventArgs e)
    {
        (context as ConfigRecord).Mode = 0;
        (context as ConfigRecord).Active = true;
    }
}
