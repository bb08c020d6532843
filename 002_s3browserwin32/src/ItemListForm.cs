/*
 * Dialog for one bucket that loads a stored ResourceSet, lets the user switch it on or off, choose
 * all content or a list of prefixes plus a target bucket, and then writes the result back or
 * deletes it. Every remote step is a task object: its completion handler is attached to the task's
 * a event, then the task is passed to Processor.h. Each handler returns to the UI thread through
 * BeginInvoke, stops with the error in the status bar unless State equals TaskSucceeded, and
 * otherwise starts the next step. Showing the form loads the source region and the stored
 * configuration. OK then runs either the save chain (source check, target check, creating an lf
 * when no Location is stored, upload) or the delete chain (delete, then optional removal of the
 * object named by LastSegment). EditedConfiguration rebuilds a ResourceSet from the controls on
 * every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public class ItemListForm : BackgroundTaskForm
{
   /// <summary>
   /// State value that every completion handler treats as success; any other value is shown through
   /// TransferErrorReporter and ends the chain at that step.
   /// </summary>
   private const int TaskSucceeded = 7;

   /// <summary>
   /// Cache for ListContextMenu; it stays null until the property is first read, which happens in
   /// InitGuiControls.
   /// </summary>
   public ContextMenuStrip ItemContextMenu;
   /// <summary>
   /// Bucket this dialog edits. It is set in the constructor before InitGuiControls, which formats
   /// the form title and checkbox text with it.
   /// </summary>
   private string bucketName;
   /// <summary>
   /// Region text from the source AclRequest, and below it the one for the selected target.
   /// buttonOk_Click compares the two, so both stay null until their requests succeed.
   /// </summary>
   private string sourceRegion;
   private string targetRegion;
   /// <summary>
   /// Configuration as last loaded. It stays null until OnConfigurationLoaded succeeds, which keeps
   /// OK disabled, and it supplies Location to EditedConfiguration and LastSegment to the delete
   /// chain.
   /// </summary>
   private ResourceSet currentConfiguration;
   private System.ComponentModel.IContainer components;
   private System.Windows.Forms.PictureBox pictureBoxLogo;
   private System.Windows.Forms.Label labelDescription;
   private System.Windows.Forms.Label labelTitle;
   private BorderedUserControl separator;
   private System.Windows.Forms.PictureBox pictureBoxLoader;
   private System.Windows.Forms.StatusStrip statusStrip;
   private System.Windows.Forms.ToolStripStatusLabel statusLabel;
   private System.Windows.Forms.Button buttonOk;
   private System.Windows.Forms.Button buttonCancel;
   private HoverLinkLabel linkHelp;
   private System.Windows.Forms.CheckBox checkBoxEnabled;
   private FlatTextBox textBoxInfo;
   private System.Windows.Forms.TextBox textBoxSourceRegion;
   private System.Windows.Forms.Label labelSourceRegion;
   private System.Windows.Forms.Label labelSourceRegionNote;
   private System.Windows.Forms.RadioButton radioButtonAll;
   private System.Windows.Forms.RadioButton radioButtonPrefixes;
   private FileListView listViewPrefixes;
   private System.Windows.Forms.ImageList imageListLarge;
   private System.Windows.Forms.Label labelTargetRegion;
   private System.Windows.Forms.ComboBox comboBoxTargetBucket;
   private System.Windows.Forms.Label labelTargetBucket;
   private System.Windows.Forms.Label labelTargetBucketNote;
   private System.Windows.Forms.Button buttonAddTargetBucket;
   private System.Windows.Forms.Label labelTargetRegionNote;
   private System.Windows.Forms.TextBox textBoxTargetRegion;
   private System.Windows.Forms.ImageList imageListSmall;

   /// <summary>
   /// Builds the menu once and returns the cached instance on later reads. The Edit and Delete
   /// items are re-enabled from the list view state each time the menu opens, so they match the
   /// current selection.
   /// </summary>
   public ContextMenuStrip ListContextMenu
   {
      get
      {
         if(ItemContextMenu == null)
         {
            ToolStripMenuItem menuItemAdd = new ToolStripMenuItem();
            menuItemAdd.Text = StringTable.a(59010);
            menuItemAdd.Image = s3browser_win32.Properties.Resources.dk;
            menuItemAdd.Click += menuItemAdd_Click;

            ToolStripMenuItem menuItemEdit = new ToolStripMenuItem();
            menuItemEdit.Text = StringTable.a(59037);
            menuItemEdit.Image = s3browser_win32.Properties.Resources.dq;
            menuItemEdit.Click += menuItemEdit_Click;

            ToolStripMenuItem menuItemDelete = new ToolStripMenuItem();
            menuItemDelete.Text = StringTable.a(59055);
            menuItemDelete.Image = s3browser_win32.Properties.Resources.dp;
            menuItemDelete.Click += menuItemDelete_Click;

            ToolStripMenuItem menuItemLayoutLargeIcon = new ToolStripMenuItem();
            menuItemLayoutLargeIcon.Text = StringTable.a(59071);
            menuItemLayoutLargeIcon.Click += menuItemLayoutLargeIcon_Click;
            ToolStripMenuItem menuItemLayoutList = new ToolStripMenuItem();
            menuItemLayoutList.Text = StringTable.a(59083);
            menuItemLayoutList.Click += menuItemLayoutList_Click;
            ToolStripMenuItem menuItemLayoutSmallIcon = new ToolStripMenuItem();
            menuItemLayoutSmallIcon.Text = StringTable.a(59086);
            menuItemLayoutSmallIcon.Click += menuItemLayoutSmallIcon_Click;
            ToolStripMenuItem menuItemLayoutTile = new ToolStripMenuItem();
            menuItemLayoutTile.Text = StringTable.a(59098);
            menuItemLayoutTile.Click += menuItemLayoutTile_Click;

            ToolStripMenuItem menuItemLayout = new ToolStripMenuItem();
            menuItemLayout.Text = StringTable.a(59101);
            menuItemLayout.DropDownItems.AddRange(new ToolStripItem[] {
               menuItemLayoutLargeIcon,
               menuItemLayoutList,
               menuItemLayoutSmallIcon,
               menuItemLayoutTile
            });

            ItemContextMenu = new ContextMenuStrip();

            ItemContextMenu.Items.AddRange(new ToolStripItem[] {
               menuItemAdd,
               menuItemEdit,
               menuItemDelete,
               new ToolStripSeparator(),
               menuItemLayout
            });

            // Evaluated on every opening rather than at build time, because the selection changes
            // between openings.
            ItemContextMenu.Opening += (sender, e) =>
            {
               menuItemEdit.Enabled = listViewPrefixes.DirectoryOpened;
               menuItemDelete.Enabled = listViewPrefixes.InfoDismissed;
            };
         }

         return ItemContextMenu;
      }
   }

   /// <summary>
   /// Rebuilds the configuration from the controls on each read, so two reads give two objects.
   /// Unchecked gives an empty prefix array. The "all" radio gives a single empty string. Otherwise
   /// every list item except index 0 (the placeholder row added in InitGuiControls) is used: items
   /// [placeholder, "logs/", "img/"] give ["logs/", "img/"]. Location is taken from
   /// currentConfiguration, so this needs a loaded configuration.
   /// </summary>
   private ResourceSet EditedConfiguration
   {
      get
      {
         List<string> prefixes = new List<string>();

         if(checkBoxEnabled.Checked)
         {
            if(radioButtonAll.Checked)
            {
               prefixes.Add(string.Empty);
            }
            else
            {
               foreach(ListViewItem item in listViewPrefixes.Items)
               {
                  if(item.Index > 0)
                     prefixes.Add(item.Text);
               }
            }
         }

         return new ResourceSet(comboBoxTargetBucket.Text, currentConfiguration.Location, prefixes.ToArray());
      }
   }

   /// <summary>
   /// Order matters here: the form's size and position are restored first, then bucketName is
   /// stored, and only then are the controls initialised, since InitGuiControls formats text with
   /// the bucket name. Remote loading waits for the Shown event.
   /// </summary>
   public ItemListForm(string a) :
      base(new System.Drawing.Size(615, 690))
   {
      InitializeComponent();
      RestoreSizeAndPosition();
      bucketName = a;
      InitGuiControls();
      BindToGuiEvents();
      this.Shown += Form_Shown;
   }

   /// <summary>
   /// Requests the source bucket's region. The result is shown in textBoxSourceRegion and kept in
   /// sourceRegion for the comparison in buttonOk_Click.
   /// </summary>
   private void LoadSourceRegion()
   {
      AclRequest request = new AclRequest(bucketName);
      request.a += OnSourceRegionLoaded;
      Processor.h(request);
   }

   private void OnSourceRegionLoaded(AsyncOperation task)
   {
      // Task completions can arrive off the UI thread, so the handler re-posts itself to the
      // form's thread before touching any control. Every handler below follows this same pattern.
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnSourceRegionLoaded), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      sourceRegion = (task as AclRequest).a;
      // The display text is built from a format template using the provider's f value for the
      // region and the raw region string.
      textBoxSourceRegion.Text = string.Format(StringTable.a(59088), AccountStore.SelectedProvider.f(sourceRegion), sourceRegion);
   }

   /// <summary>
   /// Started from comboBoxTargetBucket_SelectedIndexChanged, and only for a real bucket entry
   /// (index above 0).
   /// </summary>
   private void LoadTargetRegion(string targetBucket)
   {
      AclRequest request = new AclRequest(targetBucket);
      request.a += OnTargetRegionLoaded;
      Processor.h(request);
   }

   private void OnTargetRegionLoaded(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnTargetRegionLoaded), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      targetRegion = (task as AclRequest).a;
      textBoxTargetRegion.Text = string.Format(StringTable.a(59088), AccountStore.SelectedProvider.f(targetRegion), targetRegion);
   }

   private void LoadConfiguration()
   {
      CatalogFetchTask fetchTask = new CatalogFetchTask(bucketName);
      fetchTask.a += OnConfigurationLoaded;
      Processor.h(fetchTask);
   }

   /// <summary>
   /// Copies the loaded configuration into the controls. Each assignment raises the control's
   /// change event, so the enabled state and the OK button update as a side effect.
   /// </summary>
   private void OnConfigurationLoaded(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnConfigurationLoaded), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      currentConfiguration = (task as CatalogFetchTask).LoadedCatalog;

      // With the drop-down list style, setting Text selects a matching entry. If no entry matches,
      // the index is forced to 0, the placeholder that means no target is chosen.
      comboBoxTargetBucket.Text = currentConfiguration.LocalName;
      if(comboBoxTargetBucket.SelectedIndex < 0)
         comboBoxTargetBucket.SelectedIndex = 0;

      checkBoxEnabled.Checked = currentConfiguration.HasValues;
      if(!currentConfiguration.HasValues)
         return;

      // A blank first value stands for "all", matching what EditedConfiguration writes when
      // radioButtonAll is checked.
      if(currentConfiguration.HasBlankFirstValue)
      {
         radioButtonAll.Checked = true;
         return;
      }

      // The radio button is checked before items are added so that its handler enables the list
      // first. AddPrefixItem then picks the enabled icon (2) instead of the disabled one (3).
      radioButtonPrefixes.Checked = true;
      foreach(string prefix in currentConfiguration.Values)
         AddPrefixItem(prefix);
   }

   private void CheckSourceVersioning()
   {
      CacheDownloadTask downloadTask = new CacheDownloadTask(bucketName);
      downloadTask.a += OnSourceVersioningChecked;
      Processor.h(downloadTask);
   }

   /// <summary>
   /// When entry.gn_ is set, the source step is skipped and the chain goes straight to the target.
   /// Otherwise EnableSourceVersioning uploads a new entry first and continues from its handler.
   /// </summary>
   private void OnSourceVersioningChecked(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnSourceVersioningChecked), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      CacheEntry entry = (task as CacheDownloadTask).Entry;
      if(entry.gn_)
      {
         CheckTargetVersioning();
         return;
      }

      EnableSourceVersioning();
   }

   private void EnableSourceVersioning()
   {
      // The uploaded entry is built from fixed arguments, not from any control.
      CacheUploadTask uploadTask = new CacheUploadTask(bucketName, new CacheEntry(0, false), false);
      uploadTask.a += OnSourceVersioningEnabled;
      Processor.h(uploadTask);
   }

   private void OnSourceVersioningEnabled(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnSourceVersioningEnabled), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      CheckTargetVersioning();
   }

   private void CheckTargetVersioning()
   {
      CacheDownloadTask downloadTask = new CacheDownloadTask(comboBoxTargetBucket.Text);
      downloadTask.a += OnTargetVersioningChecked;
      Processor.h(downloadTask);
   }

   /// <summary>
   /// Mirrors the source check for the selected target bucket. Both paths end in EnsureRole.
   /// </summary>
   private void OnTargetVersioningChecked(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnTargetVersioningChecked), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      CacheEntry entry = (task as CacheDownloadTask).Entry;
      if(entry.gn_)
      {
         EnsureRole();
         return;
      }

      EnableTargetVersioning();
   }

   private void EnableTargetVersioning()
   {
      CacheUploadTask uploadTask = new CacheUploadTask(comboBoxTargetBucket.Text, new CacheEntry(0, false), false);
      uploadTask.a += OnTargetVersioningEnabled;
      Processor.h(uploadTask);
   }

   private void OnTargetVersioningEnabled(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnTargetVersioningEnabled), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      EnsureRole();
   }

   /// <summary>
   /// Reuses the stored Location when there is one and saves directly. Otherwise it builds an lf
   /// from a generated name (a short id, the source bucket and the target bucket put into a format
   /// template) and runs the two-step create-then-PutRolePolicy path before saving.
   /// </summary>
   private void EnsureRole()
   {
      if(!string.IsNullOrEmpty(EditedConfiguration.Location))
      {
         SaveConfiguration(EditedConfiguration.Location);
         return;
      }

      string roleName = string.Format(StringTable.a(59118), IdGenerator.NewShortId(), bucketName, comboBoxTargetBucket.Text);
      lf role = new lf(roleName, StringTable.a(56147), s3browser_win32.Properties.Resources.m);
      CaseResolver roleTask = new CaseResolver(role);
      roleTask.a += OnRoleCreated;
      Processor.h(roleTask);
   }

   private void OnRoleCreated(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnRoleCreated), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      // The policy is built from the ii_ value returned by the CaseResolver task, not from the lf
      // built in EnsureRole.
      PutRolePolicy((task as CaseResolver).ii_);
   }

   /// <summary>
   /// Fills the policy resource by replacing two placeholder strings with the source and target
   /// bucket names. The lf is stored in UserState so OnRolePolicyPut can read its b value as the
   /// Location to save.
   /// </summary>
   private void PutRolePolicy(lf role)
   {
      string policy = s3browser_win32.Properties.Resources.gp;
      policy = policy.Replace(StringTable.a(58906), bucketName);
      policy = policy.Replace(StringTable.a(58888), comboBoxTargetBucket.Text);

      lg rolePolicy = new lg(role.c, role.c, policy);
      lm policyTask = new lm(rolePolicy);
      policyTask.UserState = role;
      policyTask.a += OnRolePolicyPut;
      Processor.h(policyTask);
   }

   private void OnRolePolicyPut(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnRolePolicyPut), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      SaveConfiguration((task.UserState as lf).b);
   }

   /// <summary>
   /// Reads a fresh EditedConfiguration and overwrites its Location with the value produced by the
   /// chain, then uploads it. Success closes the dialog with OK.
   /// </summary>
   private void SaveConfiguration(string roleLocation)
   {
      ResourceSet configuration = EditedConfiguration;
      configuration.Location = roleLocation;

      UploadTask uploadTask = new UploadTask(bucketName, configuration);
      uploadTask.a += OnConfigurationSaved;
      Processor.h(uploadTask);
   }

   private void OnConfigurationSaved(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnConfigurationSaved), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
   }

   /// <summary>
   /// Runs when OK is pressed with the checkbox cleared. After a successful delete, the user is
   /// asked whether to also remove the object named by currentConfiguration.LastSegment. Answering
   /// No closes the dialog at once.
   /// </summary>
   private void DeleteConfiguration()
   {
      PingTask3 deleteTask = new PingTask3(bucketName);
      deleteTask.a += OnConfigurationDeleted;
      Processor.h(deleteTask);
   }

   private void OnConfigurationDeleted(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnConfigurationDeleted), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      StringBuilder message = new StringBuilder();
      message.AppendFormat(StringTable.a(58897), bucketName);
      message.AppendFormat(StringTable.a(58973), currentConfiguration.LastSegment);
      message.Append(StringTable.a(58783));

      DialogResult answer = MessageBox.Show(message.ToString(), StringTable.a(58853), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if(answer == System.Windows.Forms.DialogResult.Yes)
      {
         ListRolePolicies();
         return;
      }

      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
   }

   private void ListRolePolicies()
   {
      lk listTask = new lk(currentConfiguration.LastSegment);
      listTask.a += OnRolePoliciesListed;
      Processor.h(listTask);
   }

   private void OnRolePoliciesListed(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnRolePoliciesListed), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      // Each listed policy name gets an ln task handed to AccountController.d. No handler is
      // attached to these tasks, and DeleteRole is started right after the loop.
      foreach(string policyName in (task as lk).b)
      {
         lg rolePolicy = new lg(currentConfiguration.LastSegment, policyName, null);
         ln deletePolicyTask = new ln(rolePolicy);
         AccountController.d(deletePolicyTask);
      }

      DeleteRole();
   }

   private void DeleteRole()
   {
      lj deleteTask = new lj(currentConfiguration.LastSegment);
      deleteTask.a += OnRoleDeleted;
      Processor.h(deleteTask);
   }

   private void OnRoleDeleted(AsyncOperation task)
   {
      if(InvokeRequired)
      {
         BeginInvoke(new AsyncOperation.OperationHandler(OnRoleDeleted), new object[] { task });
         return;
      }

      if(task.State != TaskSucceeded)
      {
         TransferErrorReporter.ShowTransferErrorInLabel(task, statusLabel);
         return;
      }

      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
   }

   /// <summary>
   /// The form title and checkbox text are format templates filled with the bucket name. Index 0 of
   /// both the list view and the combo box holds a placeholder entry, which the other methods skip
   /// by checking for index above 0.
   /// </summary>
   protected override void InitGuiControls()
   {
      this.Text = string.Format(this.Text, bucketName);
      checkBoxEnabled.Text = string.Format(checkBoxEnabled.Text, bucketName);

      ListViewItem addItem = new ListViewItem();
      addItem.Text = StringTable.a(59010);
      // Icons 0 and 1 are the placeholder row's enabled and disabled images; 2 and 3 serve prefix
      // rows. listViewPrefixes_EnabledChanged keeps these pairs in step.
      addItem.ImageIndex = listViewPrefixes.Enabled ? 0 : 1;
      listViewPrefixes.Items.Add(addItem);
      listViewPrefixes.ContextMenuStrip = ListContextMenu;

      comboBoxTargetBucket.Items.Add(StringTable.a(58627));
      comboBoxTargetBucket.Items.AddRange(LinkHelper.pendingLinks.ToArray());
      comboBoxTargetBucket.SelectedIndex = 0;
   }

   protected override void BindToGuiEvents()
   {
      checkBoxEnabled.CheckedChanged += checkBoxEnabled_CheckedChanged;
      radioButtonAll.CheckedChanged += radioButtonAll_CheckedChanged;
      radioButtonPrefixes.CheckedChanged += radioButtonPrefixes_CheckedChanged;
      listViewPrefixes.KeyUp += listViewPrefixes_KeyUp;
      listViewPrefixes.MouseDoubleClick += listViewPrefixes_MouseDoubleClick;
      listViewPrefixes.EnabledChanged += listViewPrefixes_EnabledChanged;
      comboBoxTargetBucket.SelectedIndexChanged += comboBoxTargetBucket_SelectedIndexChanged;
      buttonAddTargetBucket.Click += buttonAddTargetBucket_Click;
      buttonOk.Click += buttonOk_Click;
      buttonCancel.Click += buttonCancel_Click;
      linkHelp.Click += linkHelp_Click;
   }

   /// <summary>
   /// enable is false while a background task runs. The section controls are on only when the
   /// checkbox is checked and enable is true, and the list additionally needs the prefixes radio.
   /// </summary>
   private void UpdateControlsEnabled(bool enable)
   {
      bool enabled = checkBoxEnabled.Checked && enable;

      // Replaces the Indeterminate state set in the designer with a plain check once the box is
      // checked.
      if(checkBoxEnabled.Checked)
         checkBoxEnabled.CheckState = CheckState.Checked;

      textBoxInfo.Enabled = enabled;
      labelSourceRegion.Enabled = enabled;
      textBoxSourceRegion.Enabled = enabled;
      labelSourceRegionNote.Enabled = enabled;
      radioButtonAll.Enabled = enabled;
      radioButtonPrefixes.Enabled = enabled;
      listViewPrefixes.Enabled = enabled && radioButtonPrefixes.Checked;
      labelTargetBucket.Enabled = enabled;
      comboBoxTargetBucket.Enabled = enabled;
      buttonAddTargetBucket.Enabled = enabled;
      labelTargetBucketNote.Enabled = enabled;
      labelTargetRegion.Enabled = enabled;
      textBoxTargetRegion.Enabled = enabled;
      labelTargetRegionNote.Enabled = enabled;

      UpdateOkButton(enable);
   }

   /// <summary>
   /// OK stays off until a configuration has loaded. For a configuration with values, != is
   /// evaluated before &amp; and compares it with the edited one. For one without values, the
   /// checkbox must be checked. When checked, prefix mode needs at least one row beyond the
   /// placeholder (Count above 1), and a target other than index 0 must be selected.
   /// </summary>
   private void UpdateOkButton(bool enable)
   {
      bool enabled = enable;

      if(currentConfiguration == null)
         enabled = false;
      else if(currentConfiguration.HasValues)
         enabled = enabled & currentConfiguration != EditedConfiguration;
      else
         enabled &= checkBoxEnabled.Checked;

      if(checkBoxEnabled.Checked)
      {
         if(radioButtonPrefixes.Checked)
            enabled &= listViewPrefixes.Items.Count > 1;

         enabled &= comboBoxTargetBucket.SelectedIndex > 0;
      }

      buttonOk.Enabled = enabled;
   }

   /// <summary>
   /// Called with true while a task runs. It hides nothing except by disabling: the checkbox and
   /// all dependent controls are disabled and the loader image is shown, and false reverses this.
   /// </summary>
   protected override void EnableGuiControlsAndShowAnimation(bool _animation)
   {
      checkBoxEnabled.Enabled = !_animation;
      UpdateControlsEnabled(!_animation);
      UpdateOkButton(!_animation);
      pictureBoxLoader.Visible = _animation;
   }

   protected override void UpdateStatusBar(string text)
   {
      statusLabel.Text = text;
   }

   /// <summary>
   /// The icon is chosen from the list's current enabled state so that new rows match the existing
   /// ones.
   /// </summary>
   private void AddPrefixItem(string prefix)
   {
      ListViewItem item = new ListViewItem(prefix);
      item.ImageIndex = listViewPrefixes.Enabled ? 2 : 3;
      listViewPrefixes.Items.Add(item);
   }

   /// <summary>
   /// The dialog starts from the bucket name with no value. An empty result is ignored; otherwise
   /// it is appended as given, even if the list already contains it.
   /// </summary>
   private void AddPrefix()
   {
      ConnectionDialog dialog = new ConnectionDialog(new NameValuePair(bucketName, null), false);
      dialog.abc = false;

      if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
         return;

      NameValuePair pair = new NameValuePair(dialog.br_);
      if(!string.IsNullOrEmpty(pair.Value))
         AddPrefixItem(pair.Value);

      UpdateOkButton(true);
   }

   /// <summary>
   /// The placeholder row at index 0 is never removed, even when selected.
   /// </summary>
   private void DeletePrefixes()
   {
      if(!listViewPrefixes.InfoDismissed)
         return;

      foreach(ListViewItem item in listViewPrefixes.SelectedItems)
      {
         if(item.Index > 0)
            item.Remove();
      }

      UpdateOkButton(true);
   }

   /// <summary>
   /// Only the first selected item is edited, and the placeholder row is left alone. An empty value
   /// from the dialog keeps the old text.
   /// </summary>
   private void EditPrefix()
   {
      if(!listViewPrefixes.DirectoryOpened)
         return;

      ListViewItem item = listViewPrefixes.SelectedItems[0];
      if(item.Index <= 0)
         return;

      ConnectionDialog dialog = new ConnectionDialog(new NameValuePair(bucketName, item.Text), false);
      dialog.abc = false;

      if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
         return;

      NameValuePair pair = new NameValuePair(dialog.br_);
      if(!string.IsNullOrEmpty(pair.Value))
         item.Text = pair.Value;

      UpdateOkButton(true);
   }

   protected override void Dispose(bool disposing)
   {
      if(disposing && (components != null))
         components.Dispose();

      base.Dispose(disposing);
   }

#region Windows Form Designer generated code
   /// <summary>
   /// Designer layout. checkBoxEnabled starts Checked in the Indeterminate state and radioButtonAll
   /// starts checked. Both the form Text and the checkbox Text are templates that InitGuiControls
   /// formats.
   /// </summary>
   private void InitializeComponent()
   {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemListForm));
      this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
      this.labelDescription = new System.Windows.Forms.Label();
      this.labelTitle = new System.Windows.Forms.Label();
      this.separator = new BorderedUserControl();
      this.pictureBoxLoader = new System.Windows.Forms.PictureBox();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.buttonOk = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.linkHelp = new HoverLinkLabel();
      this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
      this.textBoxInfo = new FlatTextBox();
      this.textBoxSourceRegion = new System.Windows.Forms.TextBox();
      this.labelSourceRegion = new System.Windows.Forms.Label();
      this.labelSourceRegionNote = new System.Windows.Forms.Label();
      this.radioButtonAll = new System.Windows.Forms.RadioButton();
      this.radioButtonPrefixes = new System.Windows.Forms.RadioButton();
      this.listViewPrefixes = new FileListView();
      this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
      this.labelTargetRegion = new System.Windows.Forms.Label();
      this.comboBoxTargetBucket = new System.Windows.Forms.ComboBox();
      this.labelTargetBucket = new System.Windows.Forms.Label();
      this.labelTargetBucketNote = new System.Windows.Forms.Label();
      this.buttonAddTargetBucket = new System.Windows.Forms.Button();
      this.labelTargetRegionNote = new System.Windows.Forms.Label();
      this.textBoxTargetRegion = new System.Windows.Forms.TextBox();
      this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoader)).BeginInit();
      this.statusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // pictureBoxLogo
      // 
      this.pictureBoxLogo.Image = s3browser_win32.Properties.Resources.cl;
      this.pictureBoxLogo.Location = new System.Drawing.Point(16, 15);
      this.pictureBoxLogo.Margin = new System.Windows.Forms.Padding(4);
      this.pictureBoxLogo.Name = StringTable.a(56788);
      this.pictureBoxLogo.Size = new System.Drawing.Size(48, 48);
      this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBoxLogo.TabIndex = 0;
      this.pictureBoxLogo.TabStop = false;
      // 
      // labelDescription
      // 
      this.labelDescription.AutoSize = true;
      this.labelDescription.Location = new System.Drawing.Point(79, 47);
      this.labelDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.labelDescription.Name = StringTable.a(56864);
      this.labelDescription.Size = new System.Drawing.Size(511, 16);
      this.labelDescription.TabIndex = 4;
      this.labelDescription.Text = StringTable.a(59877);
      // 
      // labelTitle
      // 
      this.labelTitle.AutoSize = true;
      this.labelTitle.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelTitle.Location = new System.Drawing.Point(79, 15);
      this.labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.labelTitle.Name = StringTable.a(55453);
      this.labelTitle.Size = new System.Drawing.Size(186, 16);
      this.labelTitle.TabIndex = 14;
      this.labelTitle.Text = StringTable.a(58491);
      // 
      // separator
      // 
      this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
         | System.Windows.Forms.AnchorStyles.Right)));
      this.separator.Location = new System.Drawing.Point(16, 81);
      this.separator.Name = StringTable.a(55364);
      this.separator.Size = new System.Drawing.Size(570, 2);
      this.separator.TabIndex = 35;
      this.separator.TabStop = false;
      // 
      // pictureBoxLoader
      // 
      this.pictureBoxLoader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.pictureBoxLoader.Image = s3browser_win32.Properties.Resources.ik;
      this.pictureBoxLoader.Location = new System.Drawing.Point(346, 587);
      this.pictureBoxLoader.Name = StringTable.a(55600);
      this.pictureBoxLoader.Size = new System.Drawing.Size(25, 25);
      this.pictureBoxLoader.TabIndex = 39;
      this.pictureBoxLoader.TabStop = false;
      this.pictureBoxLoader.Visible = false;
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.statusLabel});
      this.statusStrip.Location = new System.Drawing.Point(0, 630);
      this.statusStrip.Name = StringTable.a(55571);
      this.statusStrip.Size = new System.Drawing.Size(599, 22);
      this.statusStrip.TabIndex = 42;
      this.statusStrip.Text = StringTable.a(55571);
      // 
      // statusLabel
      // 
      this.statusLabel.Name = StringTable.a(55598);
      this.statusLabel.Size = new System.Drawing.Size(584, 17);
      this.statusLabel.Spring = true;
      this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // buttonOk
      // 
      this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOk.Image = s3browser_win32.Properties.Resources.gj;
      this.buttonOk.Location = new System.Drawing.Point(378, 581);
      this.buttonOk.Margin = new System.Windows.Forms.Padding(4);
      this.buttonOk.Name = StringTable.a(63936);
      this.buttonOk.Size = new System.Drawing.Size(100, 36);
      this.buttonOk.TabIndex = 44;
      this.buttonOk.Text = StringTable.a(63966);
      this.buttonOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonOk.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.Image = s3browser_win32.Properties.Resources.ao;
      this.buttonCancel.Location = new System.Drawing.Point(486, 581);
      this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
      this.buttonCancel.Name = StringTable.a(55756);
      this.buttonCancel.Size = new System.Drawing.Size(100, 36);
      this.buttonCancel.TabIndex = 45;
      this.buttonCancel.Text = StringTable.a(55363);
      this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // linkHelp
      // 
      this.linkHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.linkHelp.AutoSize = true;
      this.linkHelp.Location = new System.Drawing.Point(550, 9);
      this.linkHelp.Name = StringTable.a(55779);
      this.linkHelp.Size = new System.Drawing.Size(37, 16);
      this.linkHelp.TabIndex = 49;
      ((System.Windows.Forms.Label)this.linkHelp).TabStop = true;
      this.linkHelp.Text = StringTable.a(60278);
      // 
      // checkBoxEnabled
      // 
      this.checkBoxEnabled.AutoSize = true;
      this.checkBoxEnabled.Checked = true;
      this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Indeterminate;
      this.checkBoxEnabled.Location = new System.Drawing.Point(16, 97);
      this.checkBoxEnabled.Name = StringTable.a(58401);
      this.checkBoxEnabled.Size = new System.Drawing.Size(294, 20);
      this.checkBoxEnabled.TabIndex = 53;
      this.checkBoxEnabled.Text = StringTable.a(58442);
      this.checkBoxEnabled.UseVisualStyleBackColor = true;
      // 
      // textBoxInfo
      // 
      this.textBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
         | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxInfo.BackColor = System.Drawing.SystemColors.Control;
      this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBoxInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.textBoxInfo.Location = new System.Drawing.Point(28, 121);
      this.textBoxInfo.Multiline = true;
      this.textBoxInfo.Name = StringTable.a(58719);
      this.textBoxInfo.ReadOnly = true;
      this.textBoxInfo.Size = new System.Drawing.Size(550, 46);
      this.textBoxInfo.TabIndex = 56;
      this.textBoxInfo.TabStop = false;
      this.textBoxInfo.Text = StringTable.a(58724);
      // 
      // textBoxSourceRegion
      // 
      this.textBoxSourceRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
         | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxSourceRegion.Location = new System.Drawing.Point(33, 196);
      this.textBoxSourceRegion.Name = StringTable.a(58392);
      this.textBoxSourceRegion.ReadOnly = true;
      this.textBoxSourceRegion.Size = new System.Drawing.Size(554, 22);
      this.textBoxSourceRegion.TabIndex = 58;
      // 
      // labelSourceRegion
      // 
      this.labelSourceRegion.AutoSize = true;
      this.labelSourceRegion.ForeColor = System.Drawing.SystemColors.ControlText;
      this.labelSourceRegion.Location = new System.Drawing.Point(13, 170);
      this.labelSourceRegion.Name = StringTable.a(58669);
      this.labelSourceRegion.Size = new System.Drawing.Size(138, 16);
      this.labelSourceRegion.TabIndex = 57;
      this.labelSourceRegion.Text = StringTable.a(58677);
      // 
      // labelSourceRegionNote
      // 
      this.labelSourceRegionNote.AutoSize = true;
      this.labelSourceRegionNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.labelSourceRegionNote.Location = new System.Drawing.Point(30, 226);
      this.labelSourceRegionNote.Name = StringTable.a(59988);
      this.labelSourceRegionNote.Size = new System.Drawing.Size(418, 16);
      this.labelSourceRegionNote.TabIndex = 59;
      this.labelSourceRegionNote.Text = StringTable.a(60041);
      // 
      // radioButtonAll
      // 
      this.radioButtonAll.AutoSize = true;
      this.radioButtonAll.Checked = true;
      this.radioButtonAll.Location = new System.Drawing.Point(16, 264);
      this.radioButtonAll.Name = StringTable.a(60016);
      this.radioButtonAll.Size = new System.Drawing.Size(163, 20);
      this.radioButtonAll.TabIndex = 60;
      this.radioButtonAll.TabStop = true;
      this.radioButtonAll.Text = StringTable.a(59806);
      this.radioButtonAll.UseVisualStyleBackColor = true;
      // 
      // radioButtonPrefixes
      // 
      this.radioButtonPrefixes.AutoSize = true;
      this.radioButtonPrefixes.Location = new System.Drawing.Point(16, 290);
      this.radioButtonPrefixes.Name = StringTable.a(60402);
      this.radioButtonPrefixes.Size = new System.Drawing.Size(183, 20);
      this.radioButtonPrefixes.TabIndex = 61;
      this.radioButtonPrefixes.Text = StringTable.a(60189);
      this.radioButtonPrefixes.UseVisualStyleBackColor = true;
      // 
      // listViewPrefixes
      // 
      this.listViewPrefixes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
         | System.Windows.Forms.AnchorStyles.Left) 
         | System.Windows.Forms.AnchorStyles.Right)));
      this.listViewPrefixes.FullRowSelect = true;
      this.listViewPrefixes.GridLines = true;
      this.listViewPrefixes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.listViewPrefixes.HideSelection = false;
      this.listViewPrefixes.LargeImageList = this.imageListLarge;
      this.listViewPrefixes.Location = new System.Drawing.Point(16, 316);
      this.listViewPrefixes.Name = StringTable.a(59721);
      this.listViewPrefixes.ShowItemToolTips = true;
      this.listViewPrefixes.Size = new System.Drawing.Size(571, 66);
      this.listViewPrefixes.SmallImageList = this.imageListSmall;
      this.listViewPrefixes.TabIndex = 62;
      this.listViewPrefixes.UseCompatibleStateImageBehavior = false;
      // 
      // imageListLarge
      // 
      this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.a(59716))));
      this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListLarge.Images.SetKeyName(0, StringTable.a(59751));
      this.imageListLarge.Images.SetKeyName(1, StringTable.a(60290));
      this.imageListLarge.Images.SetKeyName(2, StringTable.a(60331));
      this.imageListLarge.Images.SetKeyName(3, StringTable.a(60325));
      // 
      // labelTargetRegion
      // 
      this.labelTargetRegion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.labelTargetRegion.AutoSize = true;
      this.labelTargetRegion.Location = new System.Drawing.Point(13, 488);
      this.labelTargetRegion.Name = StringTable.a(60362);
      this.labelTargetRegion.Size = new System.Drawing.Size(162, 16);
      this.labelTargetRegion.TabIndex = 67;
      this.labelTargetRegion.Text = StringTable.a(60373);
      // 
      // comboBoxTargetBucket
      // 
      this.comboBoxTargetBucket.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
         | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxTargetBucket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxTargetBucket.FormattingEnabled = true;
      this.comboBoxTargetBucket.Location = new System.Drawing.Point(33, 424);
      this.comboBoxTargetBucket.Name = StringTable.a(59814);
      this.comboBoxTargetBucket.Size = new System.Drawing.Size(515, 24);
      this.comboBoxTargetBucket.TabIndex = 65;
      // 
      // labelTargetBucket
      // 
      this.labelTargetBucket.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.labelTargetBucket.AutoSize = true;
      this.labelTargetBucket.Location = new System.Drawing.Point(13, 398);
      this.labelTargetBucket.Name = StringTable.a(59848);
      this.labelTargetBucket.Size = new System.Drawing.Size(121, 16);
      this.labelTargetBucket.TabIndex = 64;
      this.labelTargetBucket.Text = StringTable.a(59857);
      // 
      // labelTargetBucketNote
      // 
      this.labelTargetBucketNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.labelTargetBucketNote.AutoSize = true;
      this.labelTargetBucketNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.labelTargetBucketNote.Location = new System.Drawing.Point(30, 454);
      this.labelTargetBucketNote.Name = StringTable.a(59546);
      this.labelTargetBucketNote.Size = new System.Drawing.Size(505, 16);
      this.labelTargetBucketNote.TabIndex = 63;
      this.labelTargetBucketNote.Text = StringTable.a(59559);
      // 
      // buttonAddTargetBucket
      // 
      this.buttonAddTargetBucket.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonAddTargetBucket.Image = s3browser_win32.Properties.Resources.h;
      this.buttonAddTargetBucket.Location = new System.Drawing.Point(557, 421);
      this.buttonAddTargetBucket.Margin = new System.Windows.Forms.Padding(4);
      this.buttonAddTargetBucket.Name = StringTable.a(59938);
      this.buttonAddTargetBucket.Size = new System.Drawing.Size(30, 30);
      this.buttonAddTargetBucket.TabIndex = 69;
      this.buttonAddTargetBucket.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonAddTargetBucket.UseVisualStyleBackColor = true;
      // 
      // labelTargetRegionNote
      // 
      this.labelTargetRegionNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.labelTargetRegionNote.AutoSize = true;
      this.labelTargetRegionNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.labelTargetRegionNote.Location = new System.Drawing.Point(30, 544);
      this.labelTargetRegionNote.Name = StringTable.a(59957);
      this.labelTargetRegionNote.Size = new System.Drawing.Size(418, 16);
      this.labelTargetRegionNote.TabIndex = 71;
      this.labelTargetRegionNote.Text = StringTable.a(60041);
      // 
      // textBoxTargetRegion
      // 
      this.textBoxTargetRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
         | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxTargetRegion.Location = new System.Drawing.Point(33, 514);
      this.textBoxTargetRegion.Name = StringTable.a(60108);
      this.textBoxTargetRegion.ReadOnly = true;
      this.textBoxTargetRegion.Size = new System.Drawing.Size(554, 22);
      this.textBoxTargetRegion.TabIndex = 70;
      // 
      // imageListSmall
      // 
      this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.a(60136))));
      this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListSmall.Images.SetKeyName(0, StringTable.a(59915));
      this.imageListSmall.Images.SetKeyName(1, StringTable.a(59929));
      this.imageListSmall.Images.SetKeyName(2, StringTable.a(64410));
      this.imageListSmall.Images.SetKeyName(3, StringTable.a(59765));
      // 
      // ItemListForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(599, 652);
      this.Controls.Add(this.labelTargetRegionNote);
      this.Controls.Add(this.textBoxTargetRegion);
      this.Controls.Add(this.buttonAddTargetBucket);
      this.Controls.Add(this.labelTargetRegion);
      this.Controls.Add(this.comboBoxTargetBucket);
      this.Controls.Add(this.labelTargetBucket);
      this.Controls.Add(this.labelTargetBucketNote);
      this.Controls.Add(this.listViewPrefixes);
      this.Controls.Add(this.radioButtonPrefixes);
      this.Controls.Add(this.radioButtonAll);
      this.Controls.Add(this.labelSourceRegionNote);
      this.Controls.Add(this.textBoxSourceRegion);
      this.Controls.Add(this.labelSourceRegion);
      this.Controls.Add(this.textBoxInfo);
      this.Controls.Add(this.checkBoxEnabled);
      this.Controls.Add(this.linkHelp);
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.pictureBoxLoader);
      this.Controls.Add(this.separator);
      this.Controls.Add(this.labelTitle);
      this.Controls.Add(this.labelDescription);
      this.Controls.Add(this.pictureBoxLogo);
      this.Font = new System.Drawing.Font(StringTable.a(44661), 9.75F);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = StringTable.a(60218);
      StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = StringTable.a(60236);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoader)).EndInit();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

   }
#endregion

   #region Event methods
   private void menuItemAdd_Click(object sender, EventArgs e)
   {
      AddPrefix();
   }

   private void menuItemEdit_Click(object sender, EventArgs e)
   {
      EditPrefix();
   }

   private void menuItemDelete_Click(object sender, EventArgs e)
   {
      DeletePrefixes();
   }

   private void menuItemLayoutLargeIcon_Click(object sender, EventArgs e)
   {
      listViewPrefixes.View = System.Windows.Forms.View.LargeIcon;
   }

   private void menuItemLayoutList_Click(object sender, EventArgs e)
   {
      listViewPrefixes.View = System.Windows.Forms.View.List;
   }

   private void menuItemLayoutSmallIcon_Click(object sender, EventArgs e)
   {
      listViewPrefixes.View = System.Windows.Forms.View.SmallIcon;
   }

   private void menuItemLayoutTile_Click(object sender, EventArgs e)
   {
      listViewPrefixes.View = System.Windows.Forms.View.Tile;
   }

   /// <summary>
   /// Both loads start together, and their handlers do not depend on each other.
   /// </summary>
   private void Form_Shown(object sender, EventArgs e)
   {
      LoadSourceRegion();
      LoadConfiguration();
   }

   private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
   {
      UpdateControlsEnabled(true);
   }

   /// <summary>
   /// Both radio handlers run on every change of the pair. Each sets the list's enabled state from
   /// the prefixes radio, which in turn swaps the row icons through EnabledChanged.
   /// </summary>
   private void radioButtonAll_CheckedChanged(object sender, EventArgs e)
   {
      listViewPrefixes.Enabled = radioButtonPrefixes.Checked;
      UpdateOkButton(true);
   }

   private void radioButtonPrefixes_CheckedChanged(object sender, EventArgs e)
   {
      listViewPrefixes.Enabled = radioButtonPrefixes.Checked;
      UpdateOkButton(true);
   }

   /// <summary>
   /// Insert adds, Delete removes the selection, and F2 edits the first selected row; the same
   /// guards apply as for the context menu.
   /// </summary>
   private void listViewPrefixes_KeyUp(object sender, KeyEventArgs e)
   {
      switch(e.KeyCode)
      {
         case Keys.Insert:
            AddPrefix();
            break;

         case Keys.Delete:
            DeletePrefixes();
            break;

         case Keys.F2:
            EditPrefix();
            break;
      }
   }

   /// <summary>
   /// Double-clicking the placeholder row adds a prefix, while double-clicking any other row edits
   /// it.
   /// </summary>
   private void listViewPrefixes_MouseDoubleClick(object sender, MouseEventArgs e)
   {
      if(!listViewPrefixes.InfoDismissed)
         return;

      ListViewItem item = listViewPrefixes.SelectedItems[0];
      if(item.Index > 0)
         EditPrefix();
      else
         AddPrefix();
   }

   private void listViewPrefixes_EnabledChanged(object sender, EventArgs e)
   {
      foreach(ListViewItem item in listViewPrefixes.Items)
      {
         if(item.Index > 0)
            item.ImageIndex = listViewPrefixes.Enabled ? 2 : 3;
         else
            item.ImageIndex = listViewPrefixes.Enabled ? 0 : 1;
      }
   }

   /// <summary>
   /// Clears the red highlight set by buttonOk_Click so the warning disappears after a new target
   /// is chosen. Choosing the placeholder (index 0) loads no region and disables OK.
   /// </summary>
   private void comboBoxTargetBucket_SelectedIndexChanged(object sender, EventArgs e)
   {
      if(comboBoxTargetBucket.SelectedIndex > 0)
         LoadTargetRegion(comboBoxTargetBucket.Text);

      labelSourceRegionNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      labelTargetRegionNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      UpdateOkButton(comboBoxTargetBucket.SelectedIndex > 0);
   }

   private void buttonAddTargetBucket_Click(object sender, EventArgs e)
   {
      ServerAddressDialog dialog = new ServerAddressDialog();
      if(dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
         return;

      // Setting Text selects the newly added entry, which raises SelectedIndexChanged and starts
      // loading that bucket's region.
      comboBoxTargetBucket.Items.Add(dialog.InputText);
      comboBoxTargetBucket.Text = dialog.InputText;
   }

   private void buttonOk_Click(object sender, EventArgs e)
   {
      // string == compares values, so identical region strings stop here and both notes turn red.
      // Two null regions also compare equal.
      if(sourceRegion == targetRegion)
      {
         labelSourceRegionNote.ForeColor = System.Drawing.Color.Red;
         labelTargetRegionNote.ForeColor = System.Drawing.Color.Red;
         return;
      }

      // Checked starts the save chain at the source check; unchecked deletes the stored
      // configuration instead.
      if(checkBoxEnabled.Checked)
      {
         CheckSourceVersioning();
         return;
      }

      DeleteConfiguration();
   }

   private void buttonCancel_Click(object sender, EventArgs e)
   {
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
      Close();
   }

   /// <summary>
   /// Opens help at Endpoints.SupportChatUrl through HelpLauncher.
   /// </summary>
   private static void linkHelp_Click(object sender, EventArgs e)
   {
      HelpLauncher.ShowHelp(Endpoints.SupportChatUrl);
   }
   #endregion
}
