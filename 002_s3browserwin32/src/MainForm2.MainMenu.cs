/*
 * Builds the form's main menu bar in code. Each entry gets an image, a label, often a shortcut
 * text and a Click handler. The entries are grouped into drop-downs with separators, and the
 * method returns a MenuStrip holding the top-level menus. Every named menu item is stored in a
 * field of the partial class, so other parts of MainForm2 can change its Enabled, Visible or Text
 * later. Most entries are created disabled here, so turning them on is left to other code of the
 * form. BuildRecentFilesMenu runs before anything else, and FileMenu, traySeparator and
 * importSeparator are used here but not created here.
 */
using System.Windows.Forms;
using s3browser_win32.Properties;

public partial class MainForm2 : BaseForm
{
    /// <summary>
    /// The method creates the leaf items first, then the drop-downs that hold them, then the strip.
    /// Each container is filled only after its children exist, because AddRange takes the item
    /// instances themselves. Calling it a second time would build a fresh set of items and
    /// overwrite every field, so the fields would no longer point at the items of the first strip.
    /// </summary>
    private MenuStrip BuildMainMenu()
    {
        // This runs before any item is built. FileMenu is placed first on the strip at the end but
        // is not assigned in this method, so it has to hold an item by the time the strip is
        // filled.
        BuildRecentFilesMenu();

        // A disabled item is drawn greyed and raises no Click from the user, so the wired handler
        // runs only after other code sets Enabled to true. The handler here is OnAboutClicked, so
        // trace what an item does by the handler on its += line, not by the field's number.
        bucketsItem1 = new ToolStripMenuItem();
        bucketsItem1.Enabled = false;
        bucketsItem1.Image = Resources.h;
        // ShortcutKeyDisplayString only draws text beside the label and binds no key. Only items
        // given ShortcutKeys in this method react to a keystroke: bucketsItem19 (Ctrl+P),
        // toolsItem10 (Alt+O) and helpItem1 (F1).
        bucketsItem1.ShortcutKeyDisplayString = StringTable.a(13759);
        bucketsItem1.Text = StringTable.a(13744);
        bucketsItem1.Click += OnAboutClicked;

        bucketsItem2 = new ToolStripMenuItem();
        bucketsItem2.Enabled = false;
        bucketsItem2.Image = Resources.co;
        bucketsItem2.ShortcutKeyDisplayString = StringTable.a(13764);
        bucketsItem2.Text = StringTable.a(7542);
        bucketsItem2.Click += OnCopyPathClicked;

        // bucketsItem3 never has Enabled set, so it is the one top-level Buckets entry that is
        // usable as soon as the drop-down opens.
        bucketsItem3 = new ToolStripMenuItem();
        bucketsItem3.Image = Resources.gs;
        bucketsItem3.ShortcutKeyDisplayString = StringTable.a(13784);
        bucketsItem3.Text = StringTable.a(13789);
        bucketsItem3.Click += OnRefreshClicked;

        // No shortcut text is set, so the right side of this row stays blank; the same holds for
        // bucketsItem5 and bucketsItem9.
        bucketsItem4 = new ToolStripMenuItem();
        bucketsItem4.Enabled = false;
        bucketsItem4.Image = Resources.ca;
        bucketsItem4.Text = StringTable.a(13792);
        bucketsItem4.Click += OnNewConnectionClicked;

        bucketsItem5 = new ToolStripMenuItem();
        bucketsItem5.Enabled = false;
        bucketsItem5.Image = Resources.cw;
        bucketsItem5.Text = StringTable.a(13812);
        bucketsItem5.Click += OnChooseFolderClicked;

        bucketsItem6 = new ToolStripMenuItem();
        bucketsItem6.Enabled = false;
        bucketsItem6.Image = Resources.fd;
        bucketsItem6.ShortcutKeyDisplayString = StringTable.a(13596);
        bucketsItem6.Text = StringTable.a(13589);
        bucketsItem6.Click += OnToolbarRefreshClicked;

        bucketsItem7 = new ToolStripMenuItem();
        bucketsItem7.Enabled = false;
        bucketsItem7.Image = Resources.i;
        bucketsItem7.ShortcutKeyDisplayString = StringTable.a(13630);
        bucketsItem7.Text = StringTable.a(13623);
        bucketsItem7.Click += OnAddItemClicked;

        bucketsItem8 = new ToolStripMenuItem();
        bucketsItem8.Enabled = false;
        bucketsItem8.Image = Resources.ht;
        bucketsItem8.ShortcutKeyDisplayString = StringTable.a(13657);
        bucketsItem8.Text = StringTable.a(13650);
        bucketsItem8.Click += OnHelpClicked;

        bucketsItem9 = new ToolStripMenuItem();
        bucketsItem9.Enabled = false;
        bucketsItem9.Image = Resources.ac;
        bucketsItem9.Text = StringTable.a(13689);
        bucketsItem9.Click += OnSettingsClicked;

        bucketsItem10 = new ToolStripMenuItem();
        bucketsItem10.Enabled = false;
        bucketsItem10.Image = Resources.aa;
        bucketsItem10.ShortcutKeyDisplayString = StringTable.a(13441);
        bucketsItem10.Text = StringTable.a(13466);
        bucketsItem10.Click += OnUploadClicked;

        bucketsItem11 = new ToolStripMenuItem();
        bucketsItem11.Enabled = false;
        bucketsItem11.Image = Resources.fo;
        bucketsItem11.ShortcutKeyDisplayString = StringTable.a(13485);
        bucketsItem11.Text = StringTable.a(13478);
        bucketsItem11.Click += OnOptionsClicked;

        bucketsItem12 = new ToolStripMenuItem();
        bucketsItem12.Enabled = false;
        bucketsItem12.Image = Resources.cs;
        bucketsItem12.ShortcutKeyDisplayString = StringTable.a(13518);
        bucketsItem12.Text = StringTable.a(13511);
        bucketsItem12.Click += OnLogClicked;

        bucketsItem13 = new ToolStripMenuItem();
        bucketsItem13.Enabled = false;
        bucketsItem13.Image = Resources.ii;
        bucketsItem13.ShortcutKeyDisplayString = StringTable.a(13538);
        bucketsItem13.Text = StringTable.a(13565);
        bucketsItem13.Click += OnAccountClicked;

        bucketsItem14 = new ToolStripMenuItem();
        bucketsItem14.Enabled = false;
        bucketsItem14.Image = Resources.ck;
        bucketsItem14.ShortcutKeyDisplayString = StringTable.a(13338);
        bucketsItem14.Text = StringTable.a(13333);
        bucketsItem14.Click += OnAboutBoxClicked;

        bucketsItem15 = new ToolStripMenuItem();
        bucketsItem15.Enabled = false;
        bucketsItem15.Image = Resources.ge;
        bucketsItem15.ShortcutKeyDisplayString = StringTable.a(13362);
        bucketsItem15.Text = StringTable.a(13387);
        // From here on, handlers are named after their fields, while bucketsItem1 to bucketsItem14
        // use other handler names. Either way, the only link between an item and its behaviour is
        // the += line.
        bucketsItem15.Click += OnBucketsItem15Click;

        bucketsItem16 = new ToolStripMenuItem();
        bucketsItem16.Enabled = false;
        bucketsItem16.Image = Resources.cd;
        bucketsItem16.ShortcutKeyDisplayString = StringTable.a(13393);
        bucketsItem16.Text = StringTable.a(13418);
        bucketsItem16.Click += OnBucketsItem16Click;

        bucketsItem17 = new ToolStripMenuItem();
        bucketsItem17.Enabled = false;
        bucketsItem17.Image = Resources.w;
        bucketsItem17.ShortcutKeyDisplayString = StringTable.a(13427);
        bucketsItem17.Text = StringTable.a(13428);
        bucketsItem17.Click += OnBucketsItem17Click;

        bucketsItem18 = new ToolStripMenuItem();
        bucketsItem18.Enabled = false;
        bucketsItem18.Image = Resources.io;
        // This shares shortcut display index 15263 with objectsItem2 and text index 15248 with
        // objectsItem14. Display strings bind no key, so the repeat causes no key clash.
        bucketsItem18.ShortcutKeyDisplayString = StringTable.a(15263);
        bucketsItem18.Text = StringTable.a(15248);
        bucketsItem18.Click += OnBucketsItem18Click;

        // The child items are left enabled, but they stay out of reach while bucketsSubMenu1 is
        // disabled, because a disabled parent does not open its drop-down.
        bucketsSubMenu1Item1 = new ToolStripMenuItem();
        bucketsSubMenu1Item1.Text = StringTable.a(34770);
        bucketsSubMenu1Item1.Click += OnBucketsSubMenu1Item1Click;

        bucketsSubMenu1Item2 = new ToolStripMenuItem();
        bucketsSubMenu1Item2.Text = StringTable.a(34793);
        bucketsSubMenu1Item2.Click += OnBucketsSubMenu1Item2Click;

        // The parent gets no Click handler and only opens its drop-down. Its text index 15290 and
        // its image match objectsSubMenu1, but the two are separate instances with separate child
        // handlers.
        bucketsSubMenu1 = new ToolStripMenuItem();
        bucketsSubMenu1.DropDownItems.AddRange(new ToolStripItem[]
        {
            bucketsSubMenu1Item1,
            bucketsSubMenu1Item2
        });
        bucketsSubMenu1.Enabled = false;
        bucketsSubMenu1.Image = Resources.cm;
        bucketsSubMenu1.Text = StringTable.a(15290);

        bucketsSubMenu2Item1 = new ToolStripMenuItem();
        bucketsSubMenu2Item1.Text = StringTable.a(15303);
        bucketsSubMenu2Item1.Click += OnBucketsSubMenu2Item1Click;

        bucketsSubMenu2Item2 = new ToolStripMenuItem();
        bucketsSubMenu2Item2.Text = StringTable.a(15327);
        bucketsSubMenu2Item2.Click += OnBucketsSubMenu2Item2Click;

        // This follows the same pattern as bucketsSubMenu1: two enabled children under a disabled
        // parent. Its text index and image match objectsSubMenu2.
        bucketsSubMenu2 = new ToolStripMenuItem();
        bucketsSubMenu2.DropDownItems.AddRange(new ToolStripItem[]
        {
            bucketsSubMenu2Item1,
            bucketsSubMenu2Item2
        });
        bucketsSubMenu2.Enabled = false;
        bucketsSubMenu2.Image = Resources.ir;
        bucketsSubMenu2.Text = StringTable.a(15319);

        bucketsSubMenu3Item1 = new ToolStripMenuItem();
        bucketsSubMenu3Item1.Image = Resources.aq;
        bucketsSubMenu3Item1.Text = StringTable.a(15357);
        bucketsSubMenu3Item1.Click += OnBucketsSubMenu3Item1Click;

        // openMenuItem and deleteMenuItem are plain fields like their siblings, each wired to its
        // own handler. Neither sets Enabled, so they can be reached exactly when bucketsSubMenu3
        // can.
        openMenuItem = new ToolStripMenuItem();
        openMenuItem.Image = Resources.ay;
        openMenuItem.Text = StringTable.a(15176);
        openMenuItem.Click += OnOpenMenuItemClick;

        deleteMenuItem = new ToolStripMenuItem();
        deleteMenuItem.Image = Resources.bb;
        deleteMenuItem.Text = StringTable.a(15196);
        deleteMenuItem.Click += OnDeleteMenuItemClick;

        bucketsSubMenu3Item4 = new ToolStripMenuItem();
        bucketsSubMenu3Item4.Image = Resources.bf;
        bucketsSubMenu3Item4.Text = StringTable.a(15141);
        bucketsSubMenu3Item4.Click += OnBucketsSubMenu3Item4Click;

        bucketsSubMenu3 = new ToolStripMenuItem();
        bucketsSubMenu3.Enabled = false;
        bucketsSubMenu3.Image = Resources.ap;
        bucketsSubMenu3.Text = StringTable.a(15225);
        // Every list gets new separator instances. A ToolStripItem belongs to one owner collection
        // at a time, and adding an instance that is already in another menu would move it out of
        // that menu.
        bucketsSubMenu3.DropDownItems.AddRange(new ToolStripItem[]
        {
            bucketsSubMenu3Item1,
            openMenuItem,
            new ToolStripSeparator(),
            deleteMenuItem,
            new ToolStripSeparator(),
            bucketsSubMenu3Item4
        });
        // DropDownOpening fires each time this drop-down is about to be shown, which lets
        // OnBucketsSubMenu3Opening adjust the four child items before they are drawn. It can only
        // fire once bucketsSubMenu3 has been enabled.
        bucketsSubMenu3.DropDownOpening += OnBucketsSubMenu3Opening;

        bucketsItem19 = new ToolStripMenuItem();
        bucketsItem19.Enabled = false;
        bucketsItem19.Image = Resources.hk;
        // Keys values are flags, so Keys.P | Keys.Control combines the P key code with the Control
        // modifier into a single Ctrl+P shortcut. A menu shortcut fires only while its item is
        // enabled, so this one does nothing until bucketsItem19 is turned on.
        bucketsItem19.ShortcutKeys = Keys.P | Keys.Control;
        bucketsItem19.Text = StringTable.a(15135);
        bucketsItem19.Click += OnBucketsItem19Click;

        bucketsMenu = new ToolStripMenuItem();
        bucketsMenu.Text = StringTable.a(15124);
        // The drop-down shows entries in this array's order, with a separator between groups. To
        // move an entry, move it in this array; the order of the creation code above does not
        // matter. bucketsMenu itself starts enabled, so it opens even while nearly every entry in
        // it is greyed.
        bucketsMenu.DropDownItems.AddRange(new ToolStripItem[]
        {
            bucketsItem1,
            bucketsItem2,
            bucketsItem3,
            new ToolStripSeparator(),
            bucketsItem4,
            bucketsItem5,
            new ToolStripSeparator(),
            bucketsItem6,
            bucketsItem7,
            bucketsItem8,
            new ToolStripSeparator(),
            bucketsItem9,
            new ToolStripSeparator(),
            bucketsItem10,
            bucketsItem11,
            bucketsItem12,
            bucketsItem13,
            new ToolStripSeparator(),
            bucketsItem14,
            bucketsItem15,
            bucketsItem16,
            bucketsItem17,
            new ToolStripSeparator(),
            bucketsItem18,
            new ToolStripSeparator(),
            bucketsSubMenu1,
            new ToolStripSeparator(),
            bucketsSubMenu2,
            new ToolStripSeparator(),
            bucketsSubMenu3,
            new ToolStripSeparator(),
            bucketsItem19
        });

        // Several Objects entries mirror Buckets entries. objectsItem9, 10, 11, 12, 14 and 16
        // reuse the shortcut display strings of bucketsItem2, 1, 3, 6, 12 and 15 respectively.
        objectsItem1 = new ToolStripMenuItem();
        objectsItem1.Enabled = false;
        objectsItem1.Image = Resources.cu;
        objectsItem1.ShortcutKeyDisplayString = StringTable.a(15148);
        objectsItem1.Text = StringTable.a(44576);
        objectsItem1.Click += OnObjectsItem1Click;

        objectsItem2 = new ToolStripMenuItem();
        objectsItem2.Enabled = false;
        objectsItem2.Image = Resources.hv;
        objectsItem2.ShortcutKeyDisplayString = StringTable.a(15263);
        objectsItem2.Text = StringTable.a(15222);
        objectsItem2.Click += OnObjectsItem2Click;

        objectsItem3 = new ToolStripMenuItem();
        objectsItem3.Enabled = false;
        objectsItem3.Image = Resources.dr;
        objectsItem3.ShortcutKeyDisplayString = StringTable.a(14983);
        objectsItem3.Text = StringTable.a(14994);
        objectsItem3.Click += OnObjectsItem3Click;

        objectsItem4 = new ToolStripMenuItem();
        objectsItem4.Enabled = false;
        objectsItem4.Image = Resources.ci;
        objectsItem4.ShortcutKeyDisplayString = StringTable.a(15020);
        objectsItem4.Text = StringTable.a(15013);
        objectsItem4.Click += OnObjectsItem4Click;

        objectsItem5 = new ToolStripMenuItem();
        objectsItem5.Enabled = false;
        objectsItem5.Image = Resources.bz;
        objectsItem5.ShortcutKeyDisplayString = StringTable.a(56042);
        objectsItem5.Text = StringTable.a(51152);
        objectsItem5.Click += OnObjectsItem5Click;

        // Although named differently from its neighbours, refreshMenuItem is created disabled and
        // wired the same way as they are. It sits in the group right after objectsItem5.
        refreshMenuItem = new ToolStripMenuItem();
        refreshMenuItem.Enabled = false;
        refreshMenuItem.Image = Resources.gk;
        refreshMenuItem.ShortcutKeyDisplayString = StringTable.a(15033);
        refreshMenuItem.Text = StringTable.a(15026);
        refreshMenuItem.Click += OnRefreshMenuItemClick;

        objectsItem6 = new ToolStripMenuItem();
        objectsItem6.Enabled = false;
        objectsItem6.Image = Resources.ca;
        objectsItem6.ShortcutKeyDisplayString = StringTable.a(15028);
        objectsItem6.Text = StringTable.a(15047);
        objectsItem6.Click += OnObjectsItem6Click;

        objectsItem7 = new ToolStripMenuItem();
        objectsItem7.Enabled = false;
        objectsItem7.Image = Resources.fu;
        objectsItem7.ShortcutKeyDisplayString = StringTable.a(15069);
        objectsItem7.Text = StringTable.a(15080);
        objectsItem7.Click += OnObjectsItem7Click;

        objectsItem8 = new ToolStripMenuItem();
        objectsItem8.Enabled = false;
        objectsItem8.Image = Resources.cx;
        objectsItem8.ShortcutKeyDisplayString = StringTable.a(15078);
        objectsItem8.Text = StringTable.a(15099);
        objectsItem8.Click += OnObjectsItem8Click;

        objectsItem9 = new ToolStripMenuItem();
        objectsItem9.Enabled = false;
        objectsItem9.Image = Resources.co;
        objectsItem9.ShortcutKeyDisplayString = StringTable.a(13764);
        objectsItem9.Text = StringTable.a(63815);
        objectsItem9.Click += OnObjectsItem9Click;

        objectsItem10 = new ToolStripMenuItem();
        objectsItem10.Enabled = false;
        objectsItem10.Image = Resources.dk;
        objectsItem10.ShortcutKeyDisplayString = StringTable.a(13759);
        objectsItem10.Text = StringTable.a(15090);
        objectsItem10.Click += OnObjectsItem10Click;

        objectsItem11 = new ToolStripMenuItem();
        objectsItem11.Enabled = false;
        objectsItem11.Image = Resources.gs;
        objectsItem11.ShortcutKeyDisplayString = StringTable.a(13784);
        objectsItem11.Text = StringTable.a(49220);
        objectsItem11.Click += OnObjectsItem11Click;

        // trayShowMenuItem is the only top-level Objects entry created without Enabled = false, so
        // it works as soon as the menu opens.
        trayShowMenuItem = new ToolStripMenuItem();
        trayShowMenuItem.Image = Resources.fa;
        trayShowMenuItem.Text = StringTable.a(14854);
        trayShowMenuItem.Click += OnTrayShowMenuItemClick;

        // This item has the same text, display string and image as bucketsItem6. It is a separate
        // instance with its own handler, because one item cannot sit in two menus.
        objectsItem12 = new ToolStripMenuItem();
        objectsItem12.Enabled = false;
        objectsItem12.Image = Resources.fd;
        objectsItem12.ShortcutKeyDisplayString = StringTable.a(13596);
        objectsItem12.Text = StringTable.a(13589);
        objectsItem12.Click += OnObjectsItem12Click;

        objectsItem13 = new ToolStripMenuItem();
        objectsItem13.Enabled = false;
        objectsItem13.Image = Resources.bx;
        objectsItem13.ShortcutKeyDisplayString = StringTable.a(14895);
        objectsItem13.Text = StringTable.a(14880);
        objectsItem13.Click += OnObjectsItem13Click;

        objectsItem14 = new ToolStripMenuItem();
        objectsItem14.Enabled = false;
        objectsItem14.Image = Resources.io;
        objectsItem14.ShortcutKeyDisplayString = StringTable.a(13518);
        objectsItem14.Text = StringTable.a(15248);
        objectsItem14.Click += OnObjectsItem14Click;

        objectsItem15 = new ToolStripMenuItem();
        objectsItem15.Enabled = false;
        objectsItem15.Image = Resources.hh;
        objectsItem15.ShortcutKeyDisplayString = StringTable.a(14902);
        objectsItem15.Text = StringTable.a(14927);
        objectsItem15.Click += OnObjectsItem15Click;

        objectsItem16 = new ToolStripMenuItem();
        objectsItem16.Enabled = false;
        objectsItem16.Image = Resources.hi;
        objectsItem16.ShortcutKeyDisplayString = StringTable.a(13362);
        objectsItem16.Text = StringTable.a(14916);
        objectsItem16.Click += OnObjectsItem16Click;

        objectsSubMenu1Item1 = new ToolStripMenuItem();
        objectsSubMenu1Item1.Text = StringTable.a(34770);
        objectsSubMenu1Item1.Click += OnObjectsSubMenu1Item1Click;

        objectsSubMenu1Item2 = new ToolStripMenuItem();
        objectsSubMenu1Item2.Text = StringTable.a(34793);
        objectsSubMenu1Item2.Click += OnObjectsSubMenu1Item2Click;

        // Here the properties are set before the drop-down is filled, the reverse of
        // bucketsSubMenu1. For ToolStripMenuItem the order of these settings does not change the
        // result.
        objectsSubMenu1 = new ToolStripMenuItem();
        objectsSubMenu1.Enabled = false;
        objectsSubMenu1.Image = Resources.cm;
        objectsSubMenu1.Text = StringTable.a(15290);
        objectsSubMenu1.DropDownItems.AddRange(new ToolStripItem[]
        {
            objectsSubMenu1Item1,
            objectsSubMenu1Item2
        });

        objectsSubMenu2Item1 = new ToolStripMenuItem();
        objectsSubMenu2Item1.Text = StringTable.a(15303);
        objectsSubMenu2Item1.Click += OnObjectsSubMenu2Item1Click;

        objectsSubMenu2Item2 = new ToolStripMenuItem();
        objectsSubMenu2Item2.Text = StringTable.a(15327);
        objectsSubMenu2Item2.Click += OnObjectsSubMenu2Item2Click;

        objectsSubMenu2 = new ToolStripMenuItem();
        objectsSubMenu2.Enabled = false;
        objectsSubMenu2.Image = Resources.ir;
        objectsSubMenu2.Text = StringTable.a(15319);
        objectsSubMenu2.DropDownItems.AddRange(new ToolStripItem[]
        {
            objectsSubMenu2Item1,
            objectsSubMenu2Item2
        });

        // This uses the same text index 15225 and image as bucketsSubMenu3. It is created before
        // its children, and its drop-down is filled once importItem1 and importItem2 exist.
        importMenuItem = new ToolStripMenuItem();
        importMenuItem.Enabled = false;
        importMenuItem.Image = Resources.ap;
        importMenuItem.Text = StringTable.a(15225);

        // importItem2 below uses the same image and text index 15141 as bucketsSubMenu3Item4 and
        // toolsItem6. Each of the three is still its own instance with its own handler.
        importItem1 = new ToolStripMenuItem();
        importItem1.Image = Resources.bb;
        importItem1.Text = StringTable.a(14735);
        importItem1.Click += OnImportItem1Click;

        importItem2 = new ToolStripMenuItem();
        importItem2.Image = Resources.bf;
        importItem2.Text = StringTable.a(15141);
        importItem2.Click += OnImportItem2Click;

        importMenuItem.DropDownItems.AddRange(new ToolStripItem[]
        {
            importItem1,
            new ToolStripSeparator(),
            importItem2
        });
        // OnImportMenuOpening runs on every opening of this drop-down, which can only happen once
        // importMenuItem has been enabled.
        importMenuItem.DropDownOpening += OnImportMenuOpening;

        objectsSubMenu3Item1 = new ToolStripMenuItem();
        // is is a C# keyword, so the @ prefix is needed to name the Resources member called is.
        objectsSubMenu3Item1.Image = Resources.@is;
        objectsSubMenu3Item1.Text = StringTable.a(14741);
        objectsSubMenu3Item1.Click += OnObjectsSubMenu3Item1Click;

        objectsSubMenu3 = new ToolStripMenuItem();
        objectsSubMenu3.Enabled = false;
        objectsSubMenu3.Image = Resources.j;
        objectsSubMenu3.Text = StringTable.a(55175);
        // Add is used instead of AddRange because this drop-down has a single entry.
        objectsSubMenu3.DropDownItems.Add(objectsSubMenu3Item1);

        objectsItem17 = new ToolStripMenuItem();
        objectsItem17.Enabled = false;
        objectsItem17.Image = Resources.hk;
        objectsItem17.ShortcutKeyDisplayString = StringTable.a(14955);
        objectsItem17.Text = StringTable.a(15135);
        objectsItem17.Click += OnObjectsItem17Click;

        objectsMenu = new ToolStripMenuItem();
        objectsMenu.Text = StringTable.a(14965);
        // Two DropDownOpening handlers are attached: OnObjectsMenuOpening1 here, before the items
        // are added, and OnObjectsMenuOpening2 after the list. Event handlers run in subscription
        // order, so on each opening Opening1 runs first and Opening2 second. Swapping these two
        // lines swaps that order.
        objectsMenu.DropDownOpening += OnObjectsMenuOpening1;
        // traySeparator and importSeparator are fields, not created in this method, so they must
        // already hold instances for this list to build as written. Being fields, they stay
        // reachable after the list is built, unlike the anonymous separators. They sit right after
        // trayShowMenuItem and importMenuItem.
        objectsMenu.DropDownItems.AddRange(new ToolStripItem[]
        {
            objectsItem1,
            objectsItem2,
            objectsItem3,
            new ToolStripSeparator(),
            objectsItem4,
            objectsItem5,
            refreshMenuItem,
            new ToolStripSeparator(),
            objectsItem6,
            objectsItem7,
            new ToolStripSeparator(),
            objectsItem8,
            objectsItem9,
            new ToolStripSeparator(),
            objectsItem10,
            objectsItem11,
            new ToolStripSeparator(),
            trayShowMenuItem,
            traySeparator,
            objectsItem12,
            objectsItem13,
            new ToolStripSeparator(),
            objectsItem14,
            new ToolStripSeparator(),
            objectsItem15,
            objectsItem16,
            new ToolStripSeparator(),
            objectsSubMenu1,
            new ToolStripSeparator(),
            objectsSubMenu2,
            new ToolStripSeparator(),
            importMenuItem,
            importSeparator,
            objectsSubMenu3,
            new ToolStripSeparator(),
            objectsItem17
        });
        objectsMenu.DropDownOpening += OnObjectsMenuOpening2;

        toolsItem1 = new ToolStripMenuItem();
        toolsItem1.Image = Resources.ff;
        toolsItem1.Text = StringTable.a(14956);
        toolsItem1.Click += OnToolsItem1Click;

        toolsItem2 = new ToolStripMenuItem();
        toolsItem2.Image = Resources.dg;
        toolsItem2.Text = StringTable.a(14777);
        toolsItem2.Click += OnToolsItem2Click;

        toolsItem3 = new ToolStripMenuItem();
        toolsItem3.Image = Resources.br;
        toolsItem3.Text = StringTable.a(14797);
        toolsItem3.Click += OnToolsItem3Click;

        toolsItem4 = new ToolStripMenuItem();
        toolsItem4.Image = Resources.ig;
        toolsItem4.Text = StringTable.a(14824);
        toolsItem4.Click += OnToolsItem4Click;

        // toolsItem5 is the only Tools entry created disabled. It shares text index 13689 and its
        // image with bucketsItem9 but has its own handler.
        toolsItem5 = new ToolStripMenuItem();
        toolsItem5.Enabled = false;
        toolsItem5.Image = Resources.ac;
        toolsItem5.Text = StringTable.a(13689);
        toolsItem5.Click += OnToolsItem5Click;

        toolsItem6 = new ToolStripMenuItem();
        toolsItem6.Image = Resources.bf;
        toolsItem6.Text = StringTable.a(15141);
        toolsItem6.Click += OnToolsItem6Click;

        toolsItem7 = new ToolStripMenuItem();
        toolsItem7.Image = Resources.hw;
        toolsItem7.Text = StringTable.a(14833);
        toolsItem7.Click += OnToolsItem7Click;

        toolsItem8 = new ToolStripMenuItem();
        toolsItem8.Image = Resources.he;
        toolsItem8.Text = StringTable.a(14609);
        toolsItem8.Click += OnToolsItem8Click;

        toolsItem9 = new ToolStripMenuItem();
        toolsItem9.Image = Resources.cp;
        toolsItem9.Text = StringTable.a(14625);
        toolsItem9.Click += OnToolsItem9Click;

        toolsItem10 = new ToolStripMenuItem();
        toolsItem10.Image = Resources.l;
        // Alt+O acts as a real shortcut here because ShortcutKeys registers the key with the menu.
        // toolsItem10 starts enabled, so the key works from the start.
        toolsItem10.ShortcutKeys = Keys.O | Keys.Alt;
        toolsItem10.Text = StringTable.a(14643);
        toolsItem10.Click += OnToolsItem10Click;

        toolsMenu = new ToolStripMenuItem();
        toolsMenu.Text = StringTable.a(14665);
        toolsMenu.DropDownItems.AddRange(new ToolStripItem[]
        {
            toolsItem1,
            toolsItem2,
            toolsItem3,
            new ToolStripSeparator(),
            toolsItem4,
            toolsItem5,
            new ToolStripSeparator(),
            toolsItem6,
            new ToolStripSeparator(),
            toolsItem7,
            toolsItem8,
            new ToolStripSeparator(),
            toolsItem9,
            toolsItem10
        });

        helpItem1 = new ToolStripMenuItem();
        helpItem1.Image = Resources.gi;
        // F1 is bound through ShortcutKeys, so once the strip is on the form it reaches
        // OnHelpItem1Click without a drop-down being open. No Help entry sets Enabled, so the
        // whole Help drop-down is usable from the start.
        helpItem1.ShortcutKeys = Keys.F1;
        helpItem1.Text = StringTable.a(14659);
        helpItem1.Click += OnHelpItem1Click;

        helpItem2 = new ToolStripMenuItem();
        helpItem2.Image = Resources.by;
        helpItem2.Text = StringTable.a(14687);
        helpItem2.Click += OnHelpItem2Click;

        helpItem3 = new ToolStripMenuItem();
        helpItem3.Image = Resources.gd;
        helpItem3.Text = StringTable.a(14676);
        helpItem3.Click += OnHelpItem3Click;

        helpItem4 = new ToolStripMenuItem();
        helpItem4.Image = Resources.fl;
        helpItem4.Text = StringTable.a(14714);
        helpItem4.Click += OnHelpItem4Click;

        helpItem5 = new ToolStripMenuItem();
        helpItem5.Image = Resources.f;
        helpItem5.Text = StringTable.a(14474);
        helpItem5.Click += OnHelpItem5Click;

        helpItem6 = new ToolStripMenuItem();
        helpItem6.Image = Resources.hj;
        helpItem6.Text = StringTable.a(14493);
        helpItem6.Click += OnHelpItem6Click;

        helpItem7 = new ToolStripMenuItem();
        helpItem7.Image = Resources.hp;
        helpItem7.Text = StringTable.a(14503);
        helpItem7.Click += OnHelpItem7Click;

        helpItem8 = new ToolStripMenuItem();
        helpItem8.Image = Resources.c;
        helpItem8.Text = StringTable.a(14539);
        helpItem8.Click += OnHelpItem8Click;

        helpMenu = new ToolStripMenuItem();
        helpMenu.Text = StringTable.a(60278);
        helpMenu.DropDownItems.AddRange(new ToolStripItem[]
        {
            helpItem1,
            helpItem2,
            helpItem3,
            new ToolStripSeparator(),
            helpItem4,
            helpItem5,
            new ToolStripSeparator(),
            helpItem6,
            helpItem7,
            new ToolStripSeparator(),
            helpItem8
        });

        editionMenuItem = new ToolStripMenuItem();
        editionMenuItem.Text = StringTable.a(14530);
        // IsTrial is read only once, while the menu is built. If it changes later, Visible keeps
        // the old value until other code sets it again. No drop-down items are added to this
        // top-level entry, so clicking it on the bar runs OnEditionMenuItemClick directly.
        editionMenuItem.Visible = LicenseActivator.IsTrial;
        editionMenuItem.Click += OnEditionMenuItemClick;

        MenuStrip mainmenu = new MenuStrip();
        // The order on the bar follows this array: FileMenu, Buckets, Objects, Tools, the edition
        // item, then Help. When the edition item is hidden, Help follows Tools directly.
        mainmenu.Items.AddRange(new ToolStripItem[]
        {
            FileMenu,
            bucketsMenu,
            objectsMenu,
            toolsMenu,
            editionMenuItem,
            helpMenu
        });
        // Padding takes left, top, right, bottom, so the items get 3 pixels of space on the left
        // and top and 1 pixel on the right and bottom.
        mainmenu.Padding = new Padding(3, 3, 1, 1);
        // The strip is returned without being added to any control collection, so the caller must
        // place it on the form for it to appear.
        return mainmenu;
    }
}
