/*
 * Contract for four integer page margins.
 */
namespace Galrano.Interfaces 
{
	public interface IPageBorder
	{
		int Left {get; set;}
		int Right {get; set;}
		int Top {get; set;}
		int Bottom {get; set;}
	}
}
