// Stand-in for the HTML engine's DOM interop interfaces (namespace mshtml) that 003 names. Only
// the members 003 calls are declared. The stand-in document (HTMLDocument.cs) implements the
// document, element, selection, text range and event object ones; control ranges, control
// elements and data transfer have no implementation here, so casts to them fail as they would on
// a document without such elements.
namespace mshtml
{
	public interface IHTMLDocument2
	{
		IHTMLElement body { get; }

		/// <summary>
		/// "On", "Off" or "Inherit" (the default, which means off for a top-level document).
		/// </summary>
		string designMode { get; set; }

		/// <summary>
		/// "loading" while the document is being written, "complete" once it is closed.
		/// </summary>
		string readyState { get; }

		IHTMLSelectionObject selection { get; }

		IHTMLElement elementFromPoint(int x, int y);

		void write(params object[] psarray);

		void close();
	}

	public interface IHTMLDocument3
	{
		IHTMLElement documentElement { get; }
	}

	public interface IHTMLDocument4
	{
		object CreateEventObject(ref object pvarEventObject);

		bool FireEvent(string bstrEventName, ref object pvarEventObject);
	}

	public interface IHTMLElement
	{
		IHTMLElement parentElement { get; }

		string outerHTML { get; }

		int sourceIndex { get; }
	}

	public interface IHTMLElement2
	{
		object createControlRange();
	}

	public interface IHTMLBodyElement
	{
		IHTMLTxtRange createTextRange();
	}

	public interface IHTMLControlElement
	{
	}

	public interface IHTMLSelectionObject
	{
		/// <summary>
		/// "None", "Text" or "Control".
		/// </summary>
		string type { get; }

		object createRange();
	}

	public interface IHTMLTxtRange
	{
		IHTMLElement parentElement();

		void collapse(bool Start);

		void select();

		void moveToElementText(IHTMLElement element);

		void scrollIntoView(bool fStart);

		void moveToPoint(int x, int y);

		bool isEqual(IHTMLTxtRange range);
	}

	public interface IHTMLControlRange
	{
		int length { get; }

		IHTMLElement item(int index);

		IHTMLElement commonParentElement();

		void add(IHTMLControlElement item);

		void select();

		void scrollIntoView(object varargStart);
	}

	public interface IHTMLEventObj
	{
		int keyCode { get; set; }

		object returnValue { get; set; }

		bool cancelBubble { get; set; }

		bool altKey { get; }

		bool ctrlKey { get; }

		bool shiftKey { get; }

		int x { get; }

		int y { get; }
	}

	public interface IHTMLEventObj2
	{
		IHTMLDataTransfer dataTransfer { get; }

		int x { get; }

		int y { get; }
	}

	public interface IHTMLDataTransfer
	{
		string dropEffect { set; }
	}

	/// <summary>
	/// The document's event sink: the stand-in raises the key events fired through
	/// IHTMLDocument4.FireEvent.
	/// </summary>
	public interface HTMLDocumentEvents2
	{
		void onkeydown(IHTMLEventObj pEvtObj);

		void onkeyup(IHTMLEventObj pEvtObj);
	}

	/// <summary>
	/// An element's event sink. The stand-in's elements raise no events of their own.
	/// </summary>
	public interface HTMLElementEvents2
	{
	}
}
