/*
 * Declares an empty road document type with only a parameterless constructor.
 */
namespace QUADATIA.CommonType.Documents.Road
{
	public class RoadDocument
	{
		public RoadDocument()
		{
		}
	}
}
