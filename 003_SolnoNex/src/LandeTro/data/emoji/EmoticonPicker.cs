/*
 * Builds asset folder paths for emoji categories, where only the iOS form gets a language-specific
 * prefix.
 */
namespace LandeTro.data.emoji
{
    public class EmoticonPicker
    {
        public const string IOS_PATH = "Emoji/";
        private const string PNG = "/png";
        private const string PL = "pl";
        private const string EN = "en";
        private const string ID = "/id";

        public static string GetCategoryFolderFromInt(int category, bool iOS, string language)
        {
            return StringForCategory(iOS, ID + category, language);
        }

        public static string StringForCategory(bool iOS, string path, string language)
        {
            // With iOS set, category 3 and language "en" give "Emoji/en/png/id3"; otherwise the
            // result is just "/id3".
            return iOS ? IOS_PATH + language + PNG + path : path;
        }
    }
}
