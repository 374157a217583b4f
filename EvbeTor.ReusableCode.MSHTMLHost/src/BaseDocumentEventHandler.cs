/*
 * Receives MSHTML document and element event notifications for a TridentPanel by implementing both
 * HTMLDocumentEvents2 and HTMLElementEvents2 on one object. Most handlers do nothing, and the
 * other boolean handlers simply return true. Selection, control-selection, drag, drop and keyboard
 * notifications are passed straight to the panel given at construction. Where such a handler
 * returns a bool, the panel's answer goes back to MSHTML unchanged. The class keeps no state of
 * its own beyond that panel reference.
 */
using EvbeTor.OleIdl;
using EvbeTor.ReusableCode.MSHTMLHost.Events;

namespace EvbeTor.ReusableCode.MSHTMLHost
{
	/// <summary>
	/// One instance serves both interfaces, so a method whose signature appears in both interfaces
	/// is a single public method here and answers events from either source.
	/// </summary>
	public class BaseDocumentEventHandler :
        mshtml.HTMLDocumentEvents2,
        mshtml.HTMLElementEvents2
    {
        /// <summary>
        /// Assigned once in the constructor and never null-checked. A null panel only fails, with a
        /// NullReferenceException, when one of the forwarding handlers runs.
        /// </summary>
        private TridentPanel m_panel;

        public BaseDocumentEventHandler(TridentPanel panel)
        {
            this.m_panel = panel;
        }

		public void onactivate(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onafterupdate(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onbeforeactivate()
		{
		}
		/// <summary>
		/// Returning true from the bool handlers leaves the event's default action in place. The
		/// handlers that forward to the panel let the panel make that choice instead.
		/// </summary>
		public bool onbeforeactivate(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public bool onbeforecopy(mshtml.IHTMLEventObj eObj)
		{
      return true;
		}

		public bool onbeforecut(mshtml.IHTMLEventObj eObj)
		{
      return true;
    }

		public bool onbeforedeactivate(mshtml.IHTMLEventObj eObj)
		{
			return true; 
		}

		public void onbeforeeditfocus(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onbeforepaste(mshtml.IHTMLEventObj eObj)
		{
			return true; 
		}

		public bool onbeforeupdate(mshtml.IHTMLEventObj eObj)
		{
			return true; 
		}

		public void onblur(mshtml.IHTMLEventObj eObj)
		{
		}

		public void oncellchange(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onclick(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public bool oncontextmenu(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public bool oncontrolselect(mshtml.IHTMLEventObj eObj)
		{
            // The panel's result becomes the event's return value, so the panel decides whether
            // the control selection goes ahead.
            return this.m_panel.OnControlSelectionChanged(eObj);
		}

		public bool oncopy(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public bool oncut(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void ondataavailable(mshtml.IHTMLEventObj eObj)
		{
		}

		public void ondatasetchanged(mshtml.IHTMLEventObj eObj)
		{
		}

		public void ondatasetcomplete(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool ondblclick(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void ondeactivate(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool ondrag(mshtml.IHTMLEventObj eObj)
		{
            // ondrag calls the same panel method as ondragstart, so any change to
            // RaiseDragStartEvent affects both notifications.
            return this.m_panel.RaiseDragStartEvent(eObj);
		}

		public void ondragend(mshtml.IHTMLEventObj eObj)
		{
			
		}

		public bool ondragenter(mshtml.IHTMLEventObj eObj)
		{
            // Drag enter, drag over and drop each return the panel's answer directly. The panel
            // builds its own arguments from eObj, as HTMLDragEventArgs.CreateEventArgs does from
            // the event's x and y.
            return this.m_panel.RaiseDragEnterEvent(eObj);
		}

		public void ondragleave(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool ondragover(mshtml.IHTMLEventObj eObj)
		{
            return this.m_panel.RaiseDragOverEvent(eObj);
		}

		public bool ondragstart(mshtml.IHTMLEventObj eObj)
		{
            return this.m_panel.RaiseDragStartEvent(eObj);
		}

		public bool ondrop(mshtml.IHTMLEventObj eObj)
		{
            return this.m_panel.RaiseDropEvent(eObj);
		}

		public bool onerrorupdate(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onfilterchange(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onfocus(mshtml.IHTMLEventObj eObj)
		{
		}
		
		public void onfocusin()
		{
		}

		public void onfocusin(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onfocusout()
		{
		}

		public void onfocusout(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onhelp(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onkeydown(mshtml.IHTMLEventObj eObj)
		{
            // onkeydown returns nothing, so the panel can only affect the event through eObj
            // itself. HTMLKeyEventArgs.SetCancelEvent(true), for example, writes returnValue =
            // false on this same object.
            this.m_panel.RaiseKeyDownEvent(eObj);
		}

		public bool onkeypress(mshtml.IHTMLEventObj eObj)
		{
			// Unlike key down and key up, key press hands the panel's bool back as the event
			// result.
			return this.m_panel.RaiseKeyPressEvent(eObj);
		}

		public void onkeyup(mshtml.IHTMLEventObj eObj)
		{
			this.m_panel.RaiseKeyUpEvent(eObj);
		}		

		public void onlayoutcomplete(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onlosecapture(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmousedown(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmouseenter(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmouseleave(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmousemove(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmouseout(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmouseover(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmouseup(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onmousewheel(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onmove(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onmoveend(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onmovestart(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onpage(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onpaste(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onpropertychange(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onreadystatechange(mshtml.IHTMLEventObj eObj)
		{
		}
		
		public void onresize(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onresizeend(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onresizestart(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onrowenter(mshtml.IHTMLEventObj eObj)
		{
		}

		public bool onrowexit(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public void onrowsdelete(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onrowsinserted(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onscroll(mshtml.IHTMLEventObj eObj)
		{
		}

		public void onselectionchange(mshtml.IHTMLEventObj eObj)
		{
            // Fires on every selection change in the document. The panel receives the raw event
            // object and nothing is returned.
            this.m_panel.OnSelectionChanged(eObj);
		}

		public bool onselectstart(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}

		public bool onstop(mshtml.IHTMLEventObj eObj)
		{
			return true;
		}
	}

}
