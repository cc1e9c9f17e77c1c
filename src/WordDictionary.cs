/*
 * Loads per-level bonus words, per-level special words and interface text for the current
 * language, and answers whether a typed word is a bonus word of the current level. Awake reads the
 * three source strings on the main thread and starts a worker thread. That thread parses them into
 * AllLevelBonusWord, AllLevelSpecialWord and the GameData.language_ fields while holding
 * lockInitBonusWord, and Match takes the same lock. The player's found bonus words are kept in
 * playerDiscoveredBonusWord and persisted through GameData as one string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System;
using Cross.Utils;
using SimpleJSON;

public class WordDictionary : SingleInstance<WordDictionary>
{


	//all bonus word in player
	public List<string> playerDiscoveredBonusWord = new List<string> ();


	/// <summary>
	/// All level bonus word hash table (level -> bonus words)
	/// </summary>

	public Dictionary<int, List<string> > AllLevelBonusWord = new Dictionary<int, List<string> > ();	

	/// <summary>
	/// Keyed by level order like AllLevelBonusWord, but only levels whose line contains a '-' get
	/// an entry.
	/// </summary>
	public Dictionary<int, string> AllLevelSpecialWord = new Dictionary<int, string>();

	//found all defination i english language.
	public Dictionary<string, PartOfSpeechMeanings> AllWordDictionary = new Dictionary<string, PartOfSpeechMeanings> ();


	/// <summary>
	/// Held for the whole parse on the worker thread and for each Match read, so the bonus table is
	/// never read half built.
	/// </summary>
	private object lockInitBonusWord = new object ();
	/// <summary>
	/// These strings are filled in Awake, and the first two are cleared once parsed.
	/// </summary>
	string bonusWordString = string.Empty;
    string specialWordString = string.Empty;
	string languageString = string.Empty;
	object lockedInitDictionary = new object ();

	void Awake ()
	{
		SingleInstance<WordDictionary>.Instance = this;

		bonusWordString = getBonusWordEncrypyString();
		
        specialWordString = getSpecialWordEncrypyString();

		//--------------get lang by lang string file ---------------
		languageString = getLanguageString();

		initBonusWordThread ();

		
	}

	//read playerData to get all playerdiscover bonus word
	public void FetchLastRecordBonusWord ()
	{
		
		// Replaces the in-memory list with the saved one.
		this.playerDiscoveredBonusWord = GameData.stringToList (SingleInstance<GameData>.Instance.BonusDictionaryWordString);
		
	}

	void SaveLastResourdBonusWord ()
	{
		// An empty list resets the saved bonus words instead of storing an empty string.
		if (playerDiscoveredBonusWord.Count == 0) {
			SingleInstance<GameData>.Instance.ResetDictionaryBonus ();
		} else {
			SingleInstance<GameData>.Instance.BonusDictionaryWordString = GameData.arrayToString (playerDiscoveredBonusWord);

		}
		
	}
	
	//Match result
	public bool Match (string word)
	{
        // A level without a bonus entry logs the error and returns false rather than throwing; a
        // read waits while the thread is still filling the table.
        try
        {
            lock (lockInitBonusWord) return this.AllLevelBonusWord[SingleInstance<GameInfoHolder>.Instance.currentLevel.order].Contains(word);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
        return false;
		
	}
	
	public bool isNewMatchWord (string word)
	{
		return !this.playerDiscoveredBonusWord.Contains (word);
	}

	/// <summary>
	/// Adds without a duplicate check, then saves the whole list and raises BonusWordReveal.
	/// </summary>
	public void AddWord (string word)
	{


		this.playerDiscoveredBonusWord.Add (word);
		SaveLastResourdBonusWord ();
		SingleInstance<GameEventController>.Instance.BonusWordReveal ();
		
	}




	#region init Bonus word thread

	void initBonusWordThread ()
	{
		// A plain Thread runs the parse off the main thread; nothing joins it, so readers rely on
		// the lock to wait for it.
		Thread thread = new Thread (new ThreadStart (InitBonusWordHashTable));

		thread.Start ();
	}
	

	void InitBonusWordHashTable ()
	{
		lock (lockInitBonusWord) {

			string line;
			char[] levelSplits = { '-' };
			char[] words = { ';' };

			//init Bonus word hash_table
			string data = bonusWordString;
			bonusWordString = string.Empty;
			// Keys come from line position, not from the text before '-': a line reading
			// 'x-ACT;CAT' at index 6 is stored as level 7 with ACT and CAT.
			string[] lines = data.Split ('\n');
			for (int i = 0; i < lines.Length; i++) {
				line = lines [i];
				// Only dt[1] is used, so any text after a second '-' on a line is dropped.
				string[] dt = line.Split (levelSplits);
				
				List<string> bonusWordList = new List<string> ();
				// A line with no '-', or with nothing after it, still gets an empty list, so later
				// lines keep their level numbers; a trailing newline adds one more empty entry.
				if (dt.Length > 1 && !dt [1].Equals (string.Empty)) {
				
					
					string[] al = dt [1].Split (words);
					for (int j = 0; j < al.Length; j++) {
						
						bonusWordList.Add (al [j]);
					}
				}
				AllLevelBonusWord.Add (i + 1, bonusWordList);
			}

            data = specialWordString;
            specialWordString = string.Empty;
            lines = data.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                line = lines[i];
                string[] dt = line.Split(levelSplits);
               
               
                if (dt.Length > 1)
                {
                    AllLevelSpecialWord.Add(i + 1, dt[1]);
                }
            }

			//language Data by language string
			JSONNode lang = JSON.Parse(languageString);

			// Keys absent from the JSON leave the matching field null or empty, depending on
			// SimpleJSON's conversion to string.
			GameData.language_play = lang["play"];
			GameData.language_level_x = lang["level_x"];
			GameData.language_comming_soon = lang["comming_soon"];
			GameData.language_daily_reward = lang["daily_reward"];
			GameData.language_pick_your_gift = lang["pick_your_gift"];
			GameData.language_congratulation = lang["congratulation"];
			GameData.language_collect = lang["collect"];
			GameData.language_brilliance = lang["brilliance"];
			GameData.language_settings = lang["settings"];
			GameData.language_music = lang["music"];
			GameData.language_sound = lang["sound"];
			GameData.language_notifications = lang["notifications"];
			GameData.language_privacy_policy = lang["privacy_policy"];
			GameData.language_contact_us = lang["contact_us"];
			GameData.language_support = lang["support"];
			GameData.language_not_delete = lang["not_delete"];
			GameData.language_shop = lang["shop"];
			GameData.language_remove_ads = lang["remove_ads"];
			GameData.language_more = lang["more"];
			GameData.language_hot = lang["hot"];
			GameData.language_best = lang["best"];
			GameData.language_video_coins = lang["video_coins"];
			GameData.language_watch = lang["watch"];
			GameData.language_first_word_1 = lang["first_word_1"];
			GameData.language_first_word_2 = lang["first_word_2"];
			GameData.language_next = lang["next"];
			GameData.language_notification1 = lang["notification1"];
			GameData.language_notification2 = lang["notification2"];
			GameData.language_notification3 = lang["notification3"];
			GameData.language_chapter_complete = lang["chapter_complete"];
			GameData.language_collect_x = lang["collect_x"];
			GameData.language_bonus_words_title = lang["bonus_words_title"];
			GameData.language_bonus_words_content = lang["bonus_words_content"];
			GameData.language_wrong_word_length = lang["wrong_word_length"];
			GameData.language_bonus_found_guide = lang["bonus_found_guide"];
			GameData.language_got_it = lang["got_it"];
			GameData.language_bonus_word_already_found = lang["bonus_word_already_found"];
			GameData.language_rate_content = lang["rate_content"];
			GameData.language_rate_us = lang["rate_us"];
			GameData.language_sale = lang["sale"];
			GameData.language_first_word = lang["first_word"];
			GameData.language_second_word = lang["second_word"];
			GameData.language_need_more_coins = lang["you_need_more_coins"];

            }
		
	}


    private string getBonusWordEncrypyString()
    {
        return SafetyUtils.Decompress(BackgroundControl.GetBonusFile());

    }

    private string getSpecialWordEncrypyString()
    {

        return SafetyUtils.Decompress(BackgroundControl.GetSpecialFile());

    }


	/// <summary>
	/// Resources.Load is called here on the main thread, as Unity requires, and the worker thread
	/// only parses the returned string. The asset must exist as a TextAsset, since a failed load or
	/// cast leaves st null.
	/// </summary>
	private string getLanguageString()
	{
		TextAsset st = Resources.Load(BackgroundControl.GetLanguageFile()) as TextAsset;
		return st.text;
	}


    

	#endregion



}



/// <summary>
/// Each definition may contains several part of speeched
/// </summary>
public class PartOfSpeechMeanings
{
	public PartOfSpeechMeaningItem[] meaningItems;
	
	string _description = string.Empty;

	/// <summary>
	/// Built on first read and cached. Items are numbered across all parts of speech, so noun
	/// meanings a and b and a verb meaning c give '1.(noun) a', '2.(noun) b' and '3.(verb) c', each
	/// followed by a blank line.
	/// </summary>
	public string Description
	{
		get{
			// An empty result is not cached, so a definition with no meanings is rebuilt on every
			// read; changes to meaningItems after the first non-empty build are not reflected.
			if (_description.Equals(string.Empty)) {
				StringBuilder strbld = new StringBuilder ();
				int order = 0;
				for (int i = 0; i < meaningItems.Length; i++) {
					
					// meaningItems and every MeaningList must be non-null here.
					for (int j = 0; j < meaningItems[i].MeaningList.Length; j++) {
						
						order++;
						strbld.Append (order.ToString ());
						strbld.Append (string.Format (".({0}) ", meaningItems [i].PartOfSpeech));
						strbld.Append (meaningItems [i].MeaningList [j]);
						strbld.Append ("\n");
						strbld.Append ("\n");
					}
				}
				
				
				_description = strbld.ToString ();
			}
			
			return _description;
		}
	}
}

public class PartOfSpeechMeaningItem
{
	public string PartOfSpeech;
	public string[] MeaningList;
}
