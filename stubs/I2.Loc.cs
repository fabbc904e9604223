// Stand-in for the localization asset (namespace I2.Loc), which can't be had here: only the current
// language that the game's scripts read.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>A language name such as "English".</summary>
        public static string CurrentLanguage { get; set; } = "English";
    }
}
