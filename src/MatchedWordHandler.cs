/*
 * Tracks which words of the current level have been matched and which remain, and persists the
 * matched list through GameData. OnEnable rebuilds the lists from the saved string and the current
 * level, then after a short delay reports a near-finished or finished level. AddWord updates the
 * lists for each new match and raises the reveal, one-word-to-go and completion events. Invoke and
 * CancelInvoke refer to methods by name, so those methods must keep their names.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchedWordHandler : SingleInstance<MatchedWordHandler> {

	public List<int> wordLengthList = new List<int>();		// length of current level word

	public List<string> matchedLevelWord = new List<string> ();						//current level matched word 
	public List<string> levelWord = new List<string> ();							//level word
	public List<string> unMatchedLevelWord = new List<string>();

	void Awake(){
		SingleInstance<MatchedWordHandler>.Instance = this;
        Invoke("addEvent", 0.2f);
	}

	void addEvent()
	{
		SingleInstance<GameEventController>.Instance.onOneWordToGo += this.lastWord;
	}

	void OnEnable(){
		FetchLastRecordLevelWord();
		SetLevelWord();
		updateWordLength();
		Invoke("CheckOnEnable",0.15f);
	}
    void OnDisable()
    {
        CancelInvoke();
    }

    void CheckOnEnable()
    {
		// The 0.15 seconds before this check plus 2.85 here give the same 3-second delay that
		// AddWord uses.
		if(unMatchedLevelWord.Count == 1){
			Invoke("oneWordToGo" , 2.85f);
		}
		
		if(levelCompleted){
			SingleInstance<GameEventController>.Instance.WordCollectCompleted();
			Invoke("CheckIfAlreadyFinishLevelLastTime",0.35f);
		}
    }

	void updateWordLength(){
		this.wordLengthList.Clear();
		//init the wordLength List
		
		for(int i =0 ; i < this.levelWord.Count ; i ++){			
			// Keeps distinct lengths only: level words CAT, ACT and TACO give [3, 4].
			if (this.wordLengthList.Contains(this.levelWord[i].Length))	
				continue;			
			this.wordLengthList.Add (this.levelWord[i].Length);			
		}
	}
	
	void SetLevelWord(){
		this.levelWord.Clear();
		this.unMatchedLevelWord.Clear();
		
		//update the level word
		for (int i =0 ; i < SingleInstance<GameInfoHolder>.Instance.currentLevel.puzzleItems.Length ; i ++){
			
			this.levelWord.Add (SingleInstance<GameInfoHolder>.Instance.currentLevel.puzzleItems[i].puzzle);
			this.unMatchedLevelWord.Add(SingleInstance<GameInfoHolder>.Instance.currentLevel.puzzleItems[i].puzzle);
		}
		
		
		// Saved words that are not in this level are skipped, so matched CAT and DOG against level
		// words CAT and ACT leave only ACT unmatched.
		for(int i =0 ; i < this.matchedLevelWord.Count ; i++){
			
			if (!this.levelWord.Contains (this.matchedLevelWord[i]))	
				continue;			
			
			if(this.unMatchedLevelWord.Contains (this.matchedLevelWord[i]))
				this.unMatchedLevelWord.Remove (this.matchedLevelWord[i]);	
		}

	}
	
	void FetchLastRecordLevelWord(){
		
		this.matchedLevelWord = GameData.stringToList (GameData.Instance.MatchLevelWordString);
		
	}
	
	void SaveLastResourdBonusWord(){
		
		// With nothing matched, only ResetDictionaryBonus is called; otherwise both the matched
		// and the unmatched lists are stored.
		if (matchedLevelWord.Count == 0)
		{
			GameData.Instance.ResetDictionaryBonus();
		}else{
			GameData.Instance.MatchLevelWordString = GameData.arrayToString(matchedLevelWord);
			
			GameData.Instance.UnMatchLevelWordString = GameData.arrayToString(unMatchedLevelWord);
		}
		
		
		
	}

	//check if the length is contain in the wordLength list;
	public bool isWordLengthWrong(int length){
		return !this.wordLengthList.Contains (length);
	}

	
	public bool Match(string word){
		return levelWord.Contains(word);
	}
	

	public bool isNewMatchWord(string word){		
		return !this.matchedLevelWord.Contains (word);
	}

	public void AddWord(string word){
		
		this.matchedLevelWord.Add(word);
		// List.Remove drops only the first equal entry and does nothing for a word that is not
		// present.
		this.unMatchedLevelWord.Remove(word);
		SaveLastResourdBonusWord();
		
		SingleInstance<GameEventController>.Instance.WordReveal();

		if(unMatchedLevelWord.Count == 1){
			Invoke("oneWordToGo" , 3f);
		}
		

		if(levelCompleted){
			// Cancels a one-word-to-go call scheduled by an earlier match so it cannot fire after
			// completion.
			CancelInvoke("oneWordToGo");
			SingleInstance<GameEventController>.Instance.WordCollectCompleted();
		}
	}
	
	

	void oneWordToGo(){
		// Rechecked because another word may have been matched during the delay.
		if(unMatchedLevelWord.Count == 1){
			SingleInstance<GameEventController>.Instance.OneWordToGo();
			
		}
	}

	public void lastWord(){
		SingleInstance<LetterGridLayout>.Instance.HintLastWord();
		
	}

	/// <summary>
	/// Complete when no level word is left unmatched; saved matches of another level do not count.
	/// </summary>
	public bool levelCompleted{
		get {
			return this.unMatchedLevelWord.Count == 0;
		}

	}

	void CheckIfAlreadyFinishLevelLastTime()
	{
		SingleInstance<GameController>.Instance.checkCompletedWord();
	}
}
