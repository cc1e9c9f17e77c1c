/*
 * Sets the language and locale through environment variables before a launch. It then checks the
 * chosen file prefix, Arabic text shaping, grid mirroring, and the clearing of saved words when
 * the language changes.
 */
using System;
using UnityEngine;
using Xunit;

public class LanguageTests : World
{
    static void Language(string language, string locale = null)
    {
        // A null locale deletes STANDIN_LOCALE, because SetEnvironmentVariable removes a variable
        // when given a null value.
        Environment.SetEnvironmentVariable("STANDIN_LANGUAGE", language);
        Environment.SetEnvironmentVariable("STANDIN_LOCALE", locale);
    }

    [Fact]
    public void InArabicTheDataLoadsTheTextsAreShapedAndTheGridIsMirrored()
    {
        Language("Arabic");
        Launch();
        // The expected text uses Arabic presentation-form code points. A label holding the plain,
        // unshaped letters would not match.
        Assert.Equal("\uFE90\uFECC\uFEDF\uFE8D", Scenes.Main.LevelText.text);
        Do("tap Play", "swipe برد");
        Assert.Equal("  _/  _/درب", Grid);
        Assert.Equal("1 \uFEEF\uFEEE\uFE98\uFEB4\uFEE4\uFEDF\uFE8D", Scenes.Main.PlayLevelText.text);
    }

    [Fact]
    public void TheSystemLanguagePicksTheFilePrefix()
    {
        Language("Arabic");
        // Arabic maps to "ar_", an unsupported Chinese falls back to "us_", and the locale decides
        // when one is set: English with "ms" gives "ms_", and an unknown language with "az" gives
        // "az_".
        Assert.Equal("ar_", BackgroundControl.GetLanguagePrefix());
        Assert.True(BackgroundControl.is_ar_language);
        Language("Chinese");
        Assert.Equal("us_", BackgroundControl.GetLanguagePrefix());
        Assert.False(BackgroundControl.is_ar_language);
        Language("English", "ms");
        Assert.Equal("ms_", BackgroundControl.GetLanguagePrefix());
        Language("Unknown", "az");
        Assert.Equal("az_", BackgroundControl.GetLanguagePrefix());
    }

    [Fact]
    public void ChangingTheLanguageClearsTheSavedWords()
    {
        Launch();
        Do("tap Play", "swipe DOG");
        Assert.NotEqual("", GameData.Instance.MatchLevelWordString);
        // Switching to Arabic between two launches empties the saved matched words.
        Language("Arabic");
        Launch();
        Assert.Equal("", GameData.Instance.MatchLevelWordString);
    }

    [Fact]
    public void LanguageLabelsAreFilledAndTheTestPanelStaysHidden()
    {
        Launch();
        var labels = GameObject.Find("MenuCanvas/LanguageLabels").GetComponent<LanguageObject>();
        Assert.Equal("Collect 50", Scenes.Main.Collect.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Next", labels.obj_next.text);
        Assert.False(GameObject.Find("MenuCanvas").transform.Find("TestPanel").gameObject.activeSelf);
        // Tapping TestIAP leaves testIAP false, so the hidden test panel's switch has no effect.
        Host.Tap("TestIAP");
        Assert.False(GUIIAPHandler.Instance.testIAP);
    }
}
