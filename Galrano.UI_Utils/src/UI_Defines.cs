/*
 * Holds the application's shared look and its fixed identifier strings: static colors, one brush
 * and three fonts exposed through read-only properties, two window message numbers, and the names
 * used for menu items. Every property returns the same static instance on each call, so callers
 * share one Brush and one Font object per entry. Nothing is computed at run time beyond the field
 * initializers, which run once, in textual order, when the class is first used.
 */
using System.Drawing;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Summary description for UI_Defines.
	/// </summary>
	public class UI_Defines
	{
		#region getter/setter
		/// <summary>
		/// BackColor and BackColorReadOnly hold the same RGB value (232,238,244), so read-only
		/// fields get the same background and are told apart only by TextColorReadOnly.
		/// </summary>
		public static Color BackColor { get { return backColor; } }
		public static Color BackColorReadOnly { get { return backColorReadOnly; } }
		public static Color PageColor { get { return pageColor; } }
		public static Color ButtonColor { get { return buttonColor; } }
		public static Color TextColor { get { return textColor; } }
		public static Color TextColorReadOnly { get { return textColorReadOnly; } }

		/// <summary>
		/// Returns one shared SolidBrush created once at type initialization; a caller that
		/// disposes it leaves every other caller holding a disposed brush.
		/// </summary>
		public static Brush TextBrush { get { return textBrush; } }
		/// <summary>
		/// Each font getter likewise returns the single shared Font instance, so callers should use
		/// it as it is rather than dispose or change it.
		/// </summary>
		public static Font FontH1Bold { get { return fontH1Bold; } }
		public static Font FontH2 { get { return fontH2; } }
		public static Font FontH3 { get { return fontH3; } }
		#endregion

		// colors
		private static Color backColor = Color.FromArgb(232,238,244);
		private static Color backColorReadOnly = Color.FromArgb(232,238,244);
		private static Color pageColor = Color.FromArgb(32,46,56);
		private static Color buttonColor = Color.FromArgb(185,204,220);
		/// <summary>
		/// textBrush's initializer reads this field, and static field initializers run in textual
		/// order, so this declaration must stay above textBrush; placed below it, the brush would
		/// be built from the default Color value.
		/// </summary>
		private static Color textColor = Color.FromArgb(40,58,59);
		private static Color textColorReadOnly = Color.FromArgb(153,153,153);

		// fonts
		private const string fontFamily = "Tahoma";
		/// <summary>
		/// Font(string, float) takes the size as an em size in points, so the headings are 10 pt
		/// bold, 9 pt and 7 pt Tahoma.
		/// </summary>
		private const float fontSizeH1 = 10f;
		private const float fontSizeH2 = 9f;
		private const float fontSizeH3 = 7f;

		// brushs
		private static Brush textBrush = new SolidBrush(textColor);

		// fonts
		private static Font fontH1Bold = new Font(fontFamily,fontSizeH1,FontStyle.Bold);
		/// <summary>
		/// Without a FontStyle argument these two fonts are regular weight; only the H1 font is
		/// bold.
		/// </summary>
		private static Font fontH2 = new Font(fontFamily,fontSizeH2);
		private static Font fontH3 = new Font(fontFamily,fontSizeH3);

		#region constants
		/// <summary>
		/// These match the Win32 WM_HSCROLL and WM_VSCROLL message numbers, for comparison with a
		/// window message's Msg value.
		/// </summary>
		public const int WM_HScroll = 0x0114;
		public const int WM_VScroll = 0x0115;

		// menu item names
		public const string mi_New					= "mi_New";
		/// <summary>
		/// When one of these menu item names is set as a CustomMenuItem's Name,
		/// LanguageSwitcher.InitMenuText also uses it as the UITextRes key for the item's caption,
		/// so changing a value changes which text entry is shown.
		/// </summary>
		public const string mi_Open					= "mi_Open";
		public const string mi_Save					= "mi_Save";
		public const string mi_SaveAs				= "mi_SaveAs";
		public const string mi_Close				= "mi_Close";
		public const string mi_PrinterAdjustment	= "mi_PrinterAdjustment";
		public const string mi_PageSetup			= "mi_PageSetup";
		public const string mi_PrintPreview			= "mi_PrintPreview";
		public const string mi_Print				= "mi_Print";
		public const string mi_Exit					= "mi_Exit";
		public const string mi_File					= "mi_File";
		public const string mi_Edit					= "mi_Edit";
		public const string mi_Copy					= "mi_Copy";
		public const string mi_Paste				= "mi_Paste";
		public const string mi_Undo					= "mi_Undo";
		public const string mi_Redo					= "mi_Redo";
		public const string mi_View					= "mi_View";
		public const string mi_Info					= "mi_Info";
		public const string mi_Special				= "mi_Special";
		public const string mi_Units				= "mi_Units";
		/// <summary>
		/// The value here differs from the field name, and lookups use the value "mi_Language"; the
		/// same holds for mi_Recent, mi_Conf and mi_Combine.
		/// </summary>
		public const string mi_Lang					= "mi_Language";
		public const string mi_Help					= "mi_Help";
		public const string mi_Recent				= "mi_RecentFiles";
		public const string mi_Conf					= "mi_Config";
		public const string mi_ImportFile			= "mi_ImportFile";
		public const string mi_ImportData			= "mi_ImportData";
		public const string mi_ShowPos				= "mi_ShowPos";
		public const string mi_Settings				= "mi_Settings";
		public const string mi_Layers				= "mi_Layers";
		public const string mi_Unit_mm				= "mi_Unit_mm";
		public const string mi_Unit_TE				= "mi_Unit_TE";
		public const string mi_LanguageAdmin		= "mi_LanguageAdmin";
		public const string mi_UITextRessources		= "mi_UITextRessources";
		// new shape handling
		public const string mi_NewPL				= "mi_NewPL";
		public const string mi_CopyPL				= "mi_CopyPL";
		public const string mi_PastePL				= "mi_PastePL";
		public const string mi_NewP					= "mi_NewP";
		public const string mi_CopyP				= "mi_CopyP";
		public const string mi_PasteP				= "mi_PasteP";
		public const string mi_NewL					= "mi_NewL";
		public const string mi_CopyL				= "mi_CopyL";
		public const string mi_PasteL				= "mi_PasteL";
		public const string mi_Delete				= "mi_Delete";
		public const string mi_Align				= "mi_Align";
		public const string mi_AlignL				= "mi_AlignL";
		public const string mi_AlignC				= "mi_AlignC";
		public const string mi_AlignR				= "mi_AlignR";
		public const string mi_AlignT				= "mi_AlignT";
		public const string mi_AlignM				= "mi_AlignM";
		public const string mi_AlignB				= "mi_AlignB";
		public const string mi_CenterH				= "mi_CenterH";
		public const string mi_CenterV				= "mi_CenterV";
		public const string mi_Center				= "mi_Center";
		public const string mi_ArrangeH				= "mi_ArrangeH";
		public const string mi_ArrangeV				= "mi_ArrangeV";
		public const string mi_AutoSize				= "mi_AutoSize";
		public const string mi_Combine				= "mi_Combination";
		public const string mi_Size					= "mi_Size";
		public const string mi_Group				= "mi_Group";
		public const string mi_Arrange				= "mi_Arrange";
		public const string mi_ToFront				= "mi_ToFront";
		public const string mi_ToBack				= "mi_ToBack";
		public const string mi_SameWidth			= "mi_SameWidth";
		public const string mi_SameHeight			= "mi_SameHeight";
		public const string mi_SameSize				= "mi_SameSize";
		public const string mi_ShapeAddition		= "mi_ShapeAddition";
		public const string mi_ShapeSubtraction		= "mi_ShapeSubtraction";
		public const string mi_AppendShapesHor		= "mi_AppendShapesHor";
		public const string mi_AppendShapesVer		= "mi_AppendShapesVer";
		public const string mi_Release				= "mi_Release";
		public const string mi_GroupShapes			= "mi_GroupShapes";
		public const string mi_ReleaseGroup			= "mi_ReleaseGroup";
		// page handling
		public const string mi_FirstPage			= "mi_FirstPage"; 
		public const string mi_PrevPage				= "mi_PrevPage";
		public const string mi_NextPage				= "mi_NextPage"; 
		public const string mi_LastPage				= "mi_LastPage";
		public const string mi_AddPage				= "mi_AddPage";
		public const string mi_DeletePage			= "mi_DeletePage";
		public const string mi_AutoLayoutPage		= "mi_AutoLayoutPage";
		public const string mi_AutoLayoutDoc		= "mi_AutoLayoutDoc";
		public const string mi_ExpandAll			= "mi_ExpandAll";
		public const string mi_CollapseAll			= "mi_CollapseAll";
		public const string mi_InsertTextField		= "mi_InsertTextField";
		public const string mi_InsertCuttingEdge	= "mi_InsertCuttingEdge";
		#endregion

	}
}
