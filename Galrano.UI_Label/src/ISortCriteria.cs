namespace Galrano.UI_Label
{
	/// <summary>
	///	The ISortCriteria defines an interface for objects that give you sorting criterias 
   /// for a given object
	/// </summary>
	public interface ISortCriteria
	{
		/// <summary>
		/// Returns the value used to order the given object; callers compare these values, not the
		/// objects.
		/// </summary>
		object GetCriteria( object obj);
	}
}
