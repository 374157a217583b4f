using System.Windows.Forms;
using EvbeTor.ReusableCode.MSHTMLHost.Helpers;
using EvbeTor.OleIdl;

namespace EvbeTor.ReusableCode.MSHTMLHost.Events
{
    /// <summary>
    /// Describes the arguments passed to an event which has occurred on
    /// a Trident rendering panel.
    /// </summary>
    public class HTMLDragEventArgs : DragEventArgs, IHTMLEventArgs
    {
        /// <summary>
        /// Kept so the cancel methods can write cancelBubble and returnValue back to the live DOM
        /// event.
        /// </summary>
        private mshtml.IHTMLEventObj m_eObj; // Internal event object

        /// <summary>
        /// Creates an event arguments instance from an existing IHTMLEventObj event
        /// instance. 
        /// </summary>
        /// <param name="eObj">Event object instance that describes the event.</param>
        /// <returns>Event arguments instance.</returns>
        public static HTMLDragEventArgs CreateEventArgs(mshtml.IHTMLEventObj eObj)
        {
            IDataObject data;
            int keyState;
            DragDropEffects allowedEffects;
            DragDropEffects effect;

            // The data object is taken from the clipboard rather than from the drag source, so
            // handlers see whatever the clipboard holds when the event fires, which may be
            // unrelated to the dragged content.
            data = Clipboard.GetDataObject();
            // No modifier or mouse button state is carried over from the DOM event, so handlers
            // always see a key state of zero.
            keyState = 0;
            // Copy, Move and Scroll are always offered as allowed effects whatever the DOM event
            // reports; Link is never allowed.
            allowedEffects = DragDropEffects.Copy |
                             DragDropEffects.Move |
                             DragDropEffects.Scroll;
            // The effect starts at None, so a handler must set it to accept the drop.
            effect = DragDropEffects.None;
 
            return new HTMLDragEventArgs(eObj, 
                data, 
                keyState, 
                allowedEffects, 
                effect);
        }

        /// <summary>
        /// Tracked here because returnValue on the DOM event is only ever set to false, so the
        /// cancel state cannot be read back from it.
        /// </summary>
        private bool m_cancelEvent = false; // Whether to cancel the raised event


        /// <summary>
        /// The pointer position comes from the DOM event's x and y, so it is relative to the
        /// document rather than in screen coordinates as Windows Forms drag events usually report.
        /// </summary>
        internal HTMLDragEventArgs(mshtml.IHTMLEventObj eObj,
            IDataObject data, int keyState, DragDropEffects allowedEffects,
            DragDropEffects effect) :
            base(data, keyState, eObj.x, eObj.y, allowedEffects, effect)
        {
            this.m_eObj = eObj;
        }

        /// <summary>
        /// Allows us to retrieve the underlying DOM event instance held within
        /// this object.
        /// </summary>
        /// <returns></returns>
        public mshtml.IHTMLEventObj GetHTMLEventObject()
        {
            return this.m_eObj;
        }

        /// <summary>
        /// Retrieves the state of the bCancel flag for this event.
        /// </summary>
        /// <returns>True if the event bubbling has been cancelled.</returns>
        /// <remarks>A stub is necessary since we can't return
        /// our object as an instance of IHTMLEventObj from the dispatch
        /// OR define a member variables which match the return type and names
        /// of the interface methods.</remarks>
        public bool GetCancelBubble()
        {
            return this.m_eObj.cancelBubble;
        }

        /// <summary>
        /// Enables or disables the cancelling of event bubbling for this event.
        /// </summary>
        /// <param name="cancel">True to cancel bubbling.</param>
        /// <remarks>A stub is necessary since we can't return our object as
        /// an instance of IHTMLEventObj from the dispatch OR define a member
        /// variables which match the return type and names of the methods in the
        /// interface.</remarks>
        public void SetCancelBubble(bool cancel)
        {
            this.m_eObj.cancelBubble = cancel;
        }

