/*
 * Builds HTML markup as elements of an XmlDocument. Each Insert method creates its element from
 * the parent's owner document, appends it as the parent's last child and returns it, so calls can
 * be nested. For example, InsertBoldTextWithNoBrakes(p, "x") yields a NOBR holding a B holding the
 * text x. Overloads taking width, size or color call the shorter form and then add one attribute.
 */
using System;
using System.Xml;
using System.Reflection;

namespace EvbeTor.SR3.Shared.Util
{
	public abstract class HTMLGenerationUtils
	{
		/// <summary>
		/// Path of spacer.gif in the directory of the assembly holding this class; an assembly at
		/// C:\App\Shared.dll gives C:\App\spacer.gif.
		/// </summary>
		static string SpacerLocation
		{
			get
			{
				string fileName = @"spacer.gif";
				return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetAssembly(typeof(HTMLGenerationUtils)).Location), fileName);
			}
		}
		static string SpacerSrcPath
		{
			get
			{
				return "file://" + SpacerLocation;
			}
		}

		/// <summary>
		/// Appends an IMG whose src points at the spacer file beside the assembly, and returns it.
		/// </summary>
		public static XmlElement InsertSpacerImage(XmlElement parent, string width)
		{
			XmlElement image = parent.OwnerDocument.CreateElement("IMG");
			image.SetAttribute("width","10px");
			image.SetAttribute("height","1px");
			image.SetAttribute("src", SpacerSrcPath);
			parent.AppendChild(image);
			return image;
		}

		public static XmlElement InsertFullWidthCell(XmlElement parent)
		{
				return InsertCell(parent,"100%");
		}

		/// <summary>
		/// The width text is stored as given, such as "100%" from InsertFullWidthCell.
		/// </summary>
		public static XmlElement InsertCell(XmlElement parent, string width)
		{
			XmlElement cell = InsertCell(parent);
			cell.SetAttribute("width", width);
			return cell;
		}

		public static XmlElement InsertCell(XmlElement parent)
		{
			XmlElement cell = parent.OwnerDocument.CreateElement("TD");
			parent.AppendChild(cell);
			return cell;
		}

		public static XmlElement InsertBreak(XmlElement parent)
		{
			XmlElement br = parent.OwnerDocument.CreateElement("BR");
			parent.AppendChild(br);
			return br;
		}

		public static XmlElement InsertFullWidthTable(XmlElement parent)
		{
			return InsertTable(parent,"100%");
		}

		public static XmlElement InsertTable(XmlElement parent, string width)
		{
			XmlElement table = InsertTable(parent);
			table.SetAttribute("width",width);
			return table;
		}

		public static XmlElement InsertTable(XmlElement parent)
		{
			XmlElement table = parent.OwnerDocument.CreateElement("TABLE");
			parent.AppendChild(table);
			return table;
		}

		/// <summary>
		/// Example: size "10pt" and color "red" give a FONT with style "font-size: 10pt" and color
		/// "red".
		/// </summary>
		public static XmlElement InsertFont(XmlElement parent, string size, string color)
		{
			XmlElement font = InsertFont(parent, size);
			font.SetAttribute("color", color);
			return font;
		}

		public static XmlElement InsertFont(XmlElement parent, string size)
		{
			XmlElement font = parent.OwnerDocument.CreateElement("FONT");
			parent.AppendChild(font);
			font.SetAttribute("style", "font-size: " + size);
			return font;
		}

		public static XmlElement InsertHorizontalLine(XmlElement parent)
		{
			XmlElement hr = parent.OwnerDocument.CreateElement("HR");
			parent.AppendChild(hr);
			return hr;
		}
		/// <summary>
		/// Each overload adds one attribute to the shorter one: a bare HR, then width, then color.
		/// </summary>
		public static XmlElement InsertHorizontalLine(XmlElement parent, string width)
		{
			XmlElement hr = InsertHorizontalLine(parent);
			hr.SetAttribute("width",width);
			return hr;
		}
		public static XmlElement InsertHorizontalLine(XmlElement parent, string width, string color)
		{
			XmlElement hr = InsertHorizontalLine(parent,width);
			hr.SetAttribute("color", color);
			return hr;
		}


		public static XmlElement InsertBold(XmlElement parent)
		{
			XmlElement bold = parent.OwnerDocument.CreateElement("B");
			parent.AppendChild(bold);
			return bold;
		}

		/// <summary>
		/// Appends a NOBR element, which keeps its content from wrapping.
		/// </summary>
		public static XmlElement InsertNoBrakes(XmlElement parent)
		{
			XmlElement nobr = parent.OwnerDocument.CreateElement("NOBR");
			parent.AppendChild(nobr);
			return nobr;
		}

		/// <summary>
		/// The text is stored as given; XML escaping happens when the document is written out.
		/// </summary>
		public static XmlText InsertText(XmlElement parent, string text)
		{
			XmlText textNode = parent.OwnerDocument.CreateTextNode(text);
			parent.AppendChild(textNode);
			return textNode;
		}

		public static XmlText InsertBoldText(XmlElement parent, string text)
		{
			return InsertText(InsertBold(parent),text);
		}

		public static XmlText InsertBoldTextWithNoBrakes(XmlElement parent, string text)
		{
			return InsertText(InsertBold(InsertNoBrakes(parent)),text);
		}
	}
}
