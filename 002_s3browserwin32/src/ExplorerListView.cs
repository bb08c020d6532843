using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

sealed class ExplorerListView : FileListView
{
	#region EVENTS
	public delegate void NotifyHandler();
	public delegate void PathHandler( string _new_directory );

	public event NotifyHandler
		// Raised when the listing info was dismissed.
		InfoDismissed;
		public event PathHandler
			// Event used to notify about a request to change directory.
		DirectoryOpened;
		public event NotifyHandler
			// Notifies that a keyboard or mouse action changed the selection.
		SelectionChanged;
	#endregion EVENTS

	#region Members
	// Store the path hierarchy when navigating the bucket contents.
	private Stack _path_stack;
	// Control showing info when loading directory contents.
	private InfoPanel
		_info_panel;
	// Store filter expression applied to list view items.
	private string
		_filter;
	// Store all list view items corresponding to buckets and files, unfiltered.
	private List<ListViewItem>
		_items;
	#endregion Members
	#region Constructors
	public ExplorerListView()
	{
		_path_stack = new Stack( 8 );
		_items = new List<ListViewItem>();

		// Replace standard initialize with code not showing graphical user interface (GUI) in design mode.
		InitializeControl();

		// Control showing list view information to user.
		_info_panel = new InfoPanel();
		// The panel's dismiss is passed on as InfoDismissed for this control's subscribers.
		_info_panel.Dismissed += new InfoPanel.DismissCallback( OnInfoPanelDismissed );
		Controls.Add( _info_panel );
	}
	#endregion Constructors

	#region Public methods

	// Add items contained in buckets or sub directories.
	public void LoadFolder( DownloadTask task, Candidate query_prefix )
	{
		ListViewItem lvi = null;

		// Show count of items to be listed.
		ShowItemCount( task.he_ * task.a.Length );

		// Listing a single bucket gets a parent item.
		if ( 1 == task.a.Length )
			AddParentItem();

		// Directory left before, to be focused again.
		string
			previous = 0 < _path_stack.Count ? ( string )_path_stack.Peek() : null;

		DocumentEntry[]
			content = query_prefix.g;
		for ( int i = 0; i < content.Length; i++ )
		{
			DocumentEntry
				bhb = content[ i ];

			string
				s = bhb.StripPrefix( query_prefix.b );

			// only sub directory allowed
			if ( string.IsNullOrEmpty( s ) )
				continue;

			// Add directories and buckets normally sorted not differentiated.
			ListViewItem
				lvi_sub = new ListViewItem( s );
			lvi_sub.Tag = bhb;
			// Directory rows get empty sub items so that every row has five columns. The sorter
			// reads SubItems by column index.
			if ( bhb.HasSuffix )
			{
				lvi_sub.SubItems.Add( string.Empty );
				lvi_sub.SubItems.Add( string.Empty );
				lvi_sub.SubItems.Add( string.Empty );
				lvi_sub.SubItems.Add( string.Empty );
				lvi_sub.ImageIndex = 0;
			}
			else
			{
				lvi_sub.SubItems.Add( SizeFormatter.e( bhb.Size, false ) );
				lvi_sub.SubItems.Add( NameCache.Resolve( s ) );
				lvi_sub.SubItems.Add( bhb.Modified.ToString() );
				lvi_sub.SubItems.Add( ModeConverter.ToModeName( bhb.Kind ) );
				lvi_sub.ImageIndex = IconCache.GetIconIndex( s );
			}
			// Rows are only collected into _items here. They reach the visible Items when
			// ApplyFilter runs at the end.
			_items.Add( lvi_sub );

			// If the item is the item to Add and Focus then save it and select it later.
			if ( previous == bhb.Name )
			{
				// Leaving a directory pushed its name, so finding that name again in the parent
				// listing pops one level. The stack then stays in step with the path as the user
				// goes back up.
				_path_stack.Pop();
				lvi = lvi_sub;
			}
		}

		// Select an item to focus if any. Otherwise if any select first item.
		if ( null == lvi )
			if ( 0 < Items.Count )
				if ( LinkHelper.ApiRoot == Items[ 0 ].Text )
				{
					Items[ 0 ].Selected = true;
					Items[ 0 ].Focused = true;
					Items[ 0 ].EnsureVisible();
				}
		if ( null != lvi )
		{
			lvi.Selected = true;
			lvi.Focused = true;
			lvi.EnsureVisible();
		}

		// Restore current filter.
		ApplyFilter( _filter );
	}