        /// <summary>
        /// Retrieves the state of the return flag for this event.
        /// </summary>
        /// <returns>True if the event handler is cancelling the event.</returns>
        /// <remarks>A stub is necessary since we can't return
        /// our object as an instance of IHTMLEventObj from the dispatch
        /// OR define a member variables which match the return type and names
        /// of the interface methods.</remarks>
        public bool GetCancelEvent()
        {
            return this.m_cancelEvent;
        }

        /// <summary>
        /// Enables or disables the cancelling of this event from within the event
        /// handlers.
        /// </summary>
        /// <param name="cancel">True to cancel the event.</param>
        /// <remarks>A stub is necessary since we can't return our object as
        /// an instance of IHTMLEventObj from the dispatch OR define a member
        /// variables which match the return type and names of the methods in the
        /// interface.</remarks>
        public void SetCancelEvent(bool cancel)
        {
            // Turning cancellation off clears only this flag; a returnValue already set to false
            // on the DOM event stays false.
            this.m_cancelEvent = cancel;
            if (cancel == true)
            {
                // Writing false to returnValue is what stops the engine's default action for the
                // event.
                this.m_eObj.returnValue = false;
            }
        }
    }

    /// <summary>
    /// Describes the arguments passed to an event which has occurred on
    /// a Trident rendering panel.
    /// </summary>
    public class HTMLKeyEventArgs : KeyEventArgs, IHTMLEventArgs
    {
        /// <summary>
        /// Kept so the cancel methods can write cancelBubble and returnValue back to the live DOM
        /// event.
        /// </summary>
        private mshtml.IHTMLEventObj m_eObj; // Internal event object

        /// <summary>
        /// Tracked here because returnValue on the DOM event is only ever set to false, so the
        /// cancel state cannot be read back from it.
        /// </summary>
        private bool m_cancelEvent = false; // Whether to cancel the raised event

        /// <summary>
        /// Event arguments constructor.
        /// </summary>
        /// <param name="keys">Keys that were pressed.</param>
        /// <param name="eObj">Internal event object instance describing the event.</param>
        public HTMLKeyEventArgs(Keys keys, mshtml.IHTMLEventObj eObj) :
            base(keys)
        {
            // The key code is supplied by the caller; only the cancel flags are read from and
            // written to this object.
            this.m_eObj = eObj;
        }

        /// <summary>
        /// Allows us to retrieve the underlying DOM event instance held within
        /// this object.
        /// </summary>
        /// <returns></returns>
        public mshtml.IHTMLEventObj GetHTMLEventObject()
        {
            return this.m_eObj;
        }

        /// <summary>
        /// Retrieves the state of the bCancel flag for this event.
        /// </summary>
        /// <returns>True if the event bubbling has been cancelled.</returns>
        /// <remarks>A stub is necessary since we can't return
        /// our object as an instance of IHTMLEventObj from the dispatch
        /// OR define a member variables which match the return type and names
        /// of the interface methods.</remarks>
        public bool GetCancelBubble()
        {
            return this.m_eObj.cancelBubble;
        }

        /// <summary>
        /// Enables or disables the cancelling of event bubbling for this event.
        /// </summary>
        /// <param name="cancel">True to cancel bubbling.</param>
        /// <remarks>A stub is necessary since we can't return our object as
        /// an instance of IHTMLEventObj from the dispatch OR define a member
        /// variables which match the return type and names of the methods in the
        /// interface.</remarks>
        public void SetCancelBubble(bool cancel)
        {
            this.m_eObj.cancelBubble = cancel;
        }

        /// <summary>
        /// Retrieves the state of the return flag for this event.
        /// </summary>
        /// <returns>True if the event handler is cancelling the event.</returns>
        /// <remarks>A stub is necessary since we can't return
        /// our object as an instance of IHTMLEventObj from the dispatch
        /// OR define a member variables which match the return type and names
        /// of the interface methods.</remarks>
        public bool GetCancelEvent()
        {
            return this.m_cancelEvent;
        }

