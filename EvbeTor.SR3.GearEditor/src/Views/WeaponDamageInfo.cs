/*
 * Holds one damage entry of a weapon: dice count and type, modifier, subdual flag, critical range
 * and multiplier, bludgeoning, piercing and slashing types, a hand-weapon flag and a note. The
 * constructor sets the dice part, and SetCriticalInfo, SetDamageType and SetFlags fill in the
 * rest. ToString renders it as a compact line of text, and ToXml and FromXml map every field to
 * attributes of one element.
 */
using System;
using System.Xml;

namespace EvbeTor.SR3.GearEditor.Views
{
	public class WeaponDamageInfo
	{
		private int m_dc;
		private int m_dt;
		private int m_mod;
		private bool m_sub;
		private int m_cm;
		private int m_cr;
		private bool m_bludgeoning, m_piercing, m_slashing;
		private string m_desc;
		private bool m_asHandWeapon;

		public int DieCount
		{
			get
			{
				return m_dc;
			}
		}
		public int DieType
		{
			get
			{
				return m_dt;
			}
		}
		public int Modifier
		{
			get
			{
				return m_mod;
			}
		}
		public bool Subdual
		{
			get
			{
				return m_sub;
			}
		}
		public int CriticalMultiplier
		{
			get
			{
				return m_cm;
			}
		}
		public int CriticalRange
		{
			get
			{
				return m_cr;
			}
		}
		public bool Bludgeoning
		{
			get
			{
				return m_bludgeoning;
			}
		}
		public bool Piercing
		{
			get
			{
				return m_piercing;
			}
		}
		public bool Slashing
		{
			get
			{
				return m_slashing;
			}
		}
		public string Description
		{
			get
			{
				return m_desc;
			}
		}
		public bool DamageForAmmoUsedAsHandWeapon
		{
			get
			{
				return m_asHandWeapon;
			}
		}

		public WeaponDamageInfo(int dieCount, int dieType, int modifier, bool subdual, string desc)
		{
			m_dc = dieCount;
			m_dt = dieType;
			m_mod = modifier;
			m_sub = subdual;
			m_desc = desc;
		}
		/// <summary>
		/// Until this is called both values stay 0, which ToString renders as " / 0-20 x0".
		/// </summary>
		public void SetCriticalInfo(int critMultiplier, int critRange)
		{
			m_cm = critMultiplier;
			m_cr = critRange;
		}
		public void SetDamageType(bool bludgeoning, bool piercing, bool slashing)
		{
			m_bludgeoning = bludgeoning;
			m_piercing = piercing;
			m_slashing = slashing;
		}
		public void SetFlags(bool ammoUsedAsHandWeapon)
		{
			m_asHandWeapon = ammoUsedAsHandWeapon;
		}
		public override string ToString()
		{
			string ret = "";
			// A die type of 1 prints just "1", ignoring the count.
			if(m_dt == 1)
				ret += "1";
			else
				ret += m_dc +"d"+ m_dt;
			if(m_mod != 0)
			{
				// Worked example: count 2, die 6, modifier -1, range 19, multiplier 2, slashing
				// only and no note give "2d6 - 1 / 19-20 (S)".
				ret += " "+((m_mod > 0) ? "+ " : "- ");
				ret += (Math.Abs(m_mod));
			}
			// The subdual mark is appended with no space, e.g. "1d4S".
			if(m_sub)
				ret += "S";
			string critInfo = "";
			// Range 20 and multiplier 2 are left out; the " /" part appears only if either
			// differs.
			if(m_cr != 20)
				critInfo += " "+ m_cr +"-20";
			if(m_cm != 2)
				critInfo += " x" + m_cm;
			if(critInfo.Length > 0)
				ret += " /"+ critInfo;
			ret += " (";
			ret += m_bludgeoning ? "B" : "";
			ret += m_piercing ? "P" : "";
			ret += m_slashing ? "S" : "";
			ret += ")";
			if(m_asHandWeapon)
				ret += " (As Hand Weapon)";
			if(m_desc.Length > 0)
				ret += " ("+ m_desc + ")";
			return ret;
		}

		public string  ToHTML()
		{
			return ToString();
		}

		private void SaveBoolean(XmlElement node, string attrName, bool val)
		{
			// True values are written as "True"; false values remove the attribute, so absent
			// means false.
			if(val)
				node.SetAttribute(attrName, val.ToString());
			else
				node.RemoveAttribute(attrName);
		}

		public void ToXml(XmlElement node)
		{
			node.SetAttribute("dieCount", m_dc.ToString());
			node.SetAttribute("die", m_dt.ToString());
			node.SetAttribute("modifier", m_mod.ToString());
			SaveBoolean(node, "subdual", m_sub);
			node.SetAttribute("critMultiplier", m_cm.ToString());
			node.SetAttribute("critRange", m_cr.ToString());
			SaveBoolean(node, "bludgeoning", m_bludgeoning);
			SaveBoolean(node, "piercing", m_piercing);
			SaveBoolean(node, "slashing", m_slashing);
			SaveBoolean(node,"ammoAsHandWeapon", m_asHandWeapon);
			if(m_desc.Length > 0)
				node.SetAttribute("description", m_desc);
			else
				node.RemoveAttribute("description");
		}

		public void FromXml(XmlElement node)
		{
			// Int32.Parse throws FormatException for a missing numeric attribute, because
			// GetAttribute then returns an empty string.
			m_dc = Int32.Parse(node.GetAttribute("dieCount"));
			m_dt = Int32.Parse(node.GetAttribute("die"));
			m_mod = Int32.Parse(node.GetAttribute("modifier"));
			// The comparison is case-insensitive against "true", so "True" written by SaveBoolean
			// reads back as true and a missing attribute as false.
			m_sub = node.GetAttribute("subdual").ToLower().Equals((true.ToString()).ToLower());
			m_cm = Int32.Parse(node.GetAttribute("critMultiplier"));
			m_cr = Int32.Parse(node.GetAttribute("critRange"));
			m_bludgeoning = node.GetAttribute("bludgeoning").ToLower().Equals((true.ToString()).ToLower());
			m_piercing = node.GetAttribute("piercing").ToLower().Equals((true.ToString()).ToLower());
			m_slashing = node.GetAttribute("slashing").ToLower().Equals((true.ToString()).ToLower());
			m_asHandWeapon = node.GetAttribute("ammoAsHandWeapon").ToLower().Equals((true.ToString().ToLower()));
			m_desc = node.GetAttribute("description");
		}
	}
}