	// Create a parent item to support drilling.
	private void AddParentItem()
	{
		// At the top level ClientKey is empty, and no parent entry is added.
		if ( string.IsNullOrEmpty( LinkHelper.ClientKey ) )
			return;

		// Image index 0 is the same icon that directory rows use.
		ListViewItem lvi = new ListViewItem( LinkHelper.ApiRoot, 0 );
		lvi.SubItems.Add( string.Empty );
		lvi.SubItems.Add( string.Empty );
		lvi.SubItems.Add( string.Empty );
		lvi.SubItems.Add( string.Empty );

		_items.Add( lvi );
	}

	// Remove all items from list view.
	public void ClearItems()
	{
		// Both the unfiltered store and the visible items are cleared. Otherwise the next
		// ApplyFilter would bring back stale rows.
		_items.Clear();

		Items.Clear();

		UpdateSelection();
	}

	// Select all items in list view.
	public void SelectAll()
	{
		// Suspend drawing while updating list view items.
		BeginUpdate();

		for ( int i = 0; i < Items.Count; i++ )
			Items[ i ].Selected = true;

		EndUpdate();

		UpdateSelection();
	}

	// Invert selection of items in list view.
	public void InvertSelection()
	{
		// Suspend drawing while updating list view items.
		BeginUpdate();

		for ( int i = 0; i < Items.Count; i++ )
		{
			ListViewItem
				lvi = Items[ i ];
			lvi.Selected = !lvi.Selected;
		}

		EndUpdate();

		UpdateSelection();
	}

	// Start showing listing info.
	public void ShowItemCount( int count )
	{
		_info_panel.ShowCount( count );
	}
	// Stop showing listing info.
	public void HideInfo()
	{
		_info_panel.Hide();
	}

	// Filter list view items against a regular expression.
	public void ApplyFilter( string filter )
	{
		// The filter is stored so that LoadFolder can apply it again after each listing.
		_filter = filter;

		// Suspend drawing while updating list view items.
		BeginUpdate();

		// Items is rebuilt from the unfiltered _items every time. Narrowing or clearing the filter
		// never loses entries.
		Items.Clear();

		if ( string.IsNullOrEmpty( _filter ) )
			Items.AddRange( _items.ToArray() );
		else
		{
			List<ListViewItem>
				lsc = new List<ListViewItem>();

			WildcardRegex
				regex = new WildcardRegex( _filter.ToUpper() );
			foreach ( ListViewItem lvi in _items )
			{
				// Add always parent and directories.
				if ( LinkHelper.ApiRoot == lvi.Text || ( lvi.Tag as DocumentEntry ).HasSuffix )
				{
					lsc.Add( lvi );
					continue;
				}

				// Check every item of the collection about matching the condition.
				if ( regex.IsMatch( lvi.Text.ToUpper() ) )
					lsc.Add( lvi );
			}
			Items.AddRange( lsc.ToArray() );
		}

		EndUpdate();

		UpdateSelection();
	}
	#endregion Public methods
	#region Event handlers
	// Set up list view appearance and columns.
	private void InitializeControl()
	{
		// Allow item drag and drop.
		AllowDrop = true;

		// -----

		Dock = DockStyle.Fill;
		GridLines = true;
		FullRowSelect = true;
		HideSelection = false;

		// -----

		View = View.Details;

		// -----

		SmallImageList = IconCache.Icons;

		ColumnHeader
			ch0 = new ColumnHeader(),
			ch1 = new ColumnHeader(),
			ch2 = new ColumnHeader(),
			ch3 = new ColumnHeader(),
			ch4 = new ColumnHeader();

		ch0.Name = StringTable.a( 14008 );
		ch0.Text = StringTable.a( 35332 );
		ch0.Width = 115;

		ch1.Name = StringTable.a( 14038 );
		ch1.Text = StringTable.a( 14050 );
		ch1.Width = 110;

		ch2.Name = StringTable.a( 30692 );
		ch2.Text = StringTable.a( 37205 );
		ch2.Width = 120;

		ch3.Name = StringTable.a( 50677 );
		ch3.Text = StringTable.a( 50437 );
		ch3.Width = 145;

		ch4.Name = StringTable.a( 14004 );
		ch4.Text = StringTable.a( 14020 );
		ch4.Width = 145;

		Columns.AddRange( new ColumnHeader[]
		{
			ch0,
			ch1,
			ch2,
			ch3,
			ch4
		} );

		// -----

		ShowItemToolTips = true;
		UseCompatibleStateImageBehavior = false;
	}

