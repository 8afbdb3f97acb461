// Stand-in for NGUI's Localization: the current language and the known languages.
public static class Localization
{
    static string[] mLanguages = new string[] { "Chinese" };
    static string mLanguage = "Chinese";

    public static string[] knownLanguages
    {
        get { return mLanguages; }
    }

    public static string language
    {
        get { return mLanguage; }
        set { mLanguage = value; }
    }
}
