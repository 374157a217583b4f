namespace EvbeTor.SR3.NPCCritterRaceEditor.Toolbars
{
    /// <summary>
    /// Enumeration detailing the different type of possible views
    /// for the TabbedViews panel
    /// </summary>
    public enum ViewType
    {
        GroupingView =0,
        RootNPCsView = 1,
        RootCrittersView = 2,
        RootRacesView = 3,
        /// <summary>
        /// A node whose double-click opens an ItemListView of the entries under it.
        /// </summary>
        ListView = 4,
        /// <summary>
        /// Detail views for a single item are numbered from 100, apart from the grouping and root
        /// views.
        /// </summary>
        NPCView = 100,
        CritterView = 101,
        RaceView = 102
    }
}