	// Open directory or go to parent directory.
	private void OpenItem( ListViewItem item )
	{
		if ( LinkHelper.ApiRoot == item.Text )
		{
			OpenParentDirectory();
			return;
		}

		// Only entries with a suffix are directories or buckets. Opening a file does nothing.
		if ( !( item.Tag as DocumentEntry ).HasSuffix )
			return;

		// The name is pushed before DirectoryOpened is raised, so the next LoadFolder can find
		// this entry and focus it again when the user returns to the parent.
		_path_stack.Push( ( item.Tag as DocumentEntry ).Name );

		if ( null != DirectoryOpened )
			DirectoryOpened( LinkHelper.ClientKey + item.Text );
	}

	// Request change to parent directory.
	private void OpenParentDirectory()
	{
		if ( string.IsNullOrEmpty( LinkHelper.ClientKey ) )
			return;

		string
			path = LinkHelper.ClientKey.TrimEnd( new char[] { LinkHelper.Delimiter[ 0 ] } );
		int
			index = path.LastIndexOf( LinkHelper.Delimiter );
		// An index of 0 or -1 means there is no higher level, and null is passed as the path. For
		// example, "a/b/" trims to "a/b", cuts after index 1 and gives "a/". "a/" trims to "a", finds
		// no delimiter and gives null.
		path = 0 < index ? path.Remove( index + LinkHelper.Delimiter.Length ) : null;

		if ( null != DirectoryOpened )
			DirectoryOpened( path );
	}

	// Update selection state and notify subscribers.
	private void UpdateSelection()
	{
		if ( base.InfoDismissed )
			if ( LinkHelper.ApiRoot == SelectedItems[ 0 ].Text )
				SelectedItems[ 0 ].Selected = base.DirectoryOpened;

		LinkHelper.LoadSelection( this );

		if ( null != SelectionChanged )
			SelectionChanged();
	}

	// File column clicked:	change sort order of all filtered items
	protected override void OnColumnClick( ColumnClickEventArgs e )
	{
		base.OnColumnClick( e );

		// Compose compare class...
		if ( null == ListViewItemSorter )
			ListViewItemSorter = new ColumnSorter();

		// ...and take the compare class manually to switch the active column and the sort order.
		ColumnSorter
			sorter = ListViewItemSorter as ColumnSorter;
		sorter.SortColumn = e.Column;

		// Sort runs after SortColumn is set, because setting it also changes the order.
		Sort();

		ListViewSortHelper.SetColumnSortIndicator( this, sorter.SortColumn, sorter.CurrentSortOrder );
	}

	// Doubleclick:		change active directory
	protected override void OnMouseDoubleClick( MouseEventArgs e )
	{
		base.OnMouseDoubleClick( e );

		ListViewItem item = GetItemAt( e.X, e.Y );
		if ( null != item )
			OpenItem( item );
	}

	// Handle Enter and Insert key combinations.
	protected override void OnKeyDown( KeyEventArgs e )
	{
		base.OnKeyDown( e );

		switch ( e.KeyCode )
		{
			case Keys.Enter:
				// Enter opens an item only when exactly one item is selected.
				if ( SelectedItems.Count == 1 )
					OpenItem( SelectedItems[ 0 ] );
				break;
		}

		// Command sent as Ctrl+Insert key combination.
		if ( e.Control && e.KeyCode == Keys.Insert )
			FileOperations.j();

		// Command sent as Shift+Insert key combination.
		if ( e.Shift )
			if ( e.KeyCode == Keys.Insert )
				FileOperations.k();
	}

	// Show changed selection.
	protected override void OnKeyUp( KeyEventArgs e )
	{
		base.OnKeyUp( e );

		// The selection is refreshed after key and mouse release, so subscribers see the state
		// after the change.
		UpdateSelection();
	}

	// Mouse back button opens the parent directory.
	protected override void OnMouseUp( MouseEventArgs e )
	{
		base.OnMouseUp( e );

		switch ( e.Button )
		{
			case MouseButtons.XButton1:
				// The back button only works when the parent entry is at the top, which it is only
				// below the top level.
				if ( 0 < Items.Count && LinkHelper.ApiRoot == Items[ 0 ].Text )
					OpenItem( Items[ 0 ] );
				break;
		}

		UpdateSelection();
	}

