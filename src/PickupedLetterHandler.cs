/*
 * Collects the letters the player swipes, judges the result when the finger lifts, and broadcasts
 * the outcome. Selected receivers accumulate in pickupedWords, and each change publishes the
 * upper-cased spelled word. On release the word is checked in turn against a requested word if one
 * is set, the level's word list, and the dictionary, with dictionary hits counted only on the
 * latest unlocked level. A combo counter kept in PlayerPrefs grows on each word reveal and drops
 * to zero on misses, repeats and length errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class PickupedLetterHandler : SingleInstance<PickupedLetterHandler> {
    public Action<string> onPickupWordChange;
    [SerializeField]
    private int tempBrillianceComboPoint = 0;
    private const string tempPlayingBrilliancePointKey = "temp_Playing_BrilliancePointKey";
    /// <summary>
    /// Reads and writes go straight to PlayerPrefs, so the value survives restarts; the setter also
    /// mirrors it into the serialized field and GameData.PlayingGameCombos.
    /// </summary>
    public int tempPlayingBrilliancePoint {
        get { return PlayerPrefs.GetInt(tempPlayingBrilliancePointKey, 0); }
        set 
        { 
            PlayerPrefs.SetInt(tempPlayingBrilliancePointKey, value);
            tempBrillianceComboPoint = value;
            SingleInstance<GameData>.Instance.PlayingGameCombos = value;
        }
    }
    /// <summary>
    /// When non-empty, only this word is accepted on release and the level and dictionary checks
    /// are skipped.
    /// </summary>
    public string RequestMatchWord = string.Empty;
    public List<WordGestureReceiver> pickupedWords = new List<WordGestureReceiver>();

    public void Combo() {
        // Read then write: a stored 2 becomes 3 in PlayerPrefs, the field and GameData.
        tempPlayingBrilliancePoint += 1;
    }

    public void SyncTempBrilliancePointOnLevelCompleted() {
        tempPlayingBrilliancePoint = 0;
    }

    public Action onWordLengthWrong;
    public void WordLengthWrong() {
        if (onWordLengthWrong != null) {
            onWordLengthWrong.Invoke();
        }
    }

    public Action onPickupCorrectWord;
    public void PickupCorrectWord() {
        if (onPickupCorrectWord != null) {
            onPickupCorrectWord.Invoke();
        }
    }

    public Action onPickupWrongWord;
    public void PickupWrongWord() {
        if (onPickupWrongWord != null) {
            onPickupWrongWord.Invoke();
        }
    }

    public Action<string> onPickupNewLevelWord;
    public void PickupNewLevelWord(string word) {
        if (onPickupNewLevelWord != null) {
            onPickupNewLevelWord.Invoke(word);
        }
    }

    public Action<string> onPickupExistedLevelWord;
    public void PickupExistedLevelWord(string word) {
        if (onPickupExistedLevelWord != null) {
            onPickupExistedLevelWord.Invoke(word);
        }
    }

    public Action<string> onPickupNewDictionaryWord;
    public void PickupNewDictionaryWord(string word) {
        if (onPickupNewDictionaryWord != null) {
            onPickupNewDictionaryWord.Invoke(word);
        }
    }

    public Action<string> onPickupExistedDictionaryWord;
    public void PickupExistedDictionaryWord(string word) {
        if (onPickupExistedDictionaryWord != null) {
            onPickupExistedDictionaryWord.Invoke(word);
        }
    }

    private void Awake() {
        // Set in Awake so other components can reach this instance from their Start.
        Instance = this;
    }

    void Start() {
        SingleInstance<GameEventController>.Instance.onAddWord += AddWord;
        SingleInstance<GameEventController>.Instance.onFingerLeftScreen += CheckOnFingerLeftScreen;
        SingleInstance<GameEventController>.Instance.onWordReveal += Combo;
        SingleInstance<GameEventController>.Instance.onBonusWordReveal += Combo;
        SingleInstance<GameEventController>.Instance.onRemoveSelectWordAtIndex += removeWord;
        SingleInstance<GameEventController>.Instance.onLevelCompleted += SyncTempBrilliancePointOnLevelCompleted;
        // BonusWordBtn's instance must exist when this Start runs, since its handler is attached
        // here.
        onPickupExistedDictionaryWord += SingleInstance<BonusWordBtn>.Instance.BonusWordAlreadyExist;
        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += cleanWords;
    }

    void onGuideViewPresent(string type)
    {
        // Selection is kept through the two first-entry guide steps; any other guide clears it.
        if (type.Equals("FirstEnterGame1")||type.Equals("FirstEnterGame2")) return;
        if (pickupedWords.Count > 0)
        {
            cleanWords();
        }
    }

    void OnEnable()
    {
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
    }

    void OnDisable()
    {
        SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onSwipeInterrupt;
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;
    }

    void AddWord(WordGestureReceiver receiver)
    {
        this.pickupedWords.Add(receiver);
        receiver.Select();
        pickupWordChange();
    }

    void removeWord(int idx) {
        // idx must be a valid index into pickupedWords; the receiver is unflagged and cancelled
        // before leaving the list.
        this.pickupedWords[idx].didAddToList = false;
        this.pickupedWords[idx].Cancel();
        this.pickupedWords.RemoveAt(idx);
        pickupWordChange();
    }

    void cleanWords()
    {
        // Raises no word-change event; callers that need the display emptied invoke
        // onPickupWordChange with an empty string themselves.
        foreach (var word in pickupedWords)
        {
            word.didAddToList = false;
            word.Cancel();
        }
        pickupedWords.Clear();
    }

    void onSwipeInterrupt()
    {
        if (pickupedWords.Count > 0) 
        {
            this.cleanWords();
        }
    }


    void pickupWordChange()
    {
        if (onPickupWordChange != null)
        {
            // Built only when someone listens; receivers with characters a, c, t produce ACT.
            var sb = new StringBuilder();
            foreach (var word in pickupedWords)
            {
                sb.Append(word.character);
            }
            onPickupWordChange.Invoke(sb.ToString().ToUpper());
        }
    }

    void CheckOnFingerLeftScreen()
    {
        // Lifting with nothing selected counts as wrong only while a requested word is set.
        if (this.pickupedWords.Count == 0)
        {
            if (!this.RequestMatchWord.Equals(string.Empty))
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_wrong", false);
                PickupWrongWord();
                this.tempPlayingBrilliancePoint = 0;
            }
            return;
        }
        // A length rejected by MatchedWordHandler clears the selection, the display and the combo
        // before any matching.
        if (SingleInstance<MatchedWordHandler>.Instance.isWordLengthWrong(pickupedWords.Count))
        {
            WordLengthWrong();
            cleanWords();
            if (onPickupWordChange != null)
            {
                onPickupWordChange.Invoke(string.Empty);
            }
            this.tempPlayingBrilliancePoint = 0;
            SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_wrong", false);
            return;
        }
        // With zero handled above, this is a single letter, which is never matched and is reported
        // wrong only in requested-word mode.
        if (pickupedWords.Count <= 1)
        {
            if (!this.RequestMatchWord.Equals(string.Empty))
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_wrong", false);
                PickupWrongWord();
            }
            cleanWords();
            if (onPickupWordChange != null)
            {
                onPickupWordChange.Invoke(string.Empty);
            }

            this.tempPlayingBrilliancePoint = 0;
            return;
        }
        var sb = new StringBuilder();
        foreach (var word in pickupedWords)
        {
            sb.Append(word.character);
        }
        var pickupedWord = sb.ToString().ToUpper();
        if (!this.RequestMatchWord.Equals(string.Empty))
        {
            // Both sides are upper-cased, so case does not matter; in this mode even a repeated
            // word plays the right sound.
            if (RequestMatchWord.ToUpper().Equals(pickupedWord))
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_right", false);
                PickupCorrectWord();
                if (SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(pickupedWord))
                {
                    SingleInstance<MatchedWordHandler>.Instance.AddWord(pickupedWord);
                    PickupNewLevelWord(pickupedWord);
                }
                else 
                {
                    PickupExistedLevelWord(pickupedWord);
                    this.tempPlayingBrilliancePoint = 0;
                }
            }
            else
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_wrong", false);
                PickupWrongWord();
                this.tempPlayingBrilliancePoint = 0;
            }
            cleanWords();
            return;
        }
        bool match = SingleInstance<MatchedWordHandler>.Instance.Match(pickupedWord);
        if (match)
        {
            // PickupCorrectWord fires before the new-or-existing split, so its listeners see every
            // level hit, repeats included.
            PickupCorrectWord();
            bool isNew = SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(pickupedWord);
            if (isNew)
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_right", false);
                SingleInstance<MatchedWordHandler>.Instance.AddWord(pickupedWord);
                PickupNewLevelWord(pickupedWord);
            }
            else
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_already", false);
                PickupExistedLevelWord(pickupedWord);
                this.tempPlayingBrilliancePoint = 0;
            }
            cleanWords();
            return;
        }
        bool dictionaryMatchResult = SingleInstance<WordDictionary>.Instance.Match(pickupedWord);
        // Dictionary words count only when the level being played is the latest unlocked one; on
        // replayed levels they fall through to a miss.
        if (dictionaryMatchResult && SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel)
        {
            PickupCorrectWord();
            bool isNewMatchWord = SingleInstance<WordDictionary>.Instance.isNewMatchWord(pickupedWord);
            if (isNewMatchWord)
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_bonus", false);
                SingleInstance<WordDictionary>.Instance.AddWord(pickupedWord);
                PickupNewDictionaryWord(pickupedWord);
            }
            else 
            {
                SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_already", false);
                PickupExistedDictionaryWord(pickupedWord);
                this.tempPlayingBrilliancePoint = 0;
            }
            cleanWords();
            return;
        }

        {
            // Anything left is a miss; PickupLetterTextController clears its own text when the
            // wrong event reaches it.
            this.tempPlayingBrilliancePoint = 0;
            SingleInstance<SoundManager>.Instance.PlayAudioEffect("game_word_wrong", false);
            PickupWrongWord();
            cleanWords();
        }
  }
}
