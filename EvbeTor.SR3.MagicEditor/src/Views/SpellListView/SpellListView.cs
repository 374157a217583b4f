/*
 * Renders the spell list for the item chosen in MainFrame.Current.SpellListControl as HTML inside
 * a hosted Trident panel. UpdateHTML aborts any still-running build and starts
 * RunHTMLGenerationThread on a new below-normal-priority thread. That thread builds an XmlDocument
 * table: title rows first, then one list from the Domain, School or Class builder, then the spell
 * total appended to the title. It serializes the table and posts the markup back to the UI thread
 * with BeginInvoke, where SetHTML loads it. The builders share m_checkedBooks, m_totalSpellCount
 * and m_titleParent, which each run resets, so CreateTitleRows must run before FinishTitleRows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using System.IO.IsolatedStorage;

using System.Windows.Forms;
using System.Collections;
using EvbeTor.ReusableCode;
using EvbeTor.SR3;
using EvbeTor.ReusableCode.AppConfig;
using System.Collections.Specialized;
using EvbeTor.ReusableCode.MSHTMLHost;
using System.Threading;
using System.ComponentModel;
using System.Xml.XPath;
using EvbeTor.SR3.Shared.Tables;
using EvbeTor.SR3.Shared.Util;
using EvbeTor.SR3.MagicEditor.Views;

namespace EvbeTor.SR3.MagicEditor.Views.SpellListView
{
	/// <summary>
	/// Displays the spell list for the currently selected item.
	/// </summary>
	public class SpellListView : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Shows the generated markup and also carries the print and print-preview commands.
		/// </summary>
		private EvbeTor.ReusableCode.MSHTMLHost.TridentPanel displayPanel;


		/// <summary>
		/// Lets the worker thread hand the finished markup to SetHTML on the UI thread through
		/// BeginInvoke.
		/// </summary>
		private delegate void SetHTMLDelegate(string html);
		/// <summary>
		/// Stays true until the Load handler has called LoadState, and SaveState returns early
		/// while it is set.
		/// </summary>
		private bool m_loading=true;

		/// <summary>
		/// Counts every spell row emitted in the current run across all levels; reset at the start
		/// of each run and read by FinishTitleRows.
		/// </summary>
		private int m_totalSpellCount=0;

		/// <summary>
		/// Bold element that holds the title text, so FinishTitleRows can append the total to it;
		/// stays null when the item type gets a blank page.
		/// </summary>
		private XmlElement m_titleParent=null;

		/// <summary>
		/// Case-insensitive set of the chosen book names, with each name used as both key and
		/// value; rebuilt on every run, and Add throws if two names differ only in case.
		/// </summary>
		private Hashtable m_checkedBooks;

		/// <summary>
		/// Generation thread of the latest UpdateHTML call; UpdateHTML aborts it if it is still
		/// alive.
		/// </summary>
		private Thread m_thread=null;
		private delegate void UpdateHTMLDelegate();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sets Text to "Spell Lists" after the designer code has built the panel.
		/// </summary>
		public SpellListView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Text="Spell Lists";
		}

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary>
		/// The panel fills the whole control, and Load is wired to SpellListView_Load, which
		/// triggers the first render.
		/// </summary>
		private void InitializeComponent()
		{
			this.displayPanel = new EvbeTor.ReusableCode.MSHTMLHost.TridentPanel();
			this.SuspendLayout();
			// 
			// displayPanel
			// 
			this.displayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.displayPanel.Name = "displayPanel";
			this.displayPanel.Size = new System.Drawing.Size(344, 336);
			this.displayPanel.TabIndex = 110;
			this.displayPanel.TridentDesignMode = false;
			// 
			// SpellListView
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.displayPanel});
			this.Name = "SpellListView";
			this.Size = new System.Drawing.Size(344, 336);
			this.Load += new System.EventHandler(this.SpellListView_Load);
			this.ResumeLayout(false);

		}
		#endregion

		//
		// saving/loading current form state (layout of sizes, etc)
		// to persistent storage
		//

		protected virtual void SaveState()
		{
			//avoid saving state in design mode
			if(DesignMode)
				return;

			//avoid saving state while we're loading it :)
			if(m_loading)
				return;
		}
		/// <summary>
		/// Called once from the Load handler while m_loading is still true; as shown, it returns
		/// without reading any settings.
		/// </summary>
		protected virtual void LoadState()
		{
			if (DesignMode)
				return;
		}

		/// <summary>
		/// Override if you want different logic to get the configuration section
		/// </summary>
		protected virtual string WindowStateConfigLocation
		{
			get
			{
				// Config path under which this view's settings are placed.
				return "Settings/SpellListView";
			}
		}

		/// <summary>
		/// Override if you want to provide a config group to load your settings from
		/// </summary>
		protected virtual ApplicationUserConfig Config
		{
			get
			{
				return MainFrame.Current.Config;
			}
		}	

		/// <summary>
		/// LoadState runs before m_loading is cleared, and m_loading is cleared before UpdateHTML,
		/// so the SaveState call inside UpdateHTML is not skipped.
		/// </summary>
		private void SpellListView_Load(object sender, System.EventArgs e)
		{
			LoadState();
			m_loading=false;
			UpdateHTML();
		}

		/// <summary>
		/// Runs on the UI thread, invoked by BeginInvoke from the worker.
		/// </summary>
		private void SetHTML(string html)
		{
			// XmlTextWriter writes empty elements in self-closing form, so "<TD />" becomes "<TD
			// >" for the HTML renderer; any "/>" inside text is rewritten too.
			html=html.Replace("/>",">");
			displayPanel.LoadHTMLIntoTrident(html);
			Cursor.Current=Cursors.Default;
		}

		/// <summary>
		/// Runs on the worker thread and reads the current selection from MainFrame each time, so
		/// it always renders the state at the moment it starts.
		/// </summary>
		private void RunHTMLGenerationThread()
		{
			try
			{
				// Shared state from the previous run is cleared before any builder touches it.
				m_totalSpellCount=0;
				m_titleParent=null;
				XmlDocument doc=new XmlDocument();
				// The outer table holds the two title rows and then a single row whose cell
				// contains the list table.
				doc.AppendChild(doc.CreateElement("TABLE"));
				doc.DocumentElement.SetAttribute("border","0");
				doc.DocumentElement.SetAttribute("width","100%");

				SpellLevelInfoType type=MainFrame.Current.SpellListControl.SpellLevelInfoType;
				string item=MainFrame.Current.SpellListControl.ItemName;

				string title="";
				// Only class, prestige class, domain and school lists have a page. Any other type
				// shows an empty document.
				if(type==SpellLevelInfoType.Class || type==SpellLevelInfoType.PrestigeClass)
					title=item+" Spells";
				else if(type==SpellLevelInfoType.Domain)
					title=item+" Domain Spells";
				else if(type==SpellLevelInfoType.School)
					title=item+" School Spells";
				else
				{
					// Any other item type posts an empty page and returns before the book set is
					// rebuilt or any rows are made.
					BeginInvoke(new SetHTMLDelegate(SetHTML),new object[] {"<html><head></head><body></body></html>"});
					return;
				}

				// Case-insensitive, so a spell's "book" attribute matches a chosen book regardless
				// of letter case.
				m_checkedBooks=CollectionsUtil.CreateCaseInsensitiveHashtable();
				foreach(string book in MainFrame.Current.SpellListControl.ChosenBooks)
					m_checkedBooks.Add(book,book);

				CreateTitleRows(doc.DocumentElement,title);

				XmlElement mtr=doc.CreateElement("TR");
				XmlElement mtd=doc.CreateElement("TD");
				doc.DocumentElement.AppendChild(mtr);
				mtr.AppendChild(mtd);

				// Class and PrestigeClass both fall through to CreateClassList, which receives the
				// type for its query.
				if(type==SpellLevelInfoType.Domain)
					CreateDomainList(mtd,item);
				else if(type==SpellLevelInfoType.School)
					CreateSchoolSpellList(mtd,item);
				else
					CreateClassList(mtd,item,type);


				// Runs after the list builders so m_totalSpellCount holds the final count.
				FinishTitleRows();

				StringWriter writer=new StringWriter();
				XmlTextWriter tw=new XmlTextWriter(writer);
				tw.Formatting=Formatting.Indented;
				doc.Save(tw);

				SetHTMLDelegate handler=new SetHTMLDelegate(SetHTML);
				// BeginInvoke is asynchronous, so the worker thread ends without waiting for the
				// page to load.
				BeginInvoke(handler,new object[] {writer.ToString()});
			}
			catch(ThreadAbortException)
			{
			}
		}

		/// <summary>
		/// Public entry point for redrawing the view; each call starts a fresh build from the
		/// current selection.
		/// </summary>
		public void UpdateHTML()
		{
			SaveState();

			//if we still have a thread, make sure parsing is halted
			if(m_thread!=null && m_thread.IsAlive)
			{
				// The earlier build is aborted, and its ThreadAbortException is caught silently in
				// RunHTMLGenerationThread.
				m_thread.Abort();
				m_thread=null;
			}
			m_thread=new Thread(new ThreadStart(RunHTMLGenerationThread));
			// Below-normal priority makes the build yield CPU time to the UI thread.
			m_thread.Priority=System.Threading.ThreadPriority.BelowNormal;
			m_thread.Start();
		}


		/// <summary>
		/// Adds two rows to the table: a right-aligned 16px blue bold title, then a 2px blue
		/// horizontal rule. m_titleParent ends up pointing at the bold element.
		/// </summary>
		private void CreateTitleRows(XmlElement table,string text)
		{
			XmlElement tr=table.OwnerDocument.CreateElement("TR");
			table.AppendChild(tr);
			XmlElement td=HTMLGenerationUtils.InsertFullWidthCell(tr);
			td.SetAttribute("align","right");
			m_titleParent=HTMLGenerationUtils.InsertFont(td,"16px","#0000FF");
			m_titleParent=HTMLGenerationUtils.InsertBold(m_titleParent);

			HTMLGenerationUtils.InsertText(m_titleParent,text);
			tr=table.OwnerDocument.CreateElement("TR");
			table.AppendChild(tr);
			td=HTMLGenerationUtils.InsertFullWidthCell(tr);
			XmlElement line=HTMLGenerationUtils.InsertHorizontalLine(td,"100%","#0000FF");
			line.SetAttribute("size","2px");
		}

		private void FinishTitleRows()
		{
			// Pluralizes by count: 1 gives " (1 Spell)", while 0 or 5 gives " (0 Spells)" or " (5
			// Spells)".
			if(MainFrame.Current.SpellListControl.ShowSpellTotals && m_titleParent != null)
				HTMLGenerationUtils.InsertText(m_titleParent," (" + m_totalSpellCount + " Spell"+(m_totalSpellCount==1?"":"s")+")");
		}

		/// <summary>
		/// For levels 0 to 9, finds matching Domain entries, keeps those in a chosen book, sorts
		/// them and adds one row per spell. Each row has a level cell, a cell with name, book/page
		/// and notes, and a blank full-width cell. Levels with no spells add nothing.
		/// </summary>
		private void CreateDomainList(XmlElement cell,string item)
		{
			XmlDocument doc=cell.OwnerDocument;
			XmlElement table=HTMLGenerationUtils.InsertFullWidthTable(cell);
			table.SetAttribute("border","0");
			for(int level=0;level<=9;level++)
			{
				// For level 3 of item "Fire" the filter is LevelInfo[@type="<Domain value>" and
				// @level="3" and @itemName="Fire"], with each step prefixed by
				// TableHelpers.SR3Prefix.
				string xpath="./"+TableHelpers.SR3Prefix+":Spells/"+TableHelpers.SR3Prefix+":Spell/"+TableHelpers.SR3Prefix+":LevelInfos/"+
					TableHelpers.SR3Prefix+":LevelInfo[@type=\""+(int)SpellLevelInfoType.Domain+"\" and @level=\""+level+"\" and @itemName=\""+item+"\"]";

				XmlNodeList nodes=MainFrame.Current.Document.DocumentElement.SelectNodes(xpath,MainFrame.Current.NSManager);

				//now loop through all nodes, and insert in sorted order
				ArrayList itemList=new ArrayList();
				foreach(XmlElement levelInfo in nodes)
				{
					// The path is Spell/LevelInfos/LevelInfo, so the grandparent of a LevelInfo is
					// its Spell element.
					XmlElement spell=(XmlElement)levelInfo.ParentNode.ParentNode;
					// A spell qualifies by its main book or by any ';'-separated entry in
					// otherBooks; the break adds it at most once. For example, otherBooks "A;B"
					// with only B chosen adds it once.
					if(m_checkedBooks.Contains(spell.GetAttribute("book")))
						itemList.Add(levelInfo);
					else
					{
						string otherBooks=spell.GetAttribute("otherBooks");
						foreach(string book in otherBooks.Split(';'))
						{
							if(m_checkedBooks.Contains(book))
							{
								itemList.Add(levelInfo);
								break;
							}
						}
					}

				}
				// Sorting uses SpellsComparer, built with the ShowClassElements setting.
				itemList.Sort(new SpellsComparer(MainFrame.Current.SpellListControl.ShowClassElements));
				int index=0;
				foreach(XmlElement levelInfo in itemList)
				{
					XmlElement spell=(XmlElement)levelInfo.ParentNode.ParentNode;

					XmlElement tr=doc.CreateElement("TR");
					XmlElement td=HTMLGenerationUtils.InsertCell(tr,"1px");
					XmlElement tdCell=HTMLGenerationUtils.InsertCell(tr,"1px");
					XmlElement td1=HTMLGenerationUtils.InsertFullWidthCell(tr);

					table.AppendChild(tr);
					// Only the first spell of a level shows the level number, so the number labels
					// the group.
					if(index==0)
						HTMLGenerationUtils.InsertBoldTextWithNoBrakes(HTMLGenerationUtils.InsertFont(td,"12px"),""+level);

					XmlElement nobr=HTMLGenerationUtils.InsertNoBrakes(tdCell);
					HTMLGenerationUtils.InsertBoldText(HTMLGenerationUtils.InsertFont(nobr,"12px"),spell.GetAttribute("name"));

					AppendBookAndPage(nobr,spell.GetAttribute("book"),spell.GetAttribute("page"));

					AppendNotes(HTMLGenerationUtils.InsertNoBrakes(tdCell),levelInfo.GetAttribute("notes"));

					// An empty no-break text keeps the third cell from collapsing.
					HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertNoBrakes(td1),"");
					index++;
					// Adds to the run-wide total shown in the title.
					m_totalSpellCount++;
				}
			}
		}
		
		/// <summary>
		/// Same procedure as CreateDomainList, but the query matches School entries.
		/// </summary>
		private void CreateSchoolSpellList(XmlElement cell,string item)
		{

			XmlDocument doc=cell.OwnerDocument;
			XmlElement table=HTMLGenerationUtils.InsertFullWidthTable(cell);
			table.SetAttribute("border","0");
			for(int level=0;level<=9;level++)
			{
				string xpath="./"+TableHelpers.SR3Prefix+":Spells/"+TableHelpers.SR3Prefix+":Spell/"+TableHelpers.SR3Prefix+":LevelInfos/"+
					TableHelpers.SR3Prefix+":LevelInfo[@type=\""+(int)SpellLevelInfoType.School+"\" and @level=\""+level+"\" and @itemName=\""+item+"\"]";

				XmlNodeList nodes=MainFrame.Current.Document.DocumentElement.SelectNodes(xpath,MainFrame.Current.NSManager);

				//now loop through all nodes, and insert in sorted order
				ArrayList itemList=new ArrayList();
				foreach(XmlElement levelInfo in nodes)
				{
					XmlElement spell=(XmlElement)levelInfo.ParentNode.ParentNode;
					if(m_checkedBooks.Contains(spell.GetAttribute("book")))
						itemList.Add(levelInfo);
					else
					{
						string otherBooks=spell.GetAttribute("otherBooks");
						foreach(string book in otherBooks.Split(';'))
						{
							if(m_checkedBooks.Contains(book))
							{
								itemList.Add(levelInfo);
								break;
							}
						}
					}

				}
				itemList.Sort(new SpellsComparer(MainFrame.Current.SpellListControl.ShowClassElements));
				int index=0;
				foreach(XmlElement levelInfo in itemList)
				{
					XmlElement spell=(XmlElement)levelInfo.ParentNode.ParentNode;

					XmlElement tr=doc.CreateElement("TR");
					XmlElement td=HTMLGenerationUtils.InsertCell(tr,"1px");
					XmlElement tdCell=HTMLGenerationUtils.InsertCell(tr,"1px");
					XmlElement td1=HTMLGenerationUtils.InsertFullWidthCell(tr);

					table.AppendChild(tr);
					if(index==0)
						HTMLGenerationUtils.InsertBoldTextWithNoBrakes(HTMLGenerationUtils.InsertFont(td,"12px"),""+level);

					XmlElement nobr=HTMLGenerationUtils.InsertNoBrakes(tdCell);
					HTMLGenerationUtils.InsertBoldText(HTMLGenerationUtils.InsertFont(nobr,"12px"),spell.GetAttribute("name"));

					AppendBookAndPage(nobr,spell.GetAttribute("book"),spell.GetAttribute("page"));

					AppendNotes(HTMLGenerationUtils.InsertNoBrakes(tdCell),levelInfo.GetAttribute("notes"));

					HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertNoBrakes(td1),"");
					index++;
					m_totalSpellCount++;
				}
			}
		}

		/// <summary>
		/// Adds nothing when ShowBookAndPage is off or the book is empty; otherwise the text goes
		/// in a 10px font.
		/// </summary>
		private void AppendBookAndPage(XmlElement parent,string book,string page)
		{
			// When page is empty, only the book is shown, as " (book)". Otherwise the text looks
			// like " (book, p.12)".
			if(MainFrame.Current.SpellListControl.ShowBookAndPage && book != null && book.Length>0)
			{
				string text=" ("+book;
				if(page!=null && page.Length>0)
					text+=", p."+page;
				text+=")";
				
				HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertFont(parent,"10px"),text);
			}
		}

		/// <summary>
		/// Notes "evil" become " (evil)" in a 12px font; empty or missing notes add nothing.
		/// </summary>
		private void AppendNotes(XmlElement parent,string notes)
		{
			if(notes != null && notes.Length>0)
			{
				string text=" ("+notes+")";
				
				HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertFont(parent,"12px"),text);
			}
		}

		/// <summary>
		/// Builds one grid section per level 0 to 9 that has spells. Each section is an optional
		/// divider, a blue heading and rows of columnCount spell columns filled top to bottom.
		/// </summary>
		private void CreateClassList(XmlElement cell,string item,SpellLevelInfoType type)
		{
			XmlDocument doc=cell.OwnerDocument;
			XmlElement table=HTMLGenerationUtils.InsertFullWidthTable(cell);
			// Counts levels that produced output, so a divider goes before every section except
			// the first.
			int itemCounter=0;
			for(int level=0;level<=9;level++)
			{
				string xpath="./"+TableHelpers.SR3Prefix+":Spells/"+TableHelpers.SR3Prefix+":Spell/"+TableHelpers.SR3Prefix+":LevelInfos/"+
					TableHelpers.SR3Prefix+":LevelInfo[@type=\""+(int)type+"\" and @level=\""+level+"\" and @itemName=\""+item+"\"]";
				XmlNodeList nodes=MainFrame.Current.Document.DocumentElement.SelectNodes(xpath,MainFrame.Current.NSManager);

				//now loop through all nodes, and insert in sorted order
				ArrayList itemList=new ArrayList();
				// Set from all matching entries before the book filter, so labels can show even
				// when only unlabeled spells survive.
				bool hasClassElements=false;
				// Must be at least 1; zero would throw in the width and row calculations.
				int columnCount=MainFrame.Current.SpellListControl.ChosenColumns;
				foreach(XmlElement levelInfo in nodes)
				{
					string classElement=levelInfo.GetAttribute("classElement");
					if(classElement!=null && classElement.Length>0)
						hasClassElements=true;
					XmlElement spell=(XmlElement)levelInfo.ParentNode.ParentNode;

					if(m_checkedBooks.Contains(spell.GetAttribute("book")))
						itemList.Add(levelInfo);
					else
					{
						string otherBooks=spell.GetAttribute("otherBooks");
						foreach(string book in otherBooks.Split(';'))
						{
							if(m_checkedBooks.Contains(book))
							{
								itemList.Add(levelInfo);
								break;
							}
						}
					}
				}
				itemList.Sort(new SpellsComparer(MainFrame.Current.SpellListControl.ShowClassElements));
				// Levels whose spells were all filtered out get neither a divider nor a heading.
				if(itemList.Count!=0)
				{
					//create a bar dividing levels
					if(itemCounter>0)
					{
						XmlElement tr=doc.CreateElement("TR");
						table.AppendChild(tr);
						XmlElement dCell=HTMLGenerationUtils.InsertFullWidthCell(tr);
						HTMLGenerationUtils.InsertHorizontalLine(dCell,"100%");
						// Spans the spacer cell plus two cells per column; 3 columns give colspan
						// 7.
						dCell.SetAttribute("colspan",""+(columnCount*2+1));
					}

					//insert the header
					XmlElement tr2=doc.CreateElement("TR");
					XmlElement td2=HTMLGenerationUtils.InsertFullWidthCell(tr2);
					string levelString=""+level;

					// Level 0 adds a suffix for certain class names, and levels 1 to 9 get an
					// ordinal. For example, level 2 of "Wizard" gives "2nd-Level Wizard Spells",
					// and level 0 gives "0-Level Wizard Spells (Cantrips)".
					string itemLower=item.ToLower();
					string levelType="";
					if(level==0)
					{
						if(itemLower.Equals("bard") || itemLower.Equals("sorcerer") || itemLower.Equals("wizard") || itemLower.Equals("wu jen"))
							levelType=" (Cantrips)";
						else if(itemLower.Equals("cleric") || itemLower.Equals("druid") || itemLower.Equals("adept"))
							levelType=" (Orisons)";
						else if(itemLower.Equals("shaman") || itemLower.Equals("shugenja"))
							levelType=" (Inori)";
					}
					else if(level==1)
						levelString+="st";
					else if(level==2)
						levelString+="nd";
					else if(level==3)
						levelString+="rd";
					else
						levelString+="th";

					levelString+="-Level "+item+" Spells"+levelType;

					// This is the per-level count; the grand total goes into the title through
					// FinishTitleRows.
					if(MainFrame.Current.SpellListControl.ShowSpellTotals)
						levelString+=" (" + itemList.Count + " Spell"+(itemList.Count==1?"":"s")+")";

					table.AppendChild(tr2);
					td2.SetAttribute("colspan",""+(columnCount*2+1));
					HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertNoBrakes(HTMLGenerationUtils.InsertFont(td2,"14px","#0000FF")),levelString);
					
					//now create a hashtable that maps class elements to datacell location
					Hashtable classElements=CollectionsUtil.CreateCaseInsensitiveHashtable();

					//calculate percentage width based on number of propsed columns
					string percentageWidth=""+(100/columnCount)+"%";

					//calculate number of rows
					int rowCount=itemList.Count/columnCount;
					// Ceiling division: 7 spells in 3 columns give 7/3=2, remainder 1, so 3 rows,
					// with each column 100/3=33% wide.
					if(itemList.Count%columnCount!=0)
						rowCount++;

					// Fills column by column with index row+rowCount*col. With 7 spells and 3
					// rows, columns hold 0-2, 3-5 and 6; rows 1 and 2 of the last column stay
					// blank.
					for(int row=0;row<rowCount;row++)
					{
						XmlElement tr=doc.CreateElement("TR");
						table.AppendChild(tr);
						// Each row starts with a 10px spacer cell, the "+1" in the colspan.
						HTMLGenerationUtils.InsertSpacerImage(HTMLGenerationUtils.InsertCell(tr),"10px");

						for(int col=0;col<columnCount;col++)
						{
							// The narrow cell takes the class element label and the second cell
							// takes the spell.
							XmlElement tdCell=HTMLGenerationUtils.InsertCell(tr,"0px");
							XmlElement td=HTMLGenerationUtils.InsertCell(tr,percentageWidth);

							//make sure we don't insert data into a cell that doesn't exist
							if(row+rowCount*col<itemList.Count)
							{
								XmlElement levelInfo=(XmlElement)itemList[row+rowCount*col];
								XmlElement spell=(XmlElement)levelInfo.ParentNode.ParentNode;
								string spellClassElement=levelInfo.GetAttribute("classElement");

								// Entries without a classElement are labeled "None".
								if(spellClassElement==null || spellClassElement.Length==0)
									spellClassElement="None";

								if(MainFrame.Current.SpellListControl.ShowClassElements)
								{
									//only add in class element if we have a class element here
									if(hasClassElements)
									{
										//see if we already inserted this class element
										bool insertElement=true;
										// classElements lives for one level and maps a label to
										// the columns where it has already been printed, so each
										// label appears only at its first spell in each column.
										ArrayList columns=(ArrayList)classElements[spellClassElement];
										if(columns!=null)
										{
											//we inserted, column, check if we inserted it in this column
											foreach(int savedColumn in columns)
											{
												if(savedColumn==col)
												{
													insertElement=false;
													break;
												}
											}
										}
										if(insertElement)
										{
											HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertNoBrakes(HTMLGenerationUtils.InsertFont(tdCell,"12px")),spellClassElement);
											if(columns==null)
											{
												columns=new ArrayList();
												classElements.Add(spellClassElement,columns);
											}
											columns.Add(col);
										}
									}
								}
								HTMLGenerationUtils.InsertBoldTextWithNoBrakes(HTMLGenerationUtils.InsertFont(td,"12px"),spell.GetAttribute("name"));

								AppendBookAndPage(HTMLGenerationUtils.InsertNoBrakes(td),spell.GetAttribute("book"),spell.GetAttribute("page"));

								AppendNotes(HTMLGenerationUtils.InsertNoBrakes(td),levelInfo.GetAttribute("notes"));

								// Only filled cells add to the total; blank padding cells do not.
								m_totalSpellCount++;
							} 
							else
							{
								//even though there is nothing to insert, create a blank space
								//in the cell, so it doesn't collapes
								HTMLGenerationUtils.InsertText(HTMLGenerationUtils.InsertNoBrakes(td),"");
							}
						}	
					}
					itemCounter++;
				}
			}
		}

		//
		// Menu support code
		//
		public void Print()
		{
			// Printing and preview go straight to the Trident commands, so they output whatever
			// page was last loaded.
			displayPanel.TridentCommands.CmdPrint();
		}
		public void PrintPreview()
		{
			displayPanel.TridentCommands.CmdPrintPreview();
		}

	}
}