	// Check target for drag and drop.
	protected override void OnDragEnter( DragEventArgs drgevent )
	{
		base.OnDragEnter( drgevent );

		// Drops are refused while no endpoint is set, because an upload needs a target.
		drgevent.Effect = string.IsNullOrEmpty( LinkHelper.Endpoint ) ? DragDropEffects.None : ( DragDropEffects.Move | DragDropEffects.Copy );
	}

	// Drop file(s) or directory(s) into target.
	protected override void OnDragDrop( DragEventArgs drgevent )
	{
		base.OnDragDrop( drgevent );

		string[]
			files = ( string[] )drgevent.Data.GetData( DataFormats.FileDrop, false );
		// GetData gives null when the drop holds no file list. Nothing is uploaded then.
		if ( null != files && 0 < files.Length )
			FileOperations.bk( LinkHelper.Endpoint, LinkHelper.ClientKey, files );
	}

	// Display copy or move symbol.
	protected override void OnDragOver( DragEventArgs drgevent )
	{
		base.OnDragOver( drgevent );
		if ( string.IsNullOrEmpty( LinkHelper.Endpoint ) )
		{
			drgevent.Effect = DragDropEffects.None;
			return;
		}

		// Bits in KeyState: 4 is Shift, 8 is Ctrl and 1 is the left mouse button. Shift asks for a
		// move, while Ctrl or a plain drag asks for a copy, each only if the source allows it.
		if ( 4 == ( drgevent.KeyState & 4 ) && DragDropEffects.Move == ( drgevent.AllowedEffect & DragDropEffects.Move ) ) // shift
			drgevent.Effect = DragDropEffects.Move;
		else if ( 8 == ( drgevent.KeyState & 8 ) || 1 == ( drgevent.KeyState & 1 ) ) // ctrl or left mouse button
			if ( DragDropEffects.Copy == ( drgevent.AllowedEffect & DragDropEffects.Copy ) )
				drgevent.Effect = DragDropEffects.Copy;
	}
	#endregion Event handlers

	#region Help methods
	// Notify subscribers that the listing info was dismissed.
	private void OnInfoPanelDismissed()
	{
		if ( null != InfoDismissed )
			InfoDismissed();
	}
	#endregion Help methods

	#region Class: File list sorter
	// Used to sort the file list with the matching sort icon.
	private class ColumnSorter : IComparer
	{
		/// <summary>
		/// Stores a column number for a column to sort against.
		/// Set to same column as before toggles the sort order.
		/// Only set to a new value results in setting the sort order to initial value "ascending"
		/// </summary>
		private int
			sortColumn = 0;

		/// <summary>
		///  Contains a sort order for each column number.
		/// </summary>
		public Dictionary<int, SortOrder>
			sortOrders = new Dictionary<int, SortOrder>();

		/// <summary>
		/// The CompareItemSorter class 
		/// </summary>
		public ColumnSorter()
		{
			// Start with ascending sort order for all columns
			sortOrders.Add( sortColumn, SortOrder.Ascending );
		}

		public int SortColumn
		{
			get
			{
				return sortColumn;
			}
			set
			{
				// Setting the same column again flips its order, and a new column starts
				// ascending. Column 0 is already Ascending from the constructor, so the first
				// click on it gives Descending.
				sortColumn = value;
				if ( sortOrders.ContainsKey( value ) )
				{
					if ( SortOrder.Ascending == sortOrders[ value ] )
						sortOrders[ value ] = SortOrder.Descending;
					else
						sortOrders[ value ] = SortOrder.Ascending;
				}
				else
					sortOrders.Add( value, SortOrder.Ascending );
			}
		}

		private int SortSign
		{
			get
			{
				// The indexer cannot throw here, because the setter and the constructor always add
				// the current column to sortOrders.
				return SortOrder.Ascending == sortOrders[ sortColumn ] ? 1 : -1;
			}
		}
		public SortOrder CurrentSortOrder
		{
			get
			{
				return sortOrders.ContainsKey( sortColumn ) ? sortOrders[ sortColumn ] : SortOrder.Ascending;
			}
		}