        /// <summary>
        /// Enables or disables the cancelling of this event from within the event
        /// handlers.
        /// </summary>
        /// <param name="cancel">True to cancel the event.</param>
        /// <remarks>A stub is necessary since we can't return our object as
        /// an instance of IHTMLEventObj from the dispatch OR define a member
        /// variables which match the return type and names of the methods in the
        /// interface.</remarks>
        public void SetCancelEvent(bool cancel)
        {
            // Turning cancellation off clears only this flag; a returnValue already set to false
            // on the DOM event stays false.
            this.m_cancelEvent = cancel;
            if (cancel == true)
            {
                // Writing false to returnValue is what stops the engine's default action for the
                // key.
                this.m_eObj.returnValue = false;
            }
        }
    }

    /// <summary>
    /// Describes the arguments passed to an event which has occurred on
    /// a Trident rendering panel.
    /// </summary>
    public class HTMLKeyPressEventArgs : KeyPressEventArgs, IHTMLEventArgs
    {
        /// <summary>
        /// Kept so the cancel methods can write cancelBubble and returnValue back to the live DOM
        /// event.
        /// </summary>
        private mshtml.IHTMLEventObj m_eObj; // Internal event object

        /// <summary>
        /// Tracked here because returnValue on the DOM event is only ever set to false, so the
        /// cancel state cannot be read back from it.
        /// </summary>
        private bool m_cancelEvent = false; // Whether to cancel the raised event

        /// <summary>
        /// Event arguments constructor.
        /// </summary>
        /// <param name="eObj">Internal event object instance describing the event.</param>
        public HTMLKeyPressEventArgs(mshtml.IHTMLEventObj eObj) :
            base((char)eObj.keyCode)
        {
            // The character passed to the base class is the DOM keyCode cast to char; for example
            // a keyCode of 65 becomes 'A'.
            this.m_eObj = eObj;
        }

        /// <summary>
        /// Allows us to retrieve the underlying DOM event instance held within
        /// this object.
        /// </summary>
        /// <returns></returns>
        public mshtml.IHTMLEventObj GetHTMLEventObject()
        {
            return this.m_eObj;
        }

        /// <summary>
        /// Retrieves the state of the bCancel flag for this event.
        /// </summary>
        /// <returns>True if the event bubbling has been cancelled.</returns>
        /// <remarks>A stub is necessary since we can't return
        /// our object as an instance of IHTMLEventObj from the dispatch
        /// OR define a member variables which match the return type and names
        /// of the interface methods.</remarks>
        public bool GetCancelBubble()
        {
            return this.m_eObj.cancelBubble;
        }

        /// <summary>
        /// Enables or disables the cancelling of event bubbling for this event.
        /// </summary>
        /// <param name="cancel">True to cancel bubbling.</param>
        /// <remarks>A stub is necessary since we can't return our object as
        /// an instance of IHTMLEventObj from the dispatch OR define a member
        /// variables which match the return type and names of the methods in the
        /// interface.</remarks>
        public void SetCancelBubble(bool cancel)
        {
            this.m_eObj.cancelBubble = cancel;
        }

        /// <summary>
        /// Retrieves the state of the return flag for this event.
        /// </summary>
        /// <returns>True if the event handler is cancelling the event.</returns>
        /// <remarks>A stub is necessary since we can't return
        /// our object as an instance of IHTMLEventObj from the dispatch
        /// OR define a member variables which match the return type and names
        /// of the interface methods.</remarks>
        public bool GetCancelEvent()
        {
            return this.m_cancelEvent;
        }

        /// <summary>
        /// Enables or disables the cancelling of this event from within the event
        /// handlers.
        /// </summary>
        /// <param name="cancel">True to cancel the event.</param>
        /// <remarks>A stub is necessary since we can't return our object as
        /// an instance of IHTMLEventObj from the dispatch OR define a member
        /// variables which match the return type and names of the methods in the
        /// interface.</remarks>
        public void SetCancelEvent(bool cancel)
        {
            // Turning cancellation off clears only this flag; a returnValue already set to false
            // on the DOM event stays false.
            this.m_cancelEvent = cancel;
            if (cancel == true)
            {
                // Writing false to returnValue is what stops the engine from inserting the
                // character.
                this.m_eObj.returnValue = false;
            }
        }
    }
}
