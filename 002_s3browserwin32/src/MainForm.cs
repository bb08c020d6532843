/*
 * Shows the stored archive rules in a checkable list, lets the user add, edit or remove them
 * through a SettingsForm dialog, and writes them back through RuleStore only when OK is pressed.
 * Each list item carries its ArchiveRule in Tag, and UpdateItem rebuilds the item's visible text
 * from that rule, so Tag is the single place the rule lives while the form is open. Cancel closes
 * without calling RuleStore.Save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public partial class MainForm : BaseForm {
    public MainForm() : base(new Size(640, 480))
    {
        // Controls must exist before size restoring, event wiring and item loading touch them, so
        // this runs first.
        InitializeComponent();
        RestoreSizeAndPosition();
        WireEvents();
        // Runs after WireEvents, so the list's handlers are already attached when items are added.
        LoadRules();
    }

    private void LoadRules()
    {
        foreach (ArchiveRule rule in RuleStore.Load())
        {
            AddRuleItem(rule);
        }
    }

    private void AddRule()
    {
        // A null rule asks SettingsForm for a new rule; nothing is added unless the dialog returns
        // OK.
        SettingsForm subRuleForm = new SettingsForm(null);
        if (DialogResult.OK != subRuleForm.ShowDialog())
        {
            return;
        }

        AddRuleItem(subRuleForm.Settings);
    }

    private void RemoveSelectedRules()
    {
        // Returns without changes unless the list's a flag is true.
        if (!listView_extensions.a)
            return;

        foreach (ListViewItem item in listView_extensions.SelectedItems)
        {
            // Removal only changes the list; the store is not updated until OK is pressed.
            item.Remove();
        }
    }

    private void EditSelectedRule()
    {
        if (!listView_extensions.a)
            return;

        // Only the first selected item is edited, even when several are selected.
        var item = listView_extensions.SelectedItems[0];
        var rule = item.Tag as ArchiveRule;
        var subRuleForm = new SettingsForm(rule);
        if (DialogResult.OK != subRuleForm.ShowDialog())
        {
            return;
        }

        // The edited Settings object replaces the Tag, so the rule saved on OK is the one returned
        // by the dialog.
        item.Tag = subRuleForm.Settings;
        UpdateItem(item);
    }

    private void AddRuleItem(ArchiveRule rule)
    {
        var item = new ListViewItem();
        item.Tag = rule;
        UpdateItem(item);
        listView_extensions.Items.Add(item);
    }

    private void WireEvents()
    {
        listView_extensions.SelectedIndexChanged += new EventHandler(listView_extensions_SelectedIndexChanged);
        listView_extensions.ItemChecked += new ItemCheckedEventHandler(listView_extensions_ItemChecked);
        listView_extensions.KeyUp += new KeyEventHandler(listView_extensions_KeyUp);
        listView_extensions.MouseDoubleClick += new MouseEventHandler(listView_extensions_MouseDoubleClick);
        button_add.Click += new EventHandler(button_add_Click);
        button_edit.Click += new EventHandler(button_edit_Click);
        button_remove.Click += new EventHandler(button_remove_Click);
        button_ok.Click += new EventHandler(button_ok_Click);
        button_cancel.Click += new EventHandler(button_cancel_Click);
        linkLabel_multipart.Click += new EventHandler(linkLabel_multipart_Click);
    }

    private void UpdateButtons()
    {
        // Edit and remove depend on separate list flags, so they can be enabled independently.
        button_edit.Enabled = listView_extensions.b;
        button_remove.Enabled = listView_extensions.a;
    }

    private void UpdateItem(ListViewItem item)
    {
        ArchiveRule ruleInfo = item.Tag as ArchiveRule;
        // Sub-items are cleared first so a re-edit replaces the old texts instead of appending
        // three more.
        item.SubItems.Clear();
        // An empty pattern, or one equal to StringTable.a(36361), shows the StringTable.a(6910)
        // text instead of the raw value.
        if (string.IsNullOrEmpty(ruleInfo.Pattern))
        {
            item.SubItems.Add((StringTable.a(6910)));
        }
        else
        {
            if (StringTable.a(36361) != ruleInfo.Pattern)
            {
                item.SubItems.Add(ruleInfo.Pattern);
            }
            else
            {
                item.SubItems.Add((StringTable.a(6910)));
            }
        }

        // The path pattern follows the same rule with its own placeholder text.
        if (string.IsNullOrEmpty(ruleInfo.PathPattern))
        {
            item.SubItems.Add((StringTable.a(63885)));
        }
        else
        {
            if (StringTable.a(36361) != ruleInfo.PathPattern)
            {
                item.SubItems.Add(ruleInfo.PathPattern);
            }
            else
            {
                item.SubItems.Add((StringTable.a(63885)));
            }
        }

        item.SubItems.Add(ruleInfo.Description);
        item.Checked = ruleInfo.Enabled;
    }

    private void listView_extensions_SelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateButtons();
    }

    private static void listView_extensions_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
        (e.Item.Tag as ArchiveRule).Enabled = e.Item.Checked;
        // Unchecked rules are drawn in gray text; the Enabled flag is written onto the rule object
        // itself, so it is saved on OK.
        e.Item.ForeColor = e.Item.Checked ? SystemColors.WindowText : SystemColors.GrayText;
    }

    private void listView_extensions_KeyUp(object sender, KeyEventArgs e)
    {
        if (Keys.Delete == e.KeyCode)
        {
            // PerformClick does nothing while a button is disabled, so these keys follow the same
            // enabled state as the buttons.
            button_remove.PerformClick();
        }

        if (Keys.Insert == e.KeyCode)
        {
            button_add.PerformClick();
        }

        if (Keys.F2 == e.KeyCode)
        {
            button_edit.PerformClick();
        }
    }

    private void listView_extensions_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // Calls EditSelectedRule directly rather than through the button, relying on its own
        // guard.
        EditSelectedRule();
    }

    private void button_add_Click(object sender, EventArgs e)
    {
        AddRule();
    }

    private void button_edit_Click(object sender, EventArgs e)
    {
        EditSelectedRule();
    }

    private void button_remove_Click(object sender, EventArgs e)
    {
        RemoveSelectedRules();
    }

    private void button_ok_Click(object sender, EventArgs e)
    {
        // Rules are saved in the list's current order, one per item.
        List<ArchiveRule> lst = new List<ArchiveRule>();
        foreach (ListViewItem item in listView_extensions.Items)
        {
            lst.Add(item.Tag as ArchiveRule);
        }

        RuleStore.Save(lst.ToArray());
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }

    private void button_cancel_Click(object sender, EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }

    private static void linkLabel_multipart_Click(object sender, EventArgs e)
    {
        HelpLauncher.ShowHelp(Endpoints.ApiV1Url);
    }
}
