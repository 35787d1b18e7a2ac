/*
 * Declares delegate types for change notifications; all but the last take no arguments and return
 * nothing.
 */
namespace Galrano.Utils
{
	public delegate void ZoomChange();

	public delegate void SettingsChange();

	public delegate void LanguageChange();

	public delegate void ShapePropertiesChange();

	public delegate void BeforeShapePropertiesChange();

	public delegate void UndoReduOccur();

	public delegate void UndoTableChange();

	/// <summary>
	/// Unlike the others, this passes the sender and a FontCategory value.
	/// </summary>
	public delegate void FontChangeEventHandler(object sender, Galrano.Interfaces.FontCategory fontCategory);
}
