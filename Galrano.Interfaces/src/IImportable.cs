/*
 * Contract for reading one file into an untyped list of entries.
 */
namespace Galrano.Interfaces
{
	using System.Collections;

	public interface IImportable
	{
        ArrayList ReadFile(string filename);
	}
}
