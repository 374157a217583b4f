/*
 * Gives a TridentPanel one method per editing, clipboard, undo and print command. The Cmd methods
 * and AllowMultipleSelection send a fixed MSHTMLHostHelpers.TridentCommands identifier, plus a
 * bool where the command takes one, to the panel's ExecCommand. The CmdState methods pass the same
 * identifiers to the panel's QueryStatus, which reports the enabled, latched and ninched flags
 * through the caller's ref variables. The only state is the panel fixed by the internal
 * constructor, so every call on one instance reaches the same panel.
 */
using EvbeTor.ReusableCode.MSHTMLHost.Helpers;

namespace EvbeTor.ReusableCode.MSHTMLHost
{
    public class TridentCommandExecution
    {
        /// <summary>
        /// Set only by the constructor. If it is null, every method here throws a
        /// NullReferenceException.
        /// </summary>
        private TridentPanel m_panel;

        /// <summary>
        /// The flag goes to ExecCommand as the command's argument. CmdShowInvisibleItems and
        /// AllowMultipleSelection follow the same pattern with their own command identifiers.
        /// </summary>
        public void CmdShowEditingGlyphs(bool showGlyphs)
        {
            m_panel.ExecCommand(
				MSHTMLHostHelpers.TridentCommands.IDM_SHOWALLTAGS, 
				showGlyphs);
        }

        public void CmdShowInvisibleItems(bool showInvisible)
        {
            m_panel.ExecCommand(
				MSHTMLHostHelpers.TridentCommands.IDM_SHOWZEROBORDERATDESIGNTIME,
				showInvisible);
        }

        /// <summary>
        /// Undo and redo take no argument. A caller can check CmdStateUndo or CmdStateRedo first to
        /// learn whether the panel reports the command as enabled.
        /// </summary>
        public void CmdUndo()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_UNDO);
        }

        public void CmdRedo()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_REDO);
        }

        public void AllowMultipleSelection(bool allow)
        {
            m_panel.ExecCommand(
				MSHTMLHostHelpers.TridentCommands.IDM_MULTIPLESELECTION, 
				allow);
        }

        public void CmdCopy()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_COPY);
        }

        public void CmdCut()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_CUT);
        }

        public void CmdPaste()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_PASTE);
        }

        public void CmdDelete()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_DELETE);
        }

        public void CmdPrint()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_PRINT);
        }

        public void CmdPrintPreview()
        {
            m_panel.ExecCommand(MSHTMLHostHelpers.TridentCommands.IDM_PRINTPREVIEW);
        }

        /// <summary>
        /// The flags are ref parameters, so the caller must assign them before the call. For
        /// example, declare bool e = false, l = false, n = false and call CmdStateUndo(ref e, ref
        /// l, ref n); afterwards e, l and n hold whatever QueryStatus left in them for undo.
        /// </summary>
        public void CmdStateUndo(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_UNDO, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStateRedo(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_REDO, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStateCopy(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_COPY, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStateCut(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_CUT, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStatePaste(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_PASTE, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStateDelete(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_DELETE, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStatePrint(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_PRINT, 
				ref enabled, ref latched, ref ninched);
        }

        public void CmdStatePrintPreview(ref bool enabled, ref bool latched, ref bool ninched)
        {
            m_panel.QueryStatus(MSHTMLHostHelpers.TridentCommands.IDM_PRINTPREVIEW, 
				ref enabled, ref latched, ref ninched);
        }

        /// <summary>
        /// Internal, so code outside this assembly normally gets an instance from whatever inside
        /// the library creates one for a panel.
        /// </summary>
        internal TridentCommandExecution(TridentPanel panel)
        {
            this.m_panel = panel;
        }
    }
}
