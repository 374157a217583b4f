using System;
using System.Xml;

namespace EvbeTor.SR3.Shared.Info
{
	/// <summary>
	/// Information on a piece of gear carried in some count: which catalogue item it is (name,
	/// book and gear type, as Gear.FindGearItem looks it up).
	/// </summary>
	public class GearInfo
	{
		private string m_name;
		private string m_book;
		private string m_gearType;

		public GearInfo(string name, string book, string gearType, string size, int count)
		{
			m_name = name;
			m_book = book;
			m_gearType = gearType;
		}

		/// <summary>
		/// The catalogue name of the gear
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
		}

		/// <summary>
		/// The book the gear comes from
		/// </summary>
		public string Book
		{
			get
			{
				return m_book;
			}
		}

		/// <summary>
		/// The gear type, such as "PersonalWeapon"
		/// </summary>
		public string GearType
		{
			get
			{
				return m_gearType;
			}
		}

		/// <summary>
		/// Makes the gear the given size; derived classes adjust their own values for the
		/// change, using the tables in the given document.
		/// </summary>
		public virtual void AdjustForSize(XmlDocument tables, string size)
		{
		}
	}
}
