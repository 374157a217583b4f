/*
 * Defines four named spell level info kinds, numbered zero through three.
 */
namespace EvbeTor.SR3.MagicEditor.Views
{
	public enum SpellLevelInfoType
	{
		Class = 0,
		PrestigeClass = 1,
		Domain = 2,
		School = 3,
	}
}
