/*
 * Runs a level as a beat timeline: StartGame loads the selected level's ship events, Update
 * advances the clock each frame and spawns each event's ship from the pool once the clock passes
 * its beat, and endGame stores stars, score and unlocks before reporting achievements and the
 * score. A round begins with StartGame, which sets gameStart, and ends its intro with GameBegin,
 * which clears it and starts music. A continue goes through the same StartGame with cont set,
 * keeping the clock and event position. Pausing stops the shared time helper, while freezing only
 * halts the level clock and input. Other components reach it through the static Instance assigned
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Director : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every Director; StartGame clears it, and while it is set Update
    /// no longer triggers the end-of-level ship.
    /// </summary>
    public static bool endEventActivated = false;

    /// <summary>
    /// Holds the latest Director to run Awake; Instance returns it and is null before any Awake.
    /// </summary>
    private static Director _instance;
    public static Director Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// When true, Update stops advancing Time, so no new ships spawn, while musicTime keeps
    /// running; FreezeGame and pauseTimeline set it.
    /// </summary>
    public bool ProgressPaused
    {
        get;
        set;
    }
    /// <summary>
    /// Level clock compared with each event's Beats; reset to zero only on a fresh StartGame, and
    /// moved forward by ReachPoint.
    /// </summary>
    public float Time
    {
        get;
        private set;
    }
    /// <summary>
    /// Advances every frame regardless of ProgressPaused, so it runs ahead of Time after a freeze.
    /// </summary>
    public float musicTime
    {
        get;
        private set;
    }

    /// <summary>
    /// Set by endGame; StartGame runs its reset block for time, input, ships and UI only while this
    /// is true, then clears it.
    /// </summary>
    public bool isGameEnded
    {
        get;
        set;
    }
    public bool gamePaused
    {
        get;
        set;
    }
    public bool gameFreezed
    {
        get;
        private set;
    }
    public bool hasShield
    {
        get;
        set;
    }

    public Boss currentBoss;
    /// <summary>
    /// The zone's stored best score as it was before endGame writes this round's score.
    /// </summary>
    public int previousBestScore;


    /// <summary>
    /// Each %1d becomes the two-digit planet and %2d the two-digit 1-based zone; see
    /// GetCurrentLevelPath.
    /// </summary>
    private const string FILE_NAME = "Levels/Planet%1d/P%1d_Level%2d";

    /// <summary>
    /// True from StartGame until GameBegin; while true, Update skips the end-of-level check.
    /// </summary>
    public bool gameStart = false;
    /// <summary>
    /// Round flags for achievements: looseShip clears the first, shipChanged sets the second; a
    /// fresh StartGame resets both, a continue keeps them.
    /// </summary>
    private bool _noShipLoosed;
    private bool _shipChanged = false;
    /// <summary>
    /// Remembers whether the last StartGame was a continue, so GameBegin resumes music instead of
    /// starting it.
    /// </summary>
    private bool _continueGame = false;

    private LevelContainer _level_container;
    private EventTimer _timer;

    /// <summary>
    /// Index of the next event to spawn and count of events still pending; CommitShipSpawn moves
    /// both together.
    /// </summary>
    private int _current_ship_index = 0;
    private int _remaining_ships_events = 0;

    /// <summary>
    /// On this first StartGame isGameEnded is still false by default, so only the fresh-level setup
    /// runs.
    /// </summary>
    void Awake()
    {
        _instance = this;

        StartGame();

        // A nonzero skip jumps the clock forward through ReachPoint, dropping every earlier event
        // without spawning it.
        if (EditorTimeSkip.Instance.TimeSkip != 0)
        {
            this.ReachPoint(EditorTimeSkip.Instance.TimeSkip);
        }
    }
    /// <summary>
    /// Applies the stored sound and music preferences and hides the in-game UI until the round
    /// begins.
    /// </summary>
    void Start()
    {
        InGameUIEventHandler.Instance.setActive(false);
        MusicSource.Instance.SoundEnabled = PrefManager.soundEnabled;
        SoundManager.Instance.noMusic = !PrefManager.musicEnabled;
        SoundManager.Instance.noSound = !PrefManager.soundEnabled;
    }

    void Update()
    {
        this.Time += (this.ProgressPaused ? 0 : TimeHelper.Instance.MusicDeltaTime);
        this.musicTime += TimeHelper.Instance.MusicDeltaTime;

        // Events are taken in list order, and several can spawn in one frame when the clock passes
        // several beats; the remaining-count test is what ends the loop after the last event,
        // since the index is clamped and stays on it.
        while (this._remaining_ships_events > 0 && this._level_container.Events[this._current_ship_index].Beats < this.Time)
        {
            this.SpawnShip();
        }

        // Once the beat time passes the level's last beat, outside the intro and before the end
        // has been triggered, the end ship is taken from the pool; this repeats each frame while
        // all four conditions hold.
        if (MusicalTime.getBeatsTime(this.Time) > GameManager.lastBeatsOfLevel && !Director.endEventActivated && !this.isGameEnded && !this.gameStart)
        {
            PluginScript.Instance.track("game/forceendofgame");
            Pool.Instance.GetInstance("Level_End_Ship_Going");
        }
    }

    /// <summary>
    /// Stops time through the time helper and forces a mouse-up; the pause menu and music pause are
    /// skipped once the game has ended.
    /// </summary>
    public void PauseGame()
    {
        PlayerInputs.Instance.forceMouseUp();
        TimeHelper.Instance.Pause();
        InGameUIEventHandler.Instance.pause.hide();
        if (!this.isGameEnded)
        {
            PauseUI.Instance.show();
            MusicSource.Instance.PauseDefaultMusic();
        }
        this.gamePaused = true;
    }

    /// <summary>
    /// Mirror of PauseGame: input and time come back in all cases, the in-game UI and music only if
    /// the game has not ended.
    /// </summary>
    public void ResumeGame()
    {
        PlayerInputs.Instance.clearForceMouse();
        TimeHelper.Instance.Unpause();
        if (!this.isGameEnded)
        {
            InGameUIEventHandler.Instance.setActive(true);
            InGameUIEventHandler.Instance.pause.show();
            MusicSource.Instance.ResumeDefaultMusic();
        }
        this.gamePaused = false;
    }

    /// <summary>
    /// Resets the squadron to ship 0 and silences music and sound before a fresh StartGame; sound
    /// comes back on in GameBegin.
    /// </summary>
    public void RestartGame()
    {
        //reinit
        Squadron.Instance.SetActiveShip(0);
        Squadron.Instance.MainShipController.Shield.deactivate();
        MusicSource.Instance.StopMusics();
        MusicSource.Instance.SoundEnabled = false;

        PlayerInputs.Instance.Activated = false;
        ShipSelector.Instance.setEnabled(false);
        InGameUIEventHandler.Instance.setActive(false);

        this.StartGame();

    }

    /// <summary>
    /// Boss levels keep their scrolling blocks and only clear the squadron's screen with false;
    /// other levels clear the whole stage. StartGame(true) then keeps the clock and event position,
    /// and the continue ship is taken from the pool.
    /// </summary>
    public void RestartGameAfterContinue()
    {
        if (!GameManager.Instance.isBossLevel())
        {
            this.clearStage();
        }
        else
        {
            Squadron.Instance.clearScreen(false);
        }
        
        PlayerInputs.Instance.Activated = false;
        ShipSelector.Instance.setEnabled(false);

        this.StartGame(true);

        Pool.Instance.GetInstance("Level_Continue_Ship_Coming");
    }

    public void StartGame()
    {

        this.StartGame(false);
    }

    /// <summary>
    /// cont false starts the level over: clocks, round flags, stage, stars, scrolling and level
    /// progress are reset and the level file is reloaded. cont true skips all of that and resumes
    /// the timeline where it stopped. Either way the ended-game block below restores time, input
    /// and ships when a round had ended.
    /// </summary>
    public void StartGame(bool cont)
    {
        // Cleared on every start so the end-of-level check in Update can fire again.
        Director.endEventActivated = false;
        PlayerInputs.Instance.InputInterpreter.clearMouse();
        PlayerInputs.Instance.Start();
        this._continueGame = cont;
        this.gameStart = true;

        if (!cont)
        {
            this.Time = 0.0f;
            this.musicTime = 0.0f;
            this._noShipLoosed = true;
            this._shipChanged = false;
            this.hasShield = false;

            this.clearStage();
           
            // The path comes from the current planet and zone, so NextStage moves the zone before
            // calling here.
            this._level_container = FileSerializer.LoadFromBuild<LevelContainer>(this.GetCurrentLevelPath());
            this._level_container.Init();

            // Pending count starts at the full event list; an empty list leaves it zero, so Update
            // never indexes Events.
            this._remaining_ships_events = this._level_container.Events.Count;
            this._current_ship_index = 0;

            GameManager.Instance.resetCollectedStars();

            Scrolling.Instance.startLevel();
            UnityAdsManager.unityAdsRetrys = 0;

            LevelProgress.Instance.init();
        }

        if (this.isGameEnded)
        {
            if (!cont)
            {
                Score.Instance.resetScore();
            }

            // Time is unpaused and slowed in both cases, but reset only on a fresh start.
            TimeHelper.Instance.Unpause();
			TimeHelper.Instance.Slow();

			if (!cont)
			{
				TimeHelper.Instance.ResetTime();
			}

            gamePaused = false;
            PlayerInputs.Instance.Activated = false;
            InGameUIEventHandler.Instance.ShipSelectEnabled = false;
            InGameUIEventHandler.Instance.setActive(false);
            InGameUIEventHandler.Instance.bomb.useBomb();

            if (!cont)
            {
                Squadron.Instance.resetAllShips();
            }
            else
            {
                // The ship index picked by releaseRandomShip becomes the active ship, model and
                // selected indicator, with the power recorded for it by getDestroyedShipPower.
                int shipIndex = ShipSelector.Instance.releaseRandomShip(false);
                Squadron.Instance.SetActiveShip(shipIndex, true);
                Squadron.Instance.MainShipController.GameobjectRenderer.SetActive(true);
                Squadron.Instance.MainShipController.SetActiveShipModel(shipIndex);
                ShipSelector.Instance.currentSelected = shipIndex;
                ShipSelector.Instance.indicators[shipIndex].release(false);
                ShipSelector.Instance.indicators[shipIndex].enable();
                ShipSelector.Instance.setShipPower(shipIndex, ShipSelector.Instance.getDestroyedShipPower(shipIndex));
                Squadron.Instance.updateShipPower();
            }

            // Disperses the formation over a short 0.01 and drops the shield, as forceActiveState
            // also does with the formation.
            Squadron.Instance.ExecuteFormation(new Squadron.Formation(Squadron.Instance.FormationDisperse), 0.01f);
            Squadron.Instance.MainShipController.Shield.deactivate();

            InGameUIEventHandler.Instance.BringShipSelectionPanel(false);
            // Clearing the flag closes the ended-game state, so the next StartGame skips this
            // block unless endGame runs again.
            this.isGameEnded = false;
            this.ProgressPaused = false;
            this.gamePaused = false;
            DebugMode.Instance.Invinciblity = false;

            Squadron.Instance.MainShip.DisableWeapons();
            this.gameFreezed = false;

            Debug.Log("PLAYER INTERACTION : " + PlayerInputs.Instance.Activated);
        }
        
    }

    /// <summary>
    /// The tutorial shows only on planet 1, zone index 0, and there only on hardness 0 or until
    /// that level is first finished. The tracked name uses the 1-based zone: planet 2, zone index
    /// 0, hardness 1 gives game/level2-1- followed by the lowercased HARDNESS[1].
    /// </summary>
    public void GameStart()
    {
        if (GameManager.selectedPlanet == 1 && GameManager.selectedZone == 0)
        {
            if (GameManager.selectedHardness == 0 || !PrefManager.firstLevelFinished)
            {
                TutoUI.Instance.show();
            }
        }

        int _zoneToDisplay = GameManager.selectedZone + 1;

        PluginScript.Instance.track("game/level" + GameManager.selectedPlanet + "-" + _zoneToDisplay + "-" + GameManager.HARDNESS[GameManager.selectedHardness].ToLower());
    }

    /// <summary>
    /// Ends the intro begun by StartGame: gameStart goes false, which lets Update's end check run,
    /// and sound, a bomb and ship selection come on.
    /// </summary>
    public void GameBegin()
    {
        gameStart = false;
        MusicSource.Instance.SoundEnabled = true;
        TutoUI.Instance.hide();
        InGameUIEventHandler.Instance.bomb.addBomb(true);
        ShipSelector.Instance.setActive(true);
        ShipSelector.Instance.lockCollider.SetActive(false);
        // A fresh start plays the default music except on boss levels; a continue resumes it.
        if (!_continueGame)
        {
            if (!GameManager.Instance.isBossLevel())
            {
                MusicSource.Instance.StartDefaultMusic();
            }
        }
        else
        {
            MusicSource.Instance.ResumeDefaultMusic();
        }

        // Uses >= while Update uses >, so a continue that lands on or past the last beat still
        // gets its end ship here.
        if(MusicalTime.getBeatsTime(this.Time) >= GameManager.lastBeatsOfLevel){
            Pool.Instance.GetInstance("Level_End_Ship_Going");
        }
    }

    /// <summary>
    /// isGameEnded is set first so a later StartGame runs its reset block. previousBestScore is
    /// read before updateZoneScore stores this round's score, and stars are stored before
    /// sendGameDatas so the star achievements count this level.
    /// </summary>
    public void endGame()
    {
        this.isGameEnded = true;
        this.forceActiveState();
        Score.Instance.EndChain();
        ShipSelector.Instance.lockCollider.SetActive(true);
        // Finishing the first zone of planet 1 sets this flag, which GameStart reads to decide
        // whether to show the tutorial.
        if (GameManager.selectedPlanet == 1 && GameManager.selectedZone == 0)
        {
            PrefManager.firstLevelFinished = true;
        }
        PrefManager.updateZoneStars(GameManager.Instance.collectedStars, GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness);
        this.previousBestScore = PrefManager.getZoneScore(GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness);
        PrefManager.updateZoneScore(Score.Instance.score, GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness);
        GameManager.Instance.unlockNextZone();
        this.sendGameDatas();
    }

    /// <summary>
    /// Achievements are checked before the leaderboard submit and the cloud step.
    /// </summary>
    public void sendGameDatas()
    {
        Debug.Log("Test des Achievements");
        this.checkAchievements();
        Debug.Log("Mise à jour du Leaderboard");
        LeaderboardManager.submitScore();
        Debug.Log("Mise à jour du CloudManager");
        Cloud.I.onCloudFinish();
    }

    /// <summary>
    /// Moves to the next zone first, since StartGame builds the level path from the selected zone.
    /// </summary>
    public void NextStage()
    {
        GameManager.Instance.nextZone();
        this.StartGame();
    }

    /// <summary>
    /// Unlike PauseGame this leaves the time helper and music running; only the level clock, player
    /// input and ship selection stop.
    /// </summary>
    public void FreezeGame()
    {
        this.gameFreezed = true;
        this.pauseTimeline();
        PlayerInputs.Instance.Activated = false;
        InGameUIEventHandler.Instance.ShipSelectEnabled = false;
    }

    public void UnfreezeGame()
    {
        this.gameFreezed = false;
        this.resumeTimeline();
        PlayerInputs.Instance.Activated = true;
        InGameUIEventHandler.Instance.ShipSelectEnabled = true;
    }

    private void SpawnShip()
    {
        ShipEvent ev = this._level_container.Events[this._current_ship_index];

        // A missing prefab is logged and still committed; without the commit Update's loop would
        // find the same event on every pass and never end.
        if (ev.ShipPrefab == null)
        {
            Debug.LogError("Could not find ship " + ev.ShipName + " at time " + MusicalTime.GetBars(this.Time) + " / " + MusicalTime.GetBeats(this.Time));
            this.CommitShipSpawn();
            return;
        }

        // Places the pooled ship at the event's start position with its angle offset before
        // InitializeParentData runs.
        Drifter new_drifter = Pool.Instance.GetInstance(ev.ShipPrefab.GetComponent<PooledGameobject>()).GetComponent<Drifter>();
        new_drifter.transform.position = ev.StartPosition;
        new_drifter.ParentingAngleOffset = ev.AngleOffset;
        // A tutorial step may end, back in the pool, as soon as it is enabled; it is not set going.
        if (new_drifter.gameObject.activeSelf)
            new_drifter.InitializeParentData();

        this.CommitShipSpawn();
    }

    /// <summary>
    /// Same walk as Update's loop, but each event is only committed, not spawned, and Time is then
    /// set to p_time.
    /// </summary>
    private void ReachPoint(float p_time)
    {
        while (this._remaining_ships_events > 0 && this._level_container.Events[this._current_ship_index].Beats < p_time)
        {
            this.CommitShipSpawn();
        }

        this.Time = p_time;
    }

    private void CommitShipSpawn()
    {
        // With 3 events the index goes 0, 1, 2 and stays at 2 while remaining drops 3, 2, 1, 0;
        // the clamp keeps Events[index] valid, and remaining reaching zero is what stops the
        // loops.
        this._current_ship_index = Mathf.Min(this._current_ship_index + 1, this._level_container.Events.Count - 1);
        this._remaining_ships_events--;
    }

    private string GetCurrentLevelPath()
    {
        int _zoneToDisplay = GameManager.selectedZone + 1;
        Debug.Log("Zone : " + GameManager.selectedPlanet + "-" + _zoneToDisplay + " => " + GameManager.HARDNESS[GameManager.selectedHardness]);
        // Planet 1 with zone index 0 gives Levels/Planet01/P01_Level01; the hardness is only
        // logged, not part of the path.
        string name = FILE_NAME.Replace("%1d", GameManager.selectedPlanet.ToString("D2")).Replace("%2d", _zoneToDisplay.ToString("D2"));
        Debug.Log("Loading level : " + name);
        return name;
    }

    public void forceActiveState()
    {
        this.forceActiveState(false);
    }

    /// <summary>
    /// Forces the mouse down, passing releaseUp, disperses the formation and hides the ship
    /// selection panel; endGame uses the false overload.
    /// </summary>
    public void forceActiveState(bool releaseUp)
    {
        PlayerInputs.Instance.forceMouseDown(releaseUp);
        Squadron.Instance.ExecuteFormation(new Squadron.Formation(Squadron.Instance.FormationDisperse), 0.01f);
        InGameUIEventHandler.Instance.BringShipSelectionPanel(false);
    }

    /// <summary>
    /// Each call spoils the matching achievement for the rest of the round, until a fresh
    /// StartGame.
    /// </summary>
    public void looseShip()
    {
        _noShipLoosed = false;
    }

    public void shipChanged()
    {
        _shipChanged = true;
    }

    /// <summary>
    /// Used by fresh starts and by non-boss continues.
    /// </summary>
    public void clearStage()
    {
        Squadron.Instance.clearScreen();
        Scrolling.Instance.cleanBlocks();
    }

    /// <summary>
    /// These only touch ProgressPaused, so Time stops but musicTime, input and the time helper keep
    /// going.
    /// </summary>
    public void pauseTimeline()
    {
        this.ProgressPaused = true;
    }
    public void resumeTimeline()
    {
        this.ProgressPaused = false;
    }

    /// <summary>
    /// Reads the round flags and the stars endGame just stored. Hardness values other than 0 to 3
    /// and planets other than 1 to 3 submit nothing in the per-difficulty blocks.
    /// </summary>
    private void checkAchievements()
    {
        if (this._noShipLoosed)
        {
            switch (GameManager.selectedHardness)
            {
                case 0:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Immortaleasy");
                    break;
                case 1:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Immortalmedium");
                    break;
                case 2:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Immortalhard");
                    break;
                case 3:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Immortalextreme");
                    break;
            }
        }

        if (!this._shipChanged)
        {
            AchievementManager.submitAchievement("com.renrivan.game.Squadron.Ilikethisone");
        }

        // Zone index 9 is the tenth zone; finishing it submits the achievement for that planet and
        // hardness.
        if (GameManager.selectedZone == 9)
        {

            if (GameManager.selectedHardness == 0)
            {
                if (GameManager.selectedPlanet == 1)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Easyone");
                }
                else if (GameManager.selectedPlanet == 2)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Easytwo");
                }
                else if (GameManager.selectedPlanet == 3)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Easythree");
                }
            }
            else if (GameManager.selectedHardness == 1)
            {
                if (GameManager.selectedPlanet == 1)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Mediumone");
                }
                else if (GameManager.selectedPlanet == 2)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Mediumtwo");
                }
                else if (GameManager.selectedPlanet == 3)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Mediumthree");
                }
            }
            else if (GameManager.selectedHardness == 2)
            {
                if (GameManager.selectedPlanet == 1)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Hardone");
                }
                else if (GameManager.selectedPlanet == 2)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Hardtwo");
                }
                else if (GameManager.selectedPlanet == 3)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Hardthree");
                }
            }
            else if (GameManager.selectedHardness == 3)
            {
                if (GameManager.selectedPlanet == 1)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Extremeone");
                }
                else if (GameManager.selectedPlanet == 2)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Extremetwo");
                }
                else if (GameManager.selectedPlanet == 3)
                {
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Extremethree");
                }
            }
        }

        if (GameManager.Instance.collectedStars >= GameManager.ZONE_STARS)
        {
            AchievementManager.submitAchievement("com.renrivan.game.Squadron.3Stars");
        }

        // Planet total for this hardness, already including this level's stars; 30 or more earns
        // the planet achievement.
        int totalStars = PrefManager.getTotalPlanetStar(GameManager.selectedPlanet, GameManager.selectedHardness);

        if (totalStars >= 30)
        {
            switch (GameManager.selectedHardness)
            {
                case 0:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starscollectoreasy");
                    break;
                case 1:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starscollectormedium");
                    break;
                case 2:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starscollectorhard");
                    break;
                case 3:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starscollectorextreme");
                    break;
            }
        }


        // Sums planets 1 to 3 for this hardness; 90 or more earns the system achievement.
        totalStars = PrefManager.getTotalPlanetStar(1, GameManager.selectedHardness);
        totalStars += PrefManager.getTotalPlanetStar(2, GameManager.selectedHardness);
        totalStars += PrefManager.getTotalPlanetStar(3, GameManager.selectedHardness);

        if (totalStars >= 90)
        {
            switch (GameManager.selectedHardness)
            {
                case 0:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starsystemeasy");
                    break;
                case 1:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starsystemmedium");
                    break;
                case 2:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starsystemhard");
                    break;
                case 3:
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Starsystemextreme");
                    break;
            }
        }
    }
}
