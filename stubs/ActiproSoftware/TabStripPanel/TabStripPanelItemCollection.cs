// Stand-in for the commercial tab strip library (namespace ActiproSoftware.TabStripPanel), which no
// package registry serves: the ordered tabs of one strip. Every change goes through the strip, which
// keeps its selection and the shown control in step.

using System;
using System.Collections;

namespace ActiproSoftware.TabStripPanel
{
	public class TabStripPanelItemCollection : ICollection
	{
		private TabStripPanelBase m_owner;
		private ArrayList m_items = new ArrayList();

		internal TabStripPanelItemCollection(TabStripPanelBase owner)
		{
			m_owner = owner;
		}

		public TabStripPanelItem this[int index]
		{
			get { return (TabStripPanelItem)m_items[index]; }
		}

		public int Count
		{
			get { return m_items.Count; }
		}

		/// <summary>
		/// Appends the item and returns its position.
		/// </summary>
		public int Add(TabStripPanelItem item)
		{
			Insert(m_items.Count, item);
			return m_items.Count - 1;
		}

		public void Insert(int index, TabStripPanelItem item)
		{
			m_items.Insert(index, item);
			m_owner.OnItemInserted(index, item);
		}

		public int IndexOf(TabStripPanelItem item)
		{
			return m_items.IndexOf(item);
		}

		/// <summary>
		/// Removes the item; an item not in the strip is ignored.
		/// </summary>
		public void Remove(TabStripPanelItem item)
		{
			int index = m_items.IndexOf(item);
			if (index != -1)
			{
				RemoveAt(index);
			}
		}

		public void RemoveAt(int index)
		{
			TabStripPanelItem item = this[index];
			m_owner.OnItemRemoving(index, item);
			m_items.RemoveAt(index);
			m_owner.OnItemRemoved(index, item);
		}

		#region ICollection
		public void CopyTo(Array array, int index)
		{
			m_items.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
		#endregion
	}
}
