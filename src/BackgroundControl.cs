/*
 * Maps level numbers to chapters and to one of MAX_BG_NUM background slots, and from a slot picks
 * a background sprite, a tint color and a true/false flag. Chapters are levels 1–5 and 6–10, then
 * blocks of ten up to 50, then blocks of twenty. bgIdxByLevel, IsChapterLastLevel, ChapterLevels
 * and ChapterLevelPosition each repeat these boundaries, so a change to one must be made in all
 * four. It also turns the device language into a prefix and builds data file paths from it.
 * GetBonusFile also stores that language in PlayerPrefs and resets saved data when it differs from
 * the stored one. In test mode a non-negative GameConfig.bgindex replaces the computed slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Easy.Dev.Utils;
using System;

public class BackgroundControl : SingleInstance<BackgroundControl>
{
    /// <summary>
    /// Rewritten by every GetLanguagePrefix call: false first, then true only when the system
    /// language is Arabic.
    /// </summary>
    public static bool is_ar_language;
    /// <summary>
    /// Number of background slots. Every computed index is reduced modulo this, and the color and
    /// flag tables below each have one case for every slot from 0 to 69.
    /// </summary>
    public static int MAX_BG_NUM = 70;
    /// <summary>
    /// PlayerPrefs key that holds the language code saved by the previous GetBonusFile call.
    /// </summary>
    public static string LAST_PLAY_LANGUAGE = "last_play_language";
    [SerializeField]
    private Image backgroundImage;
    [SerializeField]
    private string lastSeriesName;
    [SerializeField]
    private GameObject lastSeriesBackgroundObject;

    void Awake()
    {
        // Registers this component as the shared instance, so SetBackgrounImage can only be
        // reached through SingleInstance<BackgroundControl>.Instance after Awake has run.
        SingleInstance<BackgroundControl>.Instance = this;
    }

    public static int bgIdxByLevel(int lvl) {
        // Levels count from 1, so the shift to 0-based makes each threshold below an exclusive
        // bound. For example, level 5 becomes 4 and stays in slot 0, level 6 gets slot 1, level 51
        // gets slot 6, and level 71 gets 6 + 20/20 = 7.
        lvl--;
        int bgi = 0;
        if (lvl < 5) bgi = 0;
        else if (lvl < 10) bgi = 1;
        else if (lvl < 20) bgi = 2;
        else if (lvl < 30) bgi = 3;
        else if (lvl < 40) bgi = 4;
        else if (lvl < 50) bgi = 5;
        else bgi = 6 + (lvl - 50) / 20;

        // A negative test index leaves the level mapping in effect.
        if (GameConfig.TestMode && GameConfig.bgindex >= 0)
            bgi = GameConfig.bgindex;

        // Slots repeat after 70. For example, level 1451 gives 6 + 1400/20 = 76, which wraps to 6.
        bgi = bgi % MAX_BG_NUM;
        return bgi;
    }

    /// <summary>
    /// True when lvl is the last level of its chapter, using the same boundaries as bgIdxByLevel.
    /// </summary>
    public static bool IsChapterLastLevel(int lvl)
    {
        var result = false;
        switch (lvl)
        {
            case 5:
            case 10:
            case 20:
            case 30:
            case 40:
            case 50:
                result = true;
                break;
            default:
                // Past level 50 each chapter has twenty levels. So 70 gives 20 % 20 == 0 and
                // counts as a last level, while 71 does not.
                if ((lvl - 50) % 20 == 0)
                    result = true;
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns the number of levels in the chapter that contains lvl. For example, level 35 lies in
    /// a chapter of 10 and level 60 in a chapter of 20.
    /// </summary>
    public static int ChapterLevels(int lvl)
    {
        int result = 20;
        if (lvl <= 10)
            result = 5;
        else if (lvl <= 50)
            result = 10;
        return result;
    }

    /// <summary>
    /// Returns the 1-based position of lvl within its chapter. For example, level 35 is position 5
    /// of the chapter that runs from 31 to 40.
    /// </summary>
    public static int ChapterLevelPosition(int lvl)
    {
        var result = 1;
        if (lvl <= 5)
            result = lvl;
        else if (lvl <= 10)
            result = lvl - 5;
        else if (lvl <= 20)
            result = lvl - 10;
        else if (lvl <= 30)
            result = lvl - 20;
        else if (lvl <= 40)
            result = lvl - 30;
        else if (lvl <= 50)
            result = lvl - 40;
        else
        {
            result = (lvl - 50) % 20;
            // A remainder of 0 marks a chapter's last level, so it becomes 20. Level 70 gives 20
            // and level 71 gives 1.
            if (result == 0)
                result = 20;
        }
        return result;
    }

    /// <summary>
    /// Returns the flag for the slot of the last played level. It is false for nine of the 70 slots
    /// (7, 13, 16, 29, 31, 49, 54, 67, 69) and true for the others.
    /// </summary>
    public static bool useBlackColor()
    {
        int bgi = bgIdxByLevel(SingleInstance<GameData>.Instance.LastPlayingLevelOrder);

        if (GameConfig.TestMode && GameConfig.bgindex >= 0)
            bgi = GameConfig.bgindex;

        bool ret = true;
        switch (bgi % MAX_BG_NUM)
        {
            case 0: ret = true; break;
            case 1: ret = true; break;
            case 2: ret = true; break;
            case 3: ret = true; break;
            case 4: ret = true; break;
            case 5: ret = true; break;
            case 6: ret = true; break;
            case 7: ret = false; break;
            case 8: ret = true; break;
            case 9: ret = true; break;
            case 10: ret = true; break;
            case 11: ret = true; break;
            case 12: ret = true; break;
            case 13: ret = false; break;
            case 14: ret = true; break;
            case 15: ret = true; break;
            case 16: ret = false; break;
            case 17: ret = true; break;
            case 18: ret = true; break;
            case 19: ret = true; break;
            case 20: ret = true; break;
            case 21: ret = true; break;
            case 22: ret = true; break;
            case 23: ret = true; break;
            case 24: ret = true; break;
            case 25: ret = true; break;
            case 26: ret = true; break;
            case 27: ret = true; break;
            case 28: ret = true; break;
            case 29: ret = false; break;
            case 30: ret = true; break;
            case 31: ret = false; break;
            case 32: ret = true; break;
            case 33: ret = true; break;
            case 34: ret = true; break;
            case 35: ret = true; break;
            case 36: ret = true; break;
            case 37: ret = true; break;
            case 38: ret = true; break;
            case 39: ret = true; break;
            case 40: ret = true; break;
            case 41: ret = true; break;
            case 42: ret = true; break;
            case 43: ret = true; break;
            case 44: ret = true; break;
            case 45: ret = true; break;
            case 46: ret = true; break;
            case 47: ret = true; break;
            case 48: ret = true; break;
            case 49: ret = false; break;
            case 50: ret = true; break;
            case 51: ret = true; break;
            case 52: ret = true; break;
            case 53: ret = true; break;
            case 54: ret = false; break;
            case 55: ret = true; break;
            case 56: ret = true; break;
            case 57: ret = true; break;
            case 58: ret = true; break;
            case 59: ret = true; break;
            case 60: ret = true; break;
            case 61: ret = true; break;
            case 62: ret = true; break;
            case 63: ret = true; break;
            case 64: ret = true; break;
            case 65: ret = true; break;
            case 66: ret = true; break;
            case 67: ret = false; break;
            case 68: ret = true; break;
            case 69: ret = false; break;
        }
        return ret;
    }
    
    /// <summary>
    /// Returns the tint of the background slot for lvl, taken from a table with one six-digit hex
    /// RGB string per slot.
    /// </summary>
    public static Color ColorByLevel(int lvl) {
        int bgi = bgIdxByLevel(lvl);
        if (GameConfig.TestMode && GameConfig.bgindex >= 0)
            bgi = GameConfig.bgindex;

        // This starting value is kept only when the slot matches no case below.
        string color = "19c20a";
        switch (bgi % MAX_BG_NUM)
        {
            case 0: color = "06b22d"; break;
            case 1: color = "d70029"; break;
            case 2: color = "fe5a15"; break;
            case 3: color = "00a0e9"; break;
            case 4: color = "e61b7b"; break;
            case 5: color = "ff8700"; break;
            case 6: color = "ba4ef3"; break;
            case 7: color = "00af11"; break;
            case 8: color = "fb661d"; break;
            case 9: color = "007eff"; break;
            case 10: color = "39adb6"; break;
            case 11: color = "e80000"; break;
            case 12: color = "09b00d"; break;
            case 13: color = "f36772"; break;
            case 14: color = "ff9300"; break;
            case 15: color = "e81ad2"; break;
            case 16: color = "1ae8ac"; break;
            case 17: color = "da0053"; break;
            case 18: color = "f86639"; break;
            case 19: color = "00af11"; break;
            case 20: color = "10eea7"; break;
            case 21: color = "d50014"; break;
            case 22: color = "00a0e9"; break;
            case 23: color = "09b00d"; break;
            case 24: color = "5e2edf"; break;
            case 25: color = "d91291"; break;
            case 26: color = "ff9300"; break;
            case 27: color = "d8003e"; break;
            case 28: color = "cc0aa7"; break;
            case 29: color = "00a0e9"; break;
            case 30: color = "ff8700"; break;
            case 31: color = "bf0000"; break;
            case 32: color = "720fdc"; break;
            case 33: color = "ba4ef3"; break;
            case 34: color = "fe9627"; break;
            case 35: color = "007eff"; break;
            case 36: color = "f56655"; break;
            case 37: color = "007eff"; break;
            case 38: color = "00bb8d"; break;
            case 39: color = "ff8700"; break;
            case 40: color = "d70029"; break;
            case 41: color = "39adb6"; break;
            case 42: color = "fe9627"; break;
            case 43: color = "1e65f6"; break;
            case 44: color = "cf50ff"; break;
            case 45: color = "04b54d"; break;
            case 46: color = "da0053"; break;
            case 47: color = "fe9627"; break;
            case 48: color = "f913eb"; break;
            case 49: color = "1decf4"; break;
            case 50: color = "ff9300"; break;
            case 51: color = "d40000"; break;
            case 52: color = "e61b7b"; break;
            case 53: color = "00cf25"; break;
            case 54: color = "45b5be"; break;
            case 55: color = "fd5286"; break;
            case 56: color = "fe5a15"; break;
            case 57: color = "7c00db"; break;
            case 58: color = "e61b7b"; break;
            case 59: color = "0073ff"; break;
            case 60: color = "1fdcda"; break;
            case 61: color = "d8003e"; break;
            case 62: color = "f88811"; break;
            case 63: color = "d40000"; break;
            case 64: color = "0d8ef2"; break;
            case 65: color = "09b00d"; break;
            case 66: color = "d20e9c"; break;
            case 67: color = "ff8700"; break;
            case 68: color = "cf50ff"; break;
            case 69: color = "06cec2"; break;

        }
        // Adds ff as the alpha byte (fully opaque) to the six-digit RGB value before it is parsed.
        color += "ff";
        return ColorUtils.ParseHtml(color);
    }

    /// <summary>
    /// Reads the language of Java's default Locale through JNI and upper-cases it, so "ms" becomes
    /// "MS". Any exception during these calls yields an empty string, which matches neither
    /// fallback in GetLanguagePrefix.
    /// </summary>
    public static string GetLanguageCode()
    {
        try
        {
            using AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            using AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            String language = defaultLocale.Call<String>("getLanguage");
            return language.ToUpper();
        }
        catch (Exception)
        {
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps Application.systemLanguage to a lowercase code plus an underscore. English and every
    /// language not listed fall back to us_.
    /// </summary>
    public static string GetLanguagePrefix()
    {
        is_ar_language = false;
        string language_code = "us_";
        
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:
                language_code = "af_";
                break;
            case SystemLanguage.Arabic:
                language_code = "ar_";
                is_ar_language = true;
                break;
            case SystemLanguage.German:
                language_code = "de_";
                break;
            case SystemLanguage.French:
                language_code = "fr_";
                break;
            case SystemLanguage.Italian:
                language_code = "it_";
                break;
            case SystemLanguage.Spanish:
                language_code = "es_";
                break;
            case SystemLanguage.Portuguese:
                language_code = "pt_";
                break;
            case SystemLanguage.Indonesian:
                language_code = "id_";
                break;
            case SystemLanguage.Polish:
                language_code = "pl_";
                break;
            case SystemLanguage.Dutch:
                language_code = "nl_";
                break;
            case SystemLanguage.Czech:
                language_code = "cs_";
                break;
            case SystemLanguage.Swedish:
                language_code = "sv_";
                break;
            case SystemLanguage.Russian:
                language_code = "ru_";
                break;
            case SystemLanguage.Turkish:
                language_code = "tr_";
                break;
            case SystemLanguage.Greek:
                language_code = "el_";
                break;
            case SystemLanguage.Hungarian:
                language_code = "hu_";
                break;
            case SystemLanguage.Danish:
                language_code = "da_";
                break;
            case SystemLanguage.Finnish:
                language_code = "fi_";
                break;
            case SystemLanguage.Norwegian:
                language_code = "no_";
                break;
        }

        // Malay and Azerbaijani have no case above, so when the default survives the Android
        // locale decides. Only MS and AZ change the result.
        if (language_code == "us_")
        {
            var countryCode = GetLanguageCode();

            if (countryCode == "MS")
            {
                language_code = "ms_";
            }
            else if (countryCode == "AZ")
            {
                language_code = "az_";
            }
        }

        return language_code;
    }

    public static string GetBonusFile()
    {
        // Removing the underscore turns de_ into de, so German yields Data/deb.
        string lang_code = GetLanguagePrefix().Replace("_", "");

		// The old value must be read before it is overwritten, because the comparison below needs
		// it.
		string _lastLang = PlayerPrefs.GetString (LAST_PLAY_LANGUAGE, "");
		PlayerPrefs.SetString (LAST_PLAY_LANGUAGE, lang_code);

		// The stored default is empty and no language code is empty, so the very first call resets
		// both, as does any later language change.
		if (_lastLang != lang_code) {
			GameData.TryResetMatchedWord ();
			GameData.TryResetDictionaryBonus ();
		}

        return "Data/" + lang_code + "b";
    }

    /// <summary>
    /// Builds its path the same way as GetBonusFile but leaves PlayerPrefs alone. For German this
    /// gives Data/des, and the two helpers below give Language/det and Data/del.
    /// </summary>
    public static string GetSpecialFile()
    {
        string lang_code = GetLanguagePrefix().Replace("_", "");

        return "Data/" + lang_code + "s";
    }

    public static string GetLanguageFile()
    {
        string lang_code = GetLanguagePrefix().Replace("_", "");

        return "Language/" + lang_code + "t";
    }

    public static string GetLevelsFile()
    {
        string lang_code = GetLanguagePrefix().Replace("_", "");

        return "Data/" + lang_code + "l";
    }

    public void SetBackgrounImage()
    {
        // Resets any earlier tint to white so the sprite is drawn in its own colors.
        backgroundImage.color = Color.white;
        // Loads the sprite named after the slot. For example, level 55 becomes 54, giving slot 6 +
        // 4/20 = 6, so the path is bg/bgi6.
        string imagePath = string.Format("bg/bgi{0}", bgIdxByLevel(SingleInstance<GameData>.Instance.LastPlayingLevelOrder));
        backgroundImage.sprite = Resources.Load<Sprite>(imagePath);
    }
}
