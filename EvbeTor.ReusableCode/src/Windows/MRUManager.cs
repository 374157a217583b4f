/*
 * Keeps a most-recently-used list of strings and mirrors it into the submenu of a given menu item,
 * wiring every entry to one click handler. Adding, parsing, or changing MaxCount or
 * CaseIndependent goes through PruneMRUList, which drops empty entries, trims to MaxCount and
 * rebuilds the menu. Removals and hotkey settings rebuild the menu directly. The list is stored as
 * one semicolon-joined string through CreateMRUString and ParseMRU.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace EvbeTor.ReusableCode.Windows
{
	public class MRUManager
	{
		private MenuItem m_rootItem;
		private EventHandler m_onClick;

		private bool m_caseIndependent = true;
		private int m_maxCount = 10;
		private ArrayList m_mru = new ArrayList();

		private bool m_displayHotKey = true;
		private bool m_numeric = true;

		public MRUManager( MenuItem rootItem, EventHandler onClick )
		{
			m_rootItem = rootItem;
			m_onClick = onClick;
		}

		public int MaxCount
		{
			get { return m_maxCount; }
			set
			{
				m_maxCount = value;
				PruneMRUList();
			}
		}

		public bool CaseIndependent
		{
			get { return m_caseIndependent; }
			set
			{
				m_caseIndependent = value;
				PruneMRUList();
			}
		}

		public bool DisplayHotKey
		{
			get { return m_displayHotKey; }
			set
			{
				m_displayHotKey = value;
				UpdateMRU();
			}
		}

		public bool NumericHotKey
		{
			get { return m_numeric; }
			set
			{
				m_numeric = value;
				UpdateMRU();
			}
		}

		public void AddMRUItem( string item )
		{
			// Every equal entry is removed before the insert at the front, so duplicates never
			// build up; the i-- rechecks the slot that shifted down.
			string itemCompare = m_caseIndependent?item.ToLower():item;

			for( int i=0; i<m_mru.Count; i++ ) {
				string compareTo = m_caseIndependent?m_mru[i].ToString().ToLower():m_mru[i].ToString();
				if( compareTo.Equals( itemCompare ) ) {
					m_mru.RemoveAt( i );
					i--;
				}
			}
			m_mru.Insert( 0, item );
			PruneMRUList();
		}

		public void PruneMRUList()
		{
			for( int i=0; i<m_mru.Count; i++ ) {
				if( m_mru[i].ToString().Length==0 ) {
					m_mru.RemoveAt( i );
					i--;
				}
			}
			// Trims from the end, where the oldest entries sit; a MaxCount of zero empties the
			// list.
			while( m_mru.Count>m_maxCount ) {
				m_mru.RemoveAt( m_mru.Count-1 );
			}
			UpdateMRU();
		}

		public void RemoveMRUItem( string item )
		{
			string itemCompare = m_caseIndependent?item.ToLower():item;

			for( int i=0; i<m_mru.Count; i++ ) {
				string compareTo = m_caseIndependent?m_mru[i].ToString().ToLower():m_mru[i].ToString();
				if( compareTo.Equals( itemCompare ) ) {
					m_mru.RemoveAt( i );
					i--;
				}
			}
			UpdateMRU();
		}

		public string CreateMRUString()
		{
			return String.Join( ";", (string[])m_mru.ToArray( typeof( string ) ) );
		}

		public void ParseMRU( string arrayString )
		{
			// Splitting an empty string gives one empty entry, which the prune then discards.
			m_mru = new ArrayList( arrayString.Split( ';' ) );
			PruneMRUList();
		}

		public string[] MRU
		{
			get
			{
				return (string[])m_mru.ToArray( typeof( string ) );
			}
		}

		public void UpdateMRU()
		{
			m_rootItem.MenuItems.Clear();
			string[] mruList = MRU;
			for( int i=0; i<mruList.Length; i++ ) {
				string menuText = mruList[i];
				if( m_displayHotKey ) {
					if( m_numeric ) {
						// The first nine items get &1 to &9, the tenth gets "1&0", and later ones
						// get no prefix; letter mode gives &a to &y for the first 25 items, since
						// 97 is 'a'.
						if( i<9 ) {
							menuText = "&"+(i+1).ToString()+" "+menuText;
						} else if( i==9 ) {
							menuText = "1&0 "+menuText;
						}
					} else {
						if( i<25 ) {
							menuText = "&"+((char)(i+97)).ToString()+" "+menuText;
						}
					}
				}
				m_rootItem.MenuItems.Add( menuText, m_onClick );
			}
			// Disables the root item when the list is empty, so no empty submenu shows.
			m_rootItem.Enabled = m_rootItem.MenuItems.Count>0;

		}

		/// <summary>
		/// Maps a clicked caption back to the stored entry and returns it unchanged when hotkeys
		/// are off.
		/// </summary>
		public string GetRealMenuText( string menuText )
		{
			if( !m_displayHotKey ) {
				return menuText;
			}
			// Strips the prefix up to the first space, "&1 " to "1&0 " or "&a " to "&y "; the
			// later items carry none and are returned whole.
			int pos = menuText.IndexOf( " " );
			if( pos==-1 || !( pos==2 && menuText[0]=='&' || menuText.StartsWith( "1&0 " ) ) ) {
				return menuText;
			} else {
				return menuText.Substring( pos+1 );
			}
		}

		/// <summary>
		/// Fills a combo box with the current entries in order and leaves the menu untouched.
		/// </summary>
		public void UpdateMRU( ComboBox comboBox )
		{
			comboBox.Items.Clear();
			foreach( string s in MRU ) {
				comboBox.Items.Add( s );
			}
		}

	}
}
