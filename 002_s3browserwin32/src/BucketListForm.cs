/*
 * Loads the name/value pairs for one account, lets the user add, edit and delete them in memory,
 * and sends the result back when OK is clicked. The constructor stores the account name, formats
 * the heading, binds events and restores size, and only the Shown event starts the
 * PairListFetchTask. Every task callback moves itself onto the form's thread with BeginInvoke and
 * treats a State other than 7 as a failure shown in statusLabel. The field accounts and the rows
 * of listAccounts are changed together, and rows are matched back to pairs by their Name text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows list of users accounts
/// </summary>
public partial class BucketListForm : BackgroundTaskForm {

  public BucketListForm(string accountName)
    : base(new Size(700, 525)) {
    InitializeComponent();

    // The account must be set before InitGuiControls, which fills the {0} in the label text with
    // it, so "dev" gives "Accounts settings for account dev:".
    account = accountName;
    InitGuiControls();
    BindToGuiEvents();

    RestoreSizeAndPosition();

    Shown += new EventHandler(accounts_Shown);
  }

  private void accounts_Shown(object sender, EventArgs e) {
    StartAccountsDownload();
  }

  /// <summary>
  /// Starts downloading the accounts list
  /// </summary>
  private void StartAccountsDownload() {
    // WorkerDone is attached to the task's a before the task is given to Processor.h, so it is in
    // place from the start.
    PairListFetchTask awResult = new PairListFetchTask(account);
    ((AsyncOperation)awResult).a += new AsyncOperation.OperationHandler(WorkerDone);
    base.Processor.h(awResult);
  }

  /// <summary>
  /// Done with this work.
  /// </summary>
  /// <param name="awr"></param>
  void WorkerDone(AsyncOperation awr) {
    // BeginInvoke queues this same call on the form's thread, and the early return makes the body
    // run only there.
    if (InvokeRequired) {
      BeginInvoke(new AsyncOperation.OperationHandler(WorkerDone), awr);
      return;
    }
    // After a failed fetch, accounts stays null, so AddAccount and okButton_Click return at once.
    if (awr.State != 7) {
      TransferErrorReporter.ShowTransferErrorInLabel(awr, statusLabel);
      return;
    }
    accounts = (awr as PairListFetchTask).Pairs;
    // The list is cleared first so that running this again leaves no duplicate rows.
    listAccounts.Items.Clear();
    UpdateToolsAndMenu();
    foreach (KeyValue b in accounts.Items)
      AddAccountRow(b);
    // okButton_Click uses this to tell a list the user emptied apart from one that was empty from
    // the start.
    hadAccounts = accounts.Items.Length > 0;
  }

  /// <summary>
  /// Starts saving the accounts list
  /// </summary>
  private void StartAccountsUpload(KeyValueList list) {
    BatchRequest awResult = new BatchRequest(account, list);
    awResult.a += new AsyncOperation.OperationHandler(WorkerDoneSave);
    base.Processor.h(awResult);
  }

  /// <summary>
  /// Done with this work.
  /// </summary>
  /// <param name="awr"></param>
  void WorkerDoneSave(AsyncOperation awr) {
    if (InvokeRequired) {
      BeginInvoke(new AsyncOperation.OperationHandler(WorkerDoneSave), awr);
      return;
    }
    if (awr.State != 7) {
      TransferErrorReporter.ShowTransferErrorInLabel(awr, statusLabel);
      return;
    }
    // The dialog closes only after the save reports State 7; on any other state it stays open and
    // shows the error.
    DialogResult = DialogResult.OK;
    Close();
  }

  private void StartAccountDownload() {
    HeartbeatTask awResult = new HeartbeatTask(account);
    awResult.a += new AsyncOperation.OperationHandler(WorkerDoneInfo);
    base.Processor.h(awResult);
  }

  /// <summary>
  /// Done with this work.
  /// </summary>
  /// <param name="awr"></param>
  void WorkerDoneInfo(AsyncOperation awr) {
    if (InvokeRequired) {
      BeginInvoke(new AsyncOperation.OperationHandler(WorkerDoneInfo), awr);
      return;
    }
    if (awr.State != 7) {
      TransferErrorReporter.ShowTransferErrorInLabel(awr, statusLabel);
      return;
    }
    DialogResult = DialogResult.OK;
    Close();
  }

  private void AddAccount() {
    if (accounts == null) return;
    CredentialsDialog awAddBuckets = new CredentialsDialog(null);
    if (DialogResult.OK != awAddBuckets.ShowDialog()) return;
    // The pair is added to accounts and to the grid in one step so the two stay in step.
    accounts.AddPair(awAddBuckets.CurrentCredentials);
    AddAccountRow(awAddBuckets.CurrentCredentials);
  }

  private void DeleteAccounts() {
    KeyValueList awMB = new KeyValueList();
    // The kept pairs are copied into a new list instead of removed in place. For example, with
    // pairs A, B and C and B selected, B's row is removed and accounts becomes A, C.
    List<string> awSelection = SelectedAccountNames;
    foreach (KeyValue b in accounts.Items)
    {
      if (awSelection.Contains(b.Name))
      {
        RemoveAccountRow(b);
        continue;
      }
      awMB.AddPair(b);
    }
    accounts = awMB;
  }

  private void EditAccount() {
    KeyValue awBucket = null;
    // The pair is found by comparing Name with SelectedAccountName, which is null when
    // listAccounts.DirectoryOpened is false; then no pair matches and the exception below is
    // thrown.
    foreach (KeyValue b in accounts.Items)
    {
      if (SelectedAccountName != b.Name) continue;
      awBucket = b;
      break;
    }

    if (awBucket == null) throw new InvalidOperationException("Account not found");

    CredentialsDialog awAddBuckets = new CredentialsDialog(awBucket);
    if (DialogResult.OK != awAddBuckets.ShowDialog()) return;
    // The old pair is removed and the new one added, so an edited entry moves to the end of
    // accounts and of the grid.
    accounts.RemovePair(awBucket);
    accounts.AddPair(awAddBuckets.CurrentCredentials);

    RemoveAccountRow(awBucket);
    AddAccountRow(awAddBuckets.CurrentCredentials);
  }

  #region IGUIControls

  /// <summary>
  /// Initialize GUI controls before showing a modal dialog
  /// </summary>
  protected override void InitGuiControls() {
    labelAccounts.Text = string.Format(labelAccounts.Text, account);
  }

  /// <summary>
  /// Bind to GUI events after the controls is initialized.
  /// </summary>
  protected override void BindToGuiEvents() {
    listAccounts.SelectedIndexChanged += new EventHandler(lv_SelectedIndexChanged);
    listAccounts.MouseDoubleClick += new MouseEventHandler(lvBuckets_MouseDoubleClick);
    addButton.Click += new EventHandler(
        addAccountButton_Click);
    editButton.Click += new EventHandler(
        editAccountButton_Click);
    deleteButton.Click += new EventHandler(
        deleteAccountButton_Click);
    okButton.Click += new EventHandler(
        okButton_Click);
    cancelButton.Click += new EventHandler(
        cancelButton_Click);
    linkHelp.Click += new EventHandler(linkHelp_Click);
  }

  /// <summary>
  /// Update status line.
  /// </summary>
  /// <param name="text"></param>
  protected override void UpdateStatusBar(string text) {
    statusLabel.Text = text;
  }

  /// <summary>
  /// Disables GUI controls and shows animation if animation is true, otherwise enables GUI controls and hides animation.
  /// </summary>
  /// <param name="animation">true to show animation, false to hide animation</param>
  protected override void EnableGuiControlsAndShowAnimation(bool animation) {
    // cancelButton is not disabled here, so the dialog can still be closed while a task runs.
    listAccounts.Enabled = !animation;
    deleteButton.Enabled = !animation;
    editButton.Enabled = !animation;
    addButton.Enabled = !animation;
    okButton.Enabled = !animation;
    pictureBoxAnimation.Visible = animation;
    // When controls are enabled again, the edit and delete buttons follow the current selection
    // instead of staying on.
    if (!animation) UpdateToolsAndMenu();
  }

  private void UpdateToolsAndMenu() {
    editButton.Enabled = listAccounts.DirectoryOpened;
    deleteButton.Enabled = listAccounts.InfoDismissed;
  }

  private void AddAccountRow(KeyValue a) {
    ListViewItem awRow = new ListViewItem(a.Name);
    listAccounts.Items.Add(awRow);
    awRow.SubItems.Add(a.Value);
  }


  private void RemoveAccountRow(KeyValue a) {
    foreach (ListViewItem awRow in listAccounts.Items)
    {
      // SubItems[0] holds the item's own text, which AddAccountRow set to the pair's Name; only
      // the first matching row is removed.
      if (awRow.SubItems[0].Text == a.Name) {
        listAccounts.Items.Remove(awRow);
        break;
      }
    }
  }

  #endregion IGUIControls

  #region Properties

  /// <summary>
  /// Returns the name of the selected account
  /// </summary>
  /// <returns></returns>
  private string SelectedAccountName {
    get {
      if (!listAccounts.DirectoryOpened) return null;
      // With more than one row selected, only the first selected row's name is returned.
      return listAccounts.SelectedItems[0].SubItems[0].Text;
    }
  }

  private List<string> SelectedAccountNames {
    get {
      if (!listAccounts.InfoDismissed) return null;
      List<string> awSelection = new List<string>();
      foreach (ListViewItem lvi in listAccounts.SelectedItems)
        awSelection.Add(lvi.SubItems[0].Text);
      return awSelection;
    }
  }

  #endregion Properties

  private void addAccountButton_Click(object sender, EventArgs e) {
    AddAccount();
  }


  private void lv_SelectedIndexChanged(object sender, EventArgs e) {
    UpdateToolsAndMenu();
  }

  private void lvBuckets_MouseDoubleClick(object sender, MouseEventArgs e) {
    EditAccount();
  }


  private void editAccountButton_Click(object sender, EventArgs e) {
    EditAccount();
  }

  private void deleteAccountButton_Click(object sender, EventArgs e) {
    DeleteAccounts();
  }

  private void okButton_Click(object sender, EventArgs e) {
    if (accounts == null) return;
    // If pairs remain, they are uploaded. If none remain but the fetch found some, a HeartbeatTask
    // runs. If the list was empty from the start, the dialog closes with OK and sends no request.
    if (accounts.Items.Length > 0) {
      StartAccountsUpload(accounts);
      return;
    }
    if (hadAccounts) {
      StartAccountDownload();
      return;
    }
    DialogResult = DialogResult.OK;
    Close();
  }


  private void cancelButton_Click(object sender, EventArgs e) {
    DialogResult = DialogResult.Cancel;
    Close();
  }

  private static void linkHelp_Click(object sender, EventArgs e) {
    HelpLauncher.ShowHelp(Endpoints.BlogUrl);
  }
}
