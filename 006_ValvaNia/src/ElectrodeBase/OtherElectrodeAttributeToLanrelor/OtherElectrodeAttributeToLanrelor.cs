/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor
{
	public class OtherElectrodeAttributeToLanrelor
	{
		public OtherElectrodeAttributeToLanrelor()
		{
		}
	}
}
