/*
 * Names the views, each with a fixed integer value.
 */
namespace EvbeTor.SR3.CampaignManager.Toolbars
{
    public enum ViewType
    {
        GroupingView = 0,
        RootCampaignView,
        RootPCsView,
        RootNPCsView,
        RootCombatView,
        RootWorldView,
        /// <summary>
        /// Explicitly 100, leaving a gap after the implicit run 0 through 5.
        /// </summary>
        NPCTemplateView = 100,
    }
}
