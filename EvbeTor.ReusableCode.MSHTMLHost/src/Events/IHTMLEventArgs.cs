using mshtml;

namespace EvbeTor.ReusableCode.MSHTMLHost.Events;

/// <summary>
/// Wraps an HTML event object so handlers can stop it from bubbling or cancel its default action.
/// </summary>
public interface IHTMLEventArgs
{


    /// <summary>Get event object</summary>
    /// <returns>Event object</returns>
    IHTMLEventObj GetHTMLEventObject();

    /// <summary>Get cancelBubble value from HTML Event object</summary>
    /// <returns>True if cancelBubble is true, False otherwise</returns>
    bool GetCancelBubble();

    /// <summary>Set cancelBubble value for the HTML Event object</summary>
    /// <param name="cancel">The new cancelBubble value</param>
    void SetCancelBubble(bool cancel);

    /// <summary>
    /// Get whether the event is cancelled
    /// </summary>
    bool GetCancelEvent();
    /// <summary>
    /// Setting this to true cancels the default action of the event.
    /// </summary>
    void SetCancelEvent(bool cancel);
}