		/// <summary>
		/// Order is parent entry first, then a directory ahead of a file, then the clicked column.
		/// The sign flips only the column compare, so the parent and directories stay above files
		/// in both orders.
		/// </summary>
		public int Compare( object x, object y )
		{
			// Evaluate the incoming data.
			ListViewItem
				lvi0 = x as ListViewItem,
				lvi1 = y as ListViewItem;

			// Move all buckets or parent to list view top.
			if ( LinkHelper.ApiRoot == lvi0.Text )
				return -1;
			if ( LinkHelper.ApiRoot == lvi1.Text )
				return 1;
			if ( ( lvi0.Tag as DocumentEntry ).HasSuffix )
				if ( !( lvi1.Tag as DocumentEntry ).HasSuffix )
					return -1;
			if ( ( lvi1.Tag as DocumentEntry ).HasSuffix )
				if ( !( lvi0.Tag as DocumentEntry ).HasSuffix )
					return 1;

			switch ( this.SortColumn )
			{
				// Name
				case 0:

					// also used for account and owner
				case 2:
				case 4:
					string
						an = lvi0.SubItems[ this.SortColumn ].Text,
						an2 = lvi1.SubItems[ this.SortColumn ].Text;
					return string.Compare( an, an2, true ) * this.SortSign;

				// Size
				case 1:
					// Size and Modified compare the values in the Tag, not the formatted text. So
					// "9 KB" does not sort after "10 KB".
					decimal
						pps0 = ( lvi0.Tag as DocumentEntry ).Size,
						pps1 = ( lvi1.Tag as DocumentEntry ).Size;
					return decimal.Compare( pps0, pps1 ) * this.SortSign;

				// Modified
				case 3:
					DateTime
						dt = ( lvi0.Tag as DocumentEntry ).Modified,
						dt2 = ( lvi1.Tag as DocumentEntry ).Modified;
					return DateTime.Compare( dt, dt2 ) * this.SortSign;

				// no change -> nothing to do
				default:
					return 0;
			}
		}
	}
	#endregion Class: File list sorter
	#region Control showing directory listing info
	private class InfoPanel : Panel
	{
		#region EVENTS
		public delegate void DismissCallback();
		public event DismissCallback
			Dismissed;
		#endregion EVENTS

		#region Members
		private PictureBox
			_load_symbol;
		private Label
			_load_label;
		private LinkLabel
			_finished_info;
		#endregion Members
		public InfoPanel()
		{
			// Replace standard initialized code with code suitable not showing graphical user interface (GUI) in design mode.
			Visible = false;

			_load_symbol = new PictureBox();
			_load_label = new Label();

			_finished_info = new LinkLabel();

			//
			// _load_symbol
			//
			_load_symbol.Image = s3browser_win32.Properties.Resources.im;
			_load_symbol.Size = new Size( 16, 16 );
			Controls.Add( _load_symbol );

			//
			// _load_label
			//
			_load_label.AutoSize = true;
			_load_label.Text = StringTable.a( 30704 );
			Controls.Add( _load_label );

			// Link label to hide the info.
			_finished_info.AutoSize = true;
			_finished_info.Text = StringTable.a( 55363 );
			_finished_info.Click += new EventHandler( OnFinishedInfoClick );
			Controls.Add( _finished_info );
		}

		private void UpdateBounds()
		{
			_load_symbol.Left = 4;
			_load_symbol.Top = 1;

			_load_label.Left = _load_symbol.Left + _load_symbol.Width;
			_finished_info.Left = _load_label.Left + _load_label.Width + 3;

			Size
				size = TextRenderer.MeasureText( _load_label.Text, _load_label.Font );
			Height = size.Height;

			// Item to attach this user control onto.
			ListView
				lvOwner = ( ListView )Parent;

			// ListView gives row bounds only for an existing item. When the list is empty, a
			// temporary item is added to measure the first row and then removed again. The panel
			// is thus placed over the first row. This assumes the parent is a ListView.
			if ( 0 < lvOwner.Items.Count )
				Bounds = lvOwner.Items[ 0 ].Bounds;
			else
			{
				// Prepare to fake an item.
				lvOwner.Items.Add( new ListViewItem() );

				// Move the user control rectangle.
				Bounds = lvOwner.Items[ 0 ].Bounds;

				// Remove the fake item again.
				lvOwner.Items[ 0 ].Remove();
			}
		}

		// Tell about loaded list view items total.
		public void ShowCount( int count )
		{
			// Base text.
			_load_label.Text = string.Format( StringTable.a( 30464 ) );

			// Append item count.
			if ( 0 < count )
				_load_label.Text += string.Format( StringTable.a( 30481 ), count );

			// The panel is shown before its bounds are computed, and the label text must be final
			// first, because its width places the link label.
			Show();

			UpdateBounds();
		}

		// Hide info and notify subscribers.
		private void OnFinishedInfoClick( object sender, EventArgs e )
		{
			Hide();

			if ( null != Dismissed )
				Dismissed();
		}
	}
	#endregion Control showing directory listing info
}
