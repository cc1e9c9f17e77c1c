/*
 * Builds a crossword-style letter grid for one word level and drives every later change to it.
 * SetSubviewLayout sizes the cells to fit the container and places pooled cell objects at each
 * letter coordinate, mirroring columns for Arabic. It fills two shared tables: one object per
 * coordinate, and one ordered cell list per puzzle word, with crossing words sharing a cell.
 * Letter-picker events, guide views, hint calls and reward calls then reveal, animate or shake
 * cells through these tables. Hinted letters are saved to PlayerPrefs and replayed on the next
 * layout, and a response flag blocks taps during guides, game completion and timed delays.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using GUIToolkit.Array;

/// <summary>
/// 字母网格布局。
/// 根据关卡对象的数据动态生成字母格子。
/// </summary>
public class LetterGridLayout : SingleInstance<LetterGridLayout>
{
    /// <summary>
    /// 关卡数据对象
    /// </summary>
    public WordLevel LevelData;

    public Transform coinTarget;

    #region changable props
    /// <summary>
    /// 根容器
    /// </summary>
    public RectTransform containerTransform;

    /// <summary>
    /// 对象池
    /// </summary>
    public ObjectPoolSimple objectPool;

    /// <summary>
    /// 子格子的最大尺寸
    /// </summary>
    public float MaxCellSize = 172f;

    /// <summary>
    /// 子格子间水平间隔
    /// </summary>
    public float CellSpaceX = 5f;

    /// <summary>
    /// 子格子间垂直间隔
    /// </summary>
    public float CellSpaceY = 5f;
    #endregion

    /// <summary>
    /// 网格最大宽度
    /// </summary>
    public float maxGridLayoutWidth = 1024;

    /// <summary>
    /// 网格最大高度
    /// </summary>
    public float maxGridLayoutHeight = 900;

    /// <summary>
    /// 指示图片
    /// </summary>
    public RectTransform hintObjectRect;

    /// <summary>
    /// 容器对象
    /// </summary>
    private Transform selfTransform;

    /// <summary>
    /// 向字牌飞出的单词的文本颜色是否深蓝。
    /// </summary>
    public bool textColorIsDeepBlue;

    #region dictionary
    /// <summary>
    /// Coordinate2D引用对象对照表。
    /// </summary>
    public Dictionary<Coordinate2D, GameObject> levelCellDic = new Dictionary<Coordinate2D, GameObject>();

    /// <summary>
    /// 单词到格子列表的映射。
    /// </summary>
    public Dictionary<string, List<GameLetterGridCell>> LevelPuzzle_CellDictionary = new Dictionary<string, List<GameLetterGridCell>>();

    //点击格子响应忙碌。
    private bool buttonCanReSponse = true;

    #endregion

    /// <summary>
    /// Registers this object as the shared instance in Awake, so lookups made from other
    /// components' Start methods find it, and caches the transform that later sizing casts to
    /// RectTransform.
    /// </summary>
    void Awake()
    {
        SingleInstance<LetterGridLayout>.Instance = this;
        selfTransform = transform;
    }

    void Start()
    {
        // The usable area is the rect minus one spacing on each side. A rect 1080 wide with
        // CellSpaceX 5 gives 1070. SetSubviewLayout recomputes both values each time a level is
        // laid out.
        maxGridLayoutWidth = ((RectTransform)selfTransform).rect.width - 2 * CellSpaceX;
        maxGridLayoutHeight = ((RectTransform)selfTransform).rect.height - 2 * CellSpaceY;

        //订阅事件。
        SingleInstance<PickupedLetterHandler>.Instance.onPickupNewLevelWord += OnNewWordMatch;
        // A newly found word reveals and animates its cells, while a pick of a word already found
        // only shakes them.
        SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedLevelWord += OnMatchedWordMatchAgain;

        //订阅事件。
        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += OnGuideViewPresent;
        // Guide views temporarily change the look of particular words' cells, and the first-game
        // guide also toggles tap response.
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += OnGuideViewDismiss;

        //订阅事件。
        SingleInstance<GameEventController>.Instance.onWordCollectCompleted += disableButtonOnGameComplete;
    }

    /// <summary>
    /// Each enable clears any lock left by game completion or a guide, so taps work again when the
    /// grid is shown anew.
    /// </summary>
    private void OnEnable()
    {
        buttonCanReSponse = true;
    }

    /// <summary>
    /// Once all words are collected, taps stay blocked until EnableButton runs or the object is
    /// re-enabled.
    /// </summary>
    public void disableButtonOnGameComplete()
    {
        buttonCanReSponse = false;
    }

    /// <summary>
    /// Blocks taps and schedules EnableButton by name. Each call adds its own scheduled re-enable,
    /// so DisableButtonFor(2) followed by DisableButtonFor(5) unblocks at 2 seconds.
    /// </summary>
    public void DisableButtonFor(float delay)
    {
        buttonCanReSponse = false;
        Invoke("EnableButton", delay);
    }

    void EnableButton()
    {
        buttonCanReSponse = true;
    }

    /// <summary>
    /// Hides the hint marker so it is not left showing when the grid is disabled.
    /// </summary>
    private void OnDisable()
    {
        HideHintObject();
    }

    /// <summary>
    /// Rebuilds the grid for a level in a fixed order: sizing, clearing old cells, placing letters,
    /// marking the star word, filling matched words, then filling saved hint letters. The last
    /// three steps look cells up by word or coordinate, so they must run after the tables are
    /// filled.
    /// </summary>
    public void SetSubviewLayout(WordLevel level)
    {
        maxGridLayoutWidth = ((RectTransform)selfTransform).rect.width - 2 * CellSpaceX;
        maxGridLayoutHeight = ((RectTransform)selfTransform).rect.height - 2 * CellSpaceY;
        this.LevelData = level;

        //先确定大小
        float cellLength = MaxCellSize;
        // Cell size is the smallest of the width fit, the height fit and MaxCellSize. For a 1070
        // by 890 area with 5 columns, 7 rows and spacing 5, the width fit is (1070-20)/5 = 210 and
        // the height fit is (890-30)/7 ≈ 122.86, so cells are about 122.86.
        float lengthWidth = (maxGridLayoutWidth - (level.columnLength - 1) * CellSpaceX) / (level.columnLength);
        float lengthHeight = (maxGridLayoutHeight - (level.rowLength - 1) * CellSpaceY) / (level.rowLength);
        cellLength = Mathf.Min(Mathf.Min(lengthWidth, lengthHeight), MaxCellSize);

        // The container holds n cells plus n+1 gaps, leaving a gap before the first cell and after
        // the last. Five columns of 122.86 with spacing 5 give 614.3 + 30 = 644.3 wide.
        containerTransform.sizeDelta = new Vector2(level.columnLength * cellLength + (level.columnLength + 1) * CellSpaceX,
                                                   level.rowLength * cellLength + (level.rowLength + 1) * CellSpaceY);

        // Old cells go back to the pool and both tables are cleared first. Otherwise the
        // coordinate check below would reuse the previous level's cells, and adding a repeated
        // word key would throw.
        ReturnAllCell();

        Color seriesColor = SingleInstance<ColorConfig>.Instance.currentSeriesColor;

        foreach (WordPuzzleItem item in level.puzzleItems)
        {
            char[] letters = item.puzzle.ToCharArray();

            List<GameLetterGridCell> cellListOfThisPuzzle = new List<GameLetterGridCell>();

            for (int j = 0; j < letters.Length; j++)
            {
                // Horizontal words step across columns from item.column, and other directions keep
                // the column. A horizontal word starting at column 2 puts its letter j=2 at x=4.
                int theX = item.direction != PuzzleDirection.Horizontal ? item.column : item.column + j;
                //阿拉伯语特殊处理
                if (BackgroundControl.is_ar_language)
                {
                    // For Arabic, columns are mirrored as columnLength-1-x. With 6 columns, x=4
                    // becomes 1, so horizontal words run right to left.
                    theX = (item.direction != PuzzleDirection.Horizontal) ? level.columnLength - 1 - item.column : level.columnLength - 1 - (item.column + j);
                }

                // Vertical words step down rows from item.row, and other directions keep the row.
                int theY = item.direction != PuzzleDirection.Vertical ? item.row : item.row + j;

                Coordinate2D coordinate = new Coordinate2D(theX, theY);

                // Where words cross, the first word to reach a coordinate creates the cell and
                // sets its letter. Later words only add the same cell to their own list.
                if (levelCellDic.ContainsKey(coordinate))
                {
                    //当前字母已经存在
                    cellListOfThisPuzzle.Add(levelCellDic[coordinate].GetComponent<GameLetterGridCell>());
                }
                else
                {
                    //当前字母还不存在
                    GameObject o = getCellObject();
                    levelCellDic.Add(coordinate, o);
                    o.transform.SetParent(containerTransform, false);
                    // Scale is cellLength divided by 158; a cell length of 122.86 gives about
                    // 0.78.
                    o.transform.localScale = Vector3.one * (cellLength / 158f);
                    RectTransform rectTransform = o.transform as RectTransform;

                    //修改子格子的坐标
                    if (item.direction == PuzzleDirection.Horizontal)
                    {
                        // x is cellLength*x + (x+1)*CellSpaceX, and y is the same formula negated
                        // so rows go downward. For x=2, a cell length of 100 and spacing 5, x is
                        // 215.
                        rectTransform.anchoredPosition = new Vector2((cellLength * theX) + (theX + 1) * CellSpaceX, ((cellLength * theY) + (theY + 1) * CellSpaceY) * -1f);
                    }
                    else
                    {
                        rectTransform.anchoredPosition = new Vector2((cellLength * theX) + (theX + 1) * CellSpaceX, ((cellLength * theY) + (theY + 1) * CellSpaceY) * -1f);
                    }

                    GameLetterGridCell cell = o.GetComponent<GameLetterGridCell>();
                    // Reset clears whatever state the cell object held before, since objects
                    // returned by ReturnAllCell can come back from the pool.
                    cell.Reset();
                    cellListOfThisPuzzle.Add(cell);
                    cell.SetViewToOrigin(letters[j].ToString(), seriesColor, false);
                }
            }
            // Puzzle words must be unique within a level, because Dictionary.Add throws
            // ArgumentException on a repeated key.
            LevelPuzzle_CellDictionary.Add(item.puzzle, cellListOfThisPuzzle);
        }

        // Star words are marked only when the shown level is the highest unlocked one.
        if (level.order == SingleInstance<GameData>.Instance.UnlockLevel)
        {
            DetectiveStarWord();
        }

        // Previously matched words are filled first, then individually hinted letters of unmatched
        // words are restored.
        revealLastMatchedWord();
        FetchSavedHintWord();
    }

    /// <summary>
    /// 在一个关卡里查找出添加东西的那一个单词。
    /// </summary>
    private void DetectiveStarWord()
    {
        //特殊关卡对象对照表中存储着这一关的特殊单词。
        if (!SingleInstance<WordDictionary>.Instance.AllLevelSpecialWord.ContainsKey(this.LevelData.order))
        {
            return;
        }

        // The special word is keyed by level order; levels without an entry return above without
        // starring anything.
        string specialWord =  SingleInstance<WordDictionary>.Instance.AllLevelSpecialWord[this.LevelData.order];

        //找出格子
        for (int i = 0; i < LevelData.puzzleItems.Length; i++)
        {

            // The word is matched against the uppercased special word. If the stored word is
            // already uppercase, every cell is starred; otherwise only the first cell is. For
            // example, a stored "cat" against the puzzle "CAT" stars only the C.
            WordPuzzleItem item = LevelData.puzzleItems[i];

            //寻找匹配
            if (!item.puzzle.Equals(specialWord.ToUpper()))
            {
                continue;
            }

            bool revealWhole = true; //是否显示整个单词
            if(!item.puzzle.Equals(specialWord))
            {
                revealWhole = false;
            }

            //匹配成功
            switch(item.direction)
            {
                case PuzzleDirection.Horizontal:
                    {
                        List<GameObject> starMatchList = new List<GameObject>();
                        bool trueStarWord = true; //是否在字母两端都断开。

                        for (int j = 0; j < item.puzzle.Length; j++)
                        {
                            int theX = item.column + j;
                            //阿拉伯语特殊处理
                            if (BackgroundControl.is_ar_language)
                            {
                                // Applies the same Arabic mirroring as SetSubviewLayout so that
                                // the coordinates hit the keys stored there; a mismatch would
                                // throw KeyNotFoundException at the lookup below.
                                theX = LevelData.columnLength - 1 - (item.column + j);
                            }

                            int theY = item.row;

                            Coordinate2D coordinate = new Coordinate2D(theX, theY);

                            //检查四方向
                            Coordinate2D left = coordinate.Top();
                            Coordinate2D right = coordinate.Bottom();

                            starMatchList.Add(levelCellDic[coordinate]);
                        }

                        if (trueStarWord)
                        {
                            if (revealWhole)
                            {
                                foreach (GameObject o in starMatchList)
                                {
                                    GameLetterGridCell cell = o.GetComponent<GameLetterGridCell>();
                                    cell.SetIsStarWord();
                                }
                            }
                            else
                            {
                                // Only the first cell is starred here. In both branches the first
                                // cell ends up starred, which is what the guide handlers test to
                                // find the star word.
                                GameObject o = starMatchList[0];
                                GameLetterGridCell cell = o.GetComponent<GameLetterGridCell>();
                                cell.SetIsStarWord();
                            }
                        }
                    }
                    break;
                case PuzzleDirection.Vertical:
                    {
                        List<GameObject> starMatchList = new List<GameObject>();
                        bool trueStarWord = true; //是否在字母两端都断开。

                        for (int j = 0; j < item.puzzle.Length; j++)
                        {
                            int theX = item.column;
                            //阿拉伯语特殊处理
                            if (BackgroundControl.is_ar_language)
                            {
                                // Vertical words keep a mirrored column and step through rows,
                                // matching the layout coordinates.
                                theX = LevelData.columnLength - 1 - item.column;
                            }

                            int theY = item.row + j;

                            Coordinate2D coordinate = new Coordinate2D(theX, theY);

                            //检查四方向
                            Coordinate2D left = coordinate.Left();
                            Coordinate2D right = coordinate.Right();

                            starMatchList.Add(levelCellDic[coordinate]);
                        }

                        if (trueStarWord)
                        {
                            if (revealWhole)
                            {
                                foreach (GameObject o in starMatchList)
                                {
                                    GameLetterGridCell cell = o.GetComponent<GameLetterGridCell>();
                                    cell.SetIsStarWord();
                                }
                            }
                            else
                            {
                                GameObject o = starMatchList[0];
                                GameLetterGridCell cell = o.GetComponent<GameLetterGridCell>();
                                cell.SetIsStarWord();
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Takes a cell object from the pool; ReturnAllCell hands objects back to the same pool.
    /// </summary>
    private GameObject getCellObject()
    {
        return objectPool.New();
    }

    /// <summary>
    /// Each cell is returned exactly once because levelCellDic has one entry per coordinate. The
    /// word table only holds shared references to those cells, so it is just cleared.
    /// </summary>
    private void ReturnAllCell()
    {
        foreach (GameObject go in levelCellDic.Values)
        {
            objectPool.Return(go);
        }
        levelCellDic.Clear();
        LevelPuzzle_CellDictionary.Clear();
    }

    /// <summary>
    /// 显示已经匹配过的单词去除空的动画。
    /// </summary>
    private void revealLastMatchedWord()
    {
        // Words recorded as matched are shown filled; words not in this level's table are skipped.
        foreach (string wordStr in SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord)
        {
            if (LevelPuzzle_CellDictionary.ContainsKey(wordStr))
            {
                List<GameLetterGridCell> wordCells = LevelPuzzle_CellDictionary[wordStr];
                foreach (GameLetterGridCell cell in wordCells)
                {
                    cell.SetViewToFillLetter();
                }
            }
        }
    }

    #region Interface Actions

    /// <summary>
    /// 根据点击的一个格子，出现相连的字母。
    /// 查找所有已解谜的单词，查找包含点击格子的单词，该单词的所有格子都已匹配，则显示。
    /// </summary>
    /// <param name="cell"></param>
    public void ShowWordExplanationAcrossThisGrid(GameLetterGridCell cell)
    {
        // Taps are ignored while a guide, a timed delay or game completion has locked the grid.
        if (!buttonCanReSponse)
        {
            return;
        }

        //收集符合条件的puzzle word。
        List<string> getSeenPuzzleStr = new List<string>();

        // Collects each word that contains the tapped cell and whose every cell is revealed. A tap
        // on a crossing cell can therefore collect two words.
        foreach(string wordStr in LevelPuzzle_CellDictionary.Keys)
        {
            List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[wordStr];
            bool needToMatch = true;
            if (cellList.Contains(cell))
            {
                foreach (GameLetterGridCell containerCell in cellList)
                {
                    if (!containerCell.isReveal)
                    {
                        needToMatch = false;
                        break;
                    }
                }

                if (needToMatch)
                {
                    getSeenPuzzleStr.Add(wordStr);
                }
            }
        }
    }

    /// <summary>
    /// Requires the word to be in this level's table, or the lookup throws. Cells are marked as
    /// about to reveal before CheckUnexpectedMatchWord runs, so that check counts them as filled
    /// and can register a crossing word this pick completes. The fly animation starts after that.
    /// </summary>
    public void OnNewWordMatch(string word)
    {        
        List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[word];

        foreach (GameLetterGridCell cell in cellList)
        {
            cell.MarkAsRevealBeforeAnimationComplete();
        }

        CheckUnexpectedMatchWord();

        SingleInstance<FlyWordController>.Instance.AnimationWordToCell(cellList, null);

        // Star rewards apply only on the highest unlocked level.
        if (SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel)
        {
            int havenotRevealedCount = 0;

            for (int i = 0; i < cellList.Count; i++)
            {
                // A cell already revealed, by a hint or a crossing word, earns no star again.
                if (cellList[i].isReveal)
                {
                    continue; //如果这个格子已经显示了东西，那么不应该加星。
                }
                if (cellList[i].isStarWord)
                {
                    // Star animations are staggered by the cell's index, so the cell at index 3
                    // starts after 0.3 s; the counted stars are awarded in one call below.
                    havenotRevealedCount++;
                    cellList[i].AnimateStar(i * .1f);
                }
            }

            if (havenotRevealedCount > 0)
            {
                SingleInstance<PlayerCoinManager>.Instance.PlayerRevealStarWord(havenotRevealedCount);
            }
        }
    }

    public void OnMatchedWordMatchAgain(string word)
    {
        List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[word];
        foreach (GameLetterGridCell cell in cellList)
        {
            cell.shakeAnimation();
        }
    }

    /// <summary>
    /// 随机显示一个单词的一个字母
    /// </summary>
    public void RandomRevealOneLetter()
    {

        // Does nothing once the level is complete. The price is priceForHint times
        // HintCostMultiply, and a short balance reports the failure and returns before any charge
        // or reveal.
        if (!SingleInstance<MatchedWordHandler>.Instance.levelCompleted)
        {
            if(SingleInstance<GameData>.Instance.CoinBalance < GameData.priceForHint * SingleInstance<GameData>.Instance.HintCostMultiply)
            {
                SingleInstance<GameEventController>.Instance.FailToHint();
                return;
            }

            SingleInstance<GameEventController>.Instance.PlayerUseHint();

            SingleInstance<SoundManager>.Instance.PlayAudioEffect("gamehint", false);

            // The keys are copied to a list so they can be reached through shuffled indexes.
            List<string> getSeenPuzzleStr = new List<string>();

            foreach (string wordStr in LevelPuzzle_CellDictionary.Keys)
            {
                getSeenPuzzleStr.Add(wordStr);
            }                                

            // countLimit is the longest word length, which bounds the letter positions scanned.
            int countLimit = 0;
            foreach (List<GameLetterGridCell> cellList in LevelPuzzle_CellDictionary.Values)
            {
                if (countLimit < cellList.Count)
                    countLimit = cellList.Count;
            }

            bool hasRevealed = false;
            // The scan goes through letter positions in order, and for each position tries the
            // words in a fresh random order. The first unrevealed cell found gets the hint. If
            // "CAT" has its C revealed and "DOG" has nothing revealed, position 0 picks D.
            for (int j = 0; j < countLimit && !hasRevealed; j++)
            {
                //输出的索引是什么 随机。
                int[] indexArray = new int[getSeenPuzzleStr.Count];
                for (int i = 0; i < getSeenPuzzleStr.Count; i++)
                {
                    indexArray[i] = i;
                }
                ArrayTool.Shuffle<int>(indexArray);
                for (int i = 0; i < indexArray.Length; i++)
                {
                    // Words shorter than the current position are skipped.
                    if (LevelPuzzle_CellDictionary[getSeenPuzzleStr[indexArray[i]]].Count <= j)
                    {
                        continue;
                    }
                    else
                    {
                        if (LevelPuzzle_CellDictionary[getSeenPuzzleStr[indexArray[i]]][j].isReveal)
                        {
                            continue;
                        }
                        else
                        {
                            hasRevealed = true;

                            LevelPuzzle_CellDictionary[getSeenPuzzleStr[indexArray[i]]][j].Hint();

                            // A hinted star cell animates at once and awards one star.
                            if (LevelPuzzle_CellDictionary[getSeenPuzzleStr[indexArray[i]]][j].isStarWord)
                            {
                                LevelPuzzle_CellDictionary[getSeenPuzzleStr[indexArray[i]]][j].AnimateStar(0f);
                                SingleInstance<PlayerCoinManager>.Instance.PlayerRevealStarWord(1);
                            }
                            // break leaves the shuffled-word loop, and hasRevealed ends the
                            // position loop, so at most one letter is hinted per call.
                            break;
                        }
                    }
                }
            }

            // The charge is recorded after the reveal. The follow-up order matters: completed
            // words are registered first, then only still-unmatched words are saved.
            SingleInstance<PlayerCoinManager>.Instance.PlayerUseAHint();

            CheckNewMatchAfterHint();
            SaveHintWordPiece();
        }
    }

    /// <summary>
    /// 显示出最后一个单词的位置。
    /// </summary>
    public void HintLastWord()
    {
        // Acts only when exactly one word remains unmatched.
        if (SingleInstance<MatchedWordHandler>.Instance.unMatchedLevelWord.Count != 1)
            return;

        string lastWordString = SingleInstance<MatchedWordHandler>.Instance.unMatchedLevelWord[0];
        List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[lastWordString];
        for (int i = 0; i < cellList.Count; i++)
        {
            // Each cell's attention effect is invoked by method name, 0.1 s apart per letter.
            cellList[i].Invoke("SetViewToAttention", i * .1f);
        }
    }

    /// <summary>
    /// The marker is deactivated, moved and reactivated. Cancelling the pending hide makes repeated
    /// calls keep it visible until 1.5 s after the latest one.
    /// </summary>
    public void HintOnCell(Transform t)
    {
        hintObjectRect.gameObject.SetActive(false);
        hintObjectRect.position = t.position;
        hintObjectRect.gameObject.SetActive(true);
        CancelInvoke("HideHintObject");
        Invoke("HideHintObject", 1.5f);
    }

    void HideHintObject()
    {
        hintObjectRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 当有一个东西吸入格子时，检查是否有新的单词被匹配出来。
    /// </summary>
    private void CheckNewMatchAfterHint()
    {
        // Only fully revealed cells count here, unlike CheckUnexpectedMatchWord, which also
        // accepts cells about to reveal.
        List<string> getSeenPuzzleStr = new List<string>();
        foreach (string wordStr in LevelPuzzle_CellDictionary.Keys)
        {
            bool full = true;
            foreach (GameLetterGridCell cell in LevelPuzzle_CellDictionary[wordStr])
            {
                if (!cell.isReveal)
                {
                    full = false;
                    break;
                }
            }
            if (full)
            {
                getSeenPuzzleStr.Add(wordStr);
            }
        }

        if (getSeenPuzzleStr.Count > 0)
        {
            bool shouldShowReward = false;
            foreach (string wordStr in getSeenPuzzleStr)
            {
                // Only words not yet recorded are added. Completing a word whose first cell is
                // starred, on the highest unlocked level, sets shouldShowReward.
                if (SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(wordStr))
                {
                    SingleInstance<MatchedWordHandler>.Instance.AddWord(wordStr);
                    if (SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel && !shouldShowReward)
                    {
                        if (LevelPuzzle_CellDictionary[wordStr][0].isStarWord)
                        {
                            shouldShowReward = true;
                        }
                    }
                }
            }

            // On completion, the scene switch waits 1 s when a star word was just completed and
            // 0.5 s otherwise.
            if (SingleInstance<MatchedWordHandler>.Instance.levelCompleted)
            {
                SingleInstance<GameEventController>.Instance.LevelCompleted();
                if (!shouldShowReward)
                {
                    ApplicationSceneManager.Instance.Invoke("SwitchToCompleteGameScene", .5f);
                }
                else
                {
                    ApplicationSceneManager.Instance.Invoke("SwitchToCompleteGameScene", 1f);
                }
            }
        }
    }

    /// <summary>
    /// 有时候会发生在且只在一个格子时，被其他单词自动填满的现象。
    /// 当出现这种情况时，格子会在该动画完成后自动消失。 
    /// 此时需要发送词匹配事件，以便显示该被匹配的词。
    /// </summary>
	public void CheckUnexpectedMatchWord()
    {
        // Only unrecorded words are checked. A cell counts as filled if it is revealed or about to
        // reveal, so a word whose last gap was filled by the word just picked is registered before
        // its animation ends.
        List<string> getSeenPuzzleStr = new List<string>();
        foreach (string wordStr in LevelPuzzle_CellDictionary.Keys)
        {
            //仅检查还没有的单词。
            if (!(SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(wordStr)))
            {
                continue;
            }

            bool full = true;
            foreach (GameLetterGridCell cell in LevelPuzzle_CellDictionary[wordStr])
            {
                //若有一个既不显示，也没有动画中，则匹配失败。
                if ((!cell.isReveal) && (!cell.isAboutToReveal))
                {
                    full = false;
                    break;
                }
            }
            if (full)
            {
                getSeenPuzzleStr.Add(wordStr);
            }
        }

        if (getSeenPuzzleStr.Count > 0)
        {
            foreach (string wordStr in getSeenPuzzleStr)
            {
                if (SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(wordStr))
                {
                    SingleInstance<MatchedWordHandler>.Instance.AddWord(wordStr);
                }
            }
        }
    }

    /// <summary>
    /// Saves, for each unmatched word with revealed cells, the positions of those cells. Cells
    /// revealed through a crossing word count too. Words with no revealed cells are left out.
    /// </summary>
    private void SaveHintWordPiece()
    {
        List<string> getSeenPuzzleStr = new List<string>();
        List<List<int>> getSeenPuzzleHintIndex = new List<List<int>>();

        foreach (string wordStr in LevelPuzzle_CellDictionary.Keys)
        {
            if (!(SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(wordStr)))
            {
                continue;
            }

            List<GameLetterGridCell> cells = LevelPuzzle_CellDictionary[wordStr];
            List<int> hintedIndex = new List<int>();

            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i].isReveal)
                {
                    hintedIndex.Add(i);
                }
            }
            if (hintedIndex.Count > 0)
            {
                getSeenPuzzleStr.Add(wordStr);
                getSeenPuzzleHintIndex.Add(hintedIndex);
            }
        }

        if (getSeenPuzzleStr.Count > 0)
        {
            //接入数据。
            StringBuilder builder = new StringBuilder();
            // Words are joined by commas without a trailing one, for example "CAT,DOG".
            for (int i = 0; i < getSeenPuzzleStr.Count - 1; i++)
            {
                builder.Append(getSeenPuzzleStr[i]);
                builder.Append(",");
            }
            builder.Append(getSeenPuzzleStr[getSeenPuzzleStr.Count - 1]);
            PlayerPrefs.SetString("save_hint_word", builder.ToString());


            StringBuilder indexBuilder = new StringBuilder();
            // Each word's indexes are joined by commas, and the groups by "|", in the same order
            // as the words. CAT with cell 0 revealed and DOG with cells 0 and 2 give "0|0,2".
            for (int i = 0; i < getSeenPuzzleHintIndex.Count - 1; i++)
            {
                StringBuilder subBuilder = new StringBuilder();
                for (int j = 0; j < getSeenPuzzleHintIndex[i].Count - 1; j++)
                {
                    subBuilder.Append(getSeenPuzzleHintIndex[i][j].ToString());
                    subBuilder.Append(",");
                }
                subBuilder.Append(getSeenPuzzleHintIndex[i][getSeenPuzzleHintIndex[i].Count - 1].ToString());

                indexBuilder.Append(subBuilder.ToString());
                indexBuilder.Append("|");
            }
            StringBuilder subBuilder2 = new StringBuilder();
            for (int j = 0; j < getSeenPuzzleHintIndex[getSeenPuzzleHintIndex.Count - 1].Count - 1; j++)
            {
                subBuilder2.Append(getSeenPuzzleHintIndex[getSeenPuzzleHintIndex.Count - 1][j].ToString());
                subBuilder2.Append(",");
            }
            subBuilder2.Append(getSeenPuzzleHintIndex[getSeenPuzzleHintIndex.Count - 1][getSeenPuzzleHintIndex[getSeenPuzzleHintIndex.Count - 1].Count - 1].ToString());
            indexBuilder.Append(subBuilder2.ToString());

            PlayerPrefs.SetString("hint_word_index", indexBuilder.ToString());
        }
    }

	/// <summary>
	/// Replays the saved strings by pairing the i-th word with the i-th index group. The indexes
	/// are positions in that word's cell list, in the order SetSubviewLayout built it. A saved word
	/// absent from the current table throws KeyNotFoundException.
	/// </summary>
	private void FetchSavedHintWord(){
		if(PlayerPrefs.HasKey("save_hint_word")){
			string savedWordString = PlayerPrefs.GetString ("save_hint_word", string.Empty);
			string[] savedWords = null;
			if (savedWordString.Contains (",")) {
				savedWords = savedWordString.Split (','); 
			} else {
				savedWords = new string[]{ savedWordString };
			}

			//取数据前，应该已经插入了该单词。
			string indexString = PlayerPrefs.GetString ("hint_word_index", string.Empty);
			string[] indexStrings = null;

			if (indexString.Contains ("|")) {
				indexStrings = indexString.Split ('|');
			} else {
				indexStrings = new string[]{ indexString };
			}


			for (int i = 0; i < savedWords.Length; i++) {
				List<GameLetterGridCell> cells = LevelPuzzle_CellDictionary [savedWords [i]];
				//再取其显示位置。
				string[] realIndex = null;
				if (indexStrings [i].Contains (",")) {
					realIndex = indexStrings [i].Split (',');
				} else {
					realIndex = new string[]{ indexStrings [i] };
				}

				for (int j = 0; j < realIndex.Length; j++) {
					cells [int.Parse (realIndex [j])].SetViewToFillLetter ();
				}

			}
		}
	}
    #endregion

	#region guide
	/// <summary>
	/// Visits every coordinate column by column and starts each cell's appear effect at once.
	/// Reusing one Coordinate2D is fine because struct keys are stored by value and matched through
	/// the Equals and GetHashCode overrides.
	/// </summary>
	public void ShowLetterGridWithAnimation(){
		Coordinate2D coor = new Coordinate2D (0, 0);

		for (int i = 0; i < LevelData.columnLength; i++) {
			for (int j = 0; j < LevelData.rowLength; j++) {
				coor.x = i;
				coor.y = j;
				if (levelCellDic.ContainsKey (coor)) {
					levelCellDic [coor].GetComponent<GameLetterGridCell> ().ViewWillAppear ();
				}
			}
		}
	}

	/// <summary>
	/// Same visit order as ShowLetterGridWithAnimation, but waits 0.03 s after each column.
	/// </summary>
	IEnumerator LetterGridAppearCor(){
		WaitForSeconds wfs = new WaitForSeconds (0.03f);
		Coordinate2D coor = new Coordinate2D (0, 0);

		for (int i = 0; i < LevelData.columnLength; i++) {
			for (int j = 0; j < LevelData.rowLength; j++) {
				coor.x = i;
				coor.y = j;
				if (levelCellDic.ContainsKey (coor)) {
					levelCellDic [coor].GetComponent<GameLetterGridCell> ().ViewWillAppear ();
				}
			}
			yield return wfs;
		}
	}

	public void HideLetterGridWithAnimation(){
		StartCoroutine (LetterGridDisappearCor ());
	}

	/// <summary>
	/// Walks from the last column and row backward, waiting 0.06 s per column, so 7 columns take
	/// about 0.42 s.
	/// </summary>
	IEnumerator LetterGridDisappearCor(){
		WaitForSeconds wfs = new WaitForSeconds (0.06f);
		Coordinate2D coor = new Coordinate2D (0, 0);

		for (int i = LevelData.columnLength - 1; i >= 0; i--) {
			for (int j = LevelData.rowLength - 1; j >= 0; j--) {
				coor.x = i;
				coor.y = j;
				if (levelCellDic.ContainsKey (coor)) {
					levelCellDic [coor].GetComponent<GameLetterGridCell> ().ViewWillDisappear ();
				}
			}
			yield return wfs;
		}
	}

	/// <summary>
	/// A null type is ignored. The star word is found by its first cell's star flag, and only the
	/// first such word in table order is changed.
	/// </summary>
	private void OnGuideViewPresent(string type){
		if (type == null) {
			return;
		}
		if (type.Equals ("FirstMeetStarWord")) {
			//找到那个星星单词，进行恢复。
			foreach (List<GameLetterGridCell> cells in LevelPuzzle_CellDictionary.Values) {
				if (cells [0].isStarWord) {
					foreach (GameLetterGridCell cell in cells) {
						cell.SetViewForGuideAppear ();
					}			
					break;
				}
			}
		} else if (type.Equals("FirstEnterGame1")) {
			// The first guide word must be in this level's table. Taps stay blocked from here
			// until the FirstEnterGame2 guide is dismissed.
			List<GameLetterGridCell> cells = LevelPuzzle_CellDictionary [GameData.language_first_word];

			foreach (GameLetterGridCell cell in cells) {
				cell.SetViewForGuideAppear ();
			}	
			buttonCanReSponse = false;
		} else if (type.Equals ("FirstEnterGame2")) {
			List<GameLetterGridCell> cells = LevelPuzzle_CellDictionary [GameData.language_second_word];
			foreach (GameLetterGridCell cell in cells) {
				// The second guide word's cells change 0.1 s later through a by-name Invoke.
				cell.Invoke ("SetViewForGuideAppear", 0.1f);
			}	
		}
	}

	/// <summary>
	/// Mirrors OnGuideViewPresent, restoring the same cells and re-enabling taps when the second
	/// first-game guide closes.
	/// </summary>
	private void OnGuideViewDismiss(string type){
		if (type == null) {
			return;
		}
		if (type.Equals ("FirstMeetStarWord")) {
			//找到那个星星单词，进行恢复。
			foreach (List<GameLetterGridCell> cells in LevelPuzzle_CellDictionary.Values) {
				if (cells [0].isStarWord) {
					foreach (GameLetterGridCell cell in cells) {
						cell.SetViewForGuideDismiss ();
					}			
					break;
				}
			}
		} else if (type.Equals("FirstEnterGame1")) {
			List<GameLetterGridCell> cells = LevelPuzzle_CellDictionary [GameData.language_first_word];

			foreach (GameLetterGridCell cell in cells) {
				cell.SetViewForGuideDismiss ();
			}	
		} else if (type.Equals ("FirstEnterGame2")) {
			List<GameLetterGridCell> cells = LevelPuzzle_CellDictionary [GameData.language_second_word];
			foreach (GameLetterGridCell cell in cells) {
				cell.SetViewForGuideDismiss ();
			}	
			buttonCanReSponse = true;
		}
	}
	#endregion

	#region reward logic

	/// <summary>
	/// 随机显示一个单词，
	/// </summary>
	public void RandomRevealOneWord()
	{
		// Hints every cell of the first unmatched word in table order, then runs the same match
		// check and save as a letter hint; no coin check or charge happens here.
		if (!SingleInstance<MatchedWordHandler>.Instance.levelCompleted)
		{
			string anyWordString = string.Empty;
			foreach (string wordStr in LevelPuzzle_CellDictionary.Keys)
			{
				if (!SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord.Contains (wordStr)) {
					anyWordString = wordStr;
					break;
				}
			}

			foreach(GameLetterGridCell cell in LevelPuzzle_CellDictionary[anyWordString]) {
				cell.Hint ();
			}

			CheckNewMatchAfterHint();
			SaveHintWordPiece();
		}
	}
	#endregion
}

/// <summary>
/// 一个Coordinate代表一个格子。
/// </summary>
[System.Serializable]
public struct Coordinate2D
{
    public int x;
    public int y;

    public Coordinate2D(Coordinate2D coordinate)
    {
        x = coordinate.x;
        y = coordinate.y;
    }

    public Coordinate2D(int x,int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Float views of the integer fields.
    /// </summary>
    public float fx
    {
        get
        {
            return x;
        }

    }

    public float fy
    {
        get
        {
            return y;
        }

    }

    public void Set(int x,int y)
    {
        this.x = x;
        this.y = y;
    }

    public void Set(Coordinate2D coordinate)
    {
        this.x = coordinate.x;
        this.y = coordinate.y;
    }

    /// <summary>
    /// Equal only for another Coordinate2D with the same x and y.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }
        Coordinate2D p = (Coordinate2D)obj;

        return (x == p.x) && (y == p.y);
    }

    public override int GetHashCode()
    {
        // The hash is x+y, so (1,2) and (2,1) share a hash; Equals still separates them, so
        // dictionary lookups stay correct.
        return (x + y).GetHashCode();
    }

    /// <summary>
    /// Comparisons end in Equals, so two coordinates are equal exactly when both fields match.
    /// </summary>
    public static bool operator == (Coordinate2D o1, Coordinate2D o2)
    {         
        if (ReferenceEquals(o1, o2))
        {
            return true; // 如果为同一对象，则相等  
        }

        if (ReferenceEquals(o1, null))
        {
            return false;
        }

        if (ReferenceEquals(o2, null))
        {
            return false;
        }

        return o1.Equals(o2);
    }

    public static bool operator!=(Coordinate2D o1, Coordinate2D o2)
    {
        return !(o1 == o2);
    }

    /// <summary>
    /// 左边的格子
    /// </summary>
    /// <returns></returns>
    public Coordinate2D Left()
    {
        // Returns a copy with x one smaller; the original is unchanged.
        Coordinate2D left = new Coordinate2D(this);
        left.x -= 1;
        return left;
    }

    /// <summary>
    /// 右边的格子
    /// </summary>
    /// <returns></returns>
    public Coordinate2D Right()
    {
        // Returns a copy with x one greater.
        Coordinate2D right = new Coordinate2D(this);
        right.x += 1;
        return right;
    }

    /// <summary>
    /// 上边的格子
    /// </summary>
    /// <returns></returns>
    public Coordinate2D Top()
    {
        // Returns a copy with y one greater; in SetSubviewLayout a larger y is placed lower on
        // screen.
        Coordinate2D top = new Coordinate2D(this);
        top.y += 1;
        return top;
    }

    /// <summary>
    /// 下边的格子
    /// </summary>
    /// <returns></returns>
    public Coordinate2D Bottom()
    {
        // Returns a copy with y one smaller, which SetSubviewLayout places higher on screen.
        Coordinate2D bottom = new Coordinate2D(this);
        bottom.y -= 1;
        return bottom;
    }

}
