/*
 * Declares the delegate types for HTML-loaded, selection-change, control-selection-change and
 * drag-start events, and an interface through which an implementer handles a command key given as
 * a Windows message plus key data.
 */
using EvbeTor.MSHTMLHost.MSHTMLHost;
using EvbeTor.OleIdl;
using EvbeTor.ReusableCode.MSHTMLHost.Events;
using mshtml;
using System;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.MSHTMLHost;

public delegate void HTMLLoadedEventHandler(object sender, EventArgs e);

public delegate void SelectionChangeEventHandler(object sender, IHTMLEventObj e);

public delegate void ControlSelectionChangeEventHandler(object sender, IHTMLEventObj e);

public delegate void DragStartEventHandler(object sender, HTMLDragEventArgs e);

public interface ISmartTridentHost
{
    bool ProcessCommandKey(ref Message msg, Keys keyData);
}
