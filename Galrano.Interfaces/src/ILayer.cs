/*
 * Contract for a layer with a read-only string id and a settable active flag.
 */
namespace Galrano.Interfaces
{
	public interface ILayer
	{
		string Id {get;}
		bool IsActive {get; set;}
	}
}
