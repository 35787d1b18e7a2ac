namespace Galrano.Interfaces
{
	/// <summary>
	/// Parameterless callback that IShapeToolBox.RegisterEventHandler accepts.
	/// </summary>
	public delegate void ShapeChange();
}
