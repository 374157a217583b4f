using System;

namespace EvbeTor.SR3.Shared
{
	/// <summary>
	/// One entry of a named enumeration: the item as stored in the data files, its plural and a
	/// value (the item itself when the data gives none).
	/// </summary>
	public class EnumerationItem
	{
		private string m_item;
		private string m_plural;
		private string m_value;
		private bool m_showPlural;

		public EnumerationItem(string item, string plural, string value)
			: this(item, plural, value, false)
		{
		}

		/// <summary>
		/// With showPlural set the entry is shown by its plural, for example "Hours" after a
		/// time of 2.
		/// </summary>
		public EnumerationItem(string item, string plural, string value, bool showPlural)
		{
			m_item = item;
			m_plural = plural;
			m_value = value;
			m_showPlural = showPlural;
		}

		/// <summary>
		/// The item as it is stored in the data files, for example "Hour".
		/// </summary>
		public string Item
		{
			get
			{
				return m_item;
			}
		}

		/// <summary>
		/// The plural of the item, for example "Hours".
		/// </summary>
		public string Plural
		{
			get
			{
				return m_plural;
			}
		}

		/// <summary>
		/// The value behind the item, for example "6" for "d6" or "reach" for "Reach".
		/// </summary>
		public string Value
		{
			get
			{
				return m_value;
			}
		}

		/// <summary>
		/// The display text: the item, or its plural when the entry was made to show plurals.
		/// </summary>
		public override string ToString()
		{
			return m_showPlural ? m_plural : m_item;
		}
	}
}
