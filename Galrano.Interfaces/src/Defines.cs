/*
 * Holds string constants used across the assemblies: identifiers, event filter names, placeholder
 * texts, folder names and file names.
 */
namespace Galrano.Interfaces
{
	/// <summary>
	/// The fields are public static but neither const nor readonly, so any code can reassign one at
	/// run time and every later reader sees the new value.
	/// </summary>
	public class Defines
    {
        public static string version = "version";
        public static string bInsertPN = "bInsertPN";
        public static string swVersionCT = "swVersionCT";
        public static string swVersionLT = "swVersionLT";
        public static string plName = "plName";
        public static string mouseSelectionFilter = "mouseSelection";
        public static string documentChangeFilter = "documentChange";
        public static string tabSelectionFilter = "tabSelection";

        public static string ignoreKey = "ignore_";

        public static string primCol = "key";
        /// <summary>
        /// The placeholder texts unknown and empty are wrapped in hyphens, so they never equal an
        /// actual empty string.
        /// </summary>
        public static string unknown = "-unknown-";
        public static string empty = "-empty-";

        public static string customPath = "Benutzer";
        public static string dataPath = "Data";
        public static string symbolPath = "Symbols";

        public static string toolTipFile = "tooltip.xml";
        public static string langFile = "languages.xml";
    }
}
