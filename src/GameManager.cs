/*
 * Holds the run's shared state: progress on a 0 to 100 scale, level and games-collected counters,
 * enemy kill counts, and references to the scene controllers that other scripts reach through the
 * singleton. Progress changes decide the outcome: reaching TOTAL_PROGRESS completes the game or
 * ends boss mode, and reaching 0 sets game over. StartGame must run once before SetNextLevel.
 * Clear wipes the state back to zero so that ResetGame can start a fresh run.
 */
using UnityEngine;

public class GameManager : USingleton<GameManager> {

    public const int START_PROGRESS = 50;
    public const int TOTAL_PROGRESS = 100;

    private const int STARTING_LEVEL_GAMES_NEEDED = 1;
    private const int NEW_LEVEL_GAMES_NEEDED = 1;

    public EnemySpawnController GameController;
    public PlayerData PlayerData;
    public PlayerController PlayerController;
    public CameraController CameraController;
    public LightingController LightingController;
    public IntroController IntroController;
    public TutorialController TutorialController;
    public PopGunController PopGunController;
    public FeatureCreep BossFeatureCreep;
    public JumpScareController JumpScareController;

    public bool canPause = true;
    public bool IntroComplete;
    public bool TutorialComplete;
    public bool InitialTutorialStepComplete;
    public bool IsBossModeActive;
    public bool isPaused { get; private set; }

    private bool m_CanCode = true;
    private int m_CurrentProgress;
    private bool m_GameComplete;
    private int m_TotalGamesCollected;
    private int m_NeededGamesToNextLevel;
    private int m_CurrentGamesToNextLevel;
    private bool m_IsGameOver;
    private int m_CurrentLevel;

    public int IdeaFairyCount;
    public int ElGlitchCount;
    public int DownfishCount;
    public int FeatureCreepCount;
    public int DistractionCount;

    protected GameManager ()
    {
        PlayerData = new PlayerData();
    }

    public int currentProgress {
        get { return m_CurrentProgress; }
    }

    public bool canCode {
        get { return m_CanCode; }
    }

    public bool gameComplete {
        get { return m_GameComplete; }
    }

    public int totalGamesCollected
    {
        get { return m_TotalGamesCollected; }
    }

    public int gamesNeeded {
        get { return m_NeededGamesToNextLevel; }
    }

    public int gamesCollected
    {
        get { return m_CurrentGamesToNextLevel; }
    }

    public bool isGameOver{
        get { return m_IsGameOver; }
    }

    public int currentLevel
    {
        get { return m_CurrentLevel; }
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Progress is clamped to TOTAL_PROGRESS. At exactly 100 a normal game is marked complete,
    /// while in boss mode the complete flag is left alone and the pop gun is activated instead.
    /// </summary>
    public void AddCurrentProgress(int amount)
    {
        m_CurrentProgress += amount;

        if (m_CurrentProgress > TOTAL_PROGRESS)
        {
            m_CurrentProgress = TOTAL_PROGRESS;
        }

        if (m_CurrentProgress == TOTAL_PROGRESS)
        {
            if (!IsBossModeActive)
            {
                m_GameComplete = true;
            }
            else
            {
                IsBossModeActive = false;
                PopGunController.ActivatePopGun();
            }
        }
    }

    /// <summary>
    /// Progress is clamped at 0, so any removal larger than what is left lands on exactly 0 and
    /// sets game over; nothing here clears that flag except Clear.
    /// </summary>
    public void RemoveCurrentProgress(int amount)
    {
        m_CurrentProgress -= amount;

        if (m_CurrentProgress < 0)
        {
            m_CurrentProgress = 0;
        }

        if (m_CurrentProgress == 0)
        {
            m_IsGameOver = true;
        }
    }

    public void SetCoding(bool value)
    {
        m_CanCode = value;
    }

    public void SetNextGame()
    {
        m_GameComplete = false;
        m_CurrentProgress = START_PROGRESS;
    }

    public void SetBossActive ()
    {
        IsBossModeActive = true;
        // Starting boss mode at 1 means the next removal of any positive amount ends the game, and
        // the player must climb the full way to 100.
        m_CurrentProgress = 1;
    }

    public void LevelComplete()
    {
        // LevelComplete resets progress to START_PROGRESS between the controller call and showing
        // the modal.
        GameController.LevelComplete();
        SetNextGame();
        UIManager.Instance.Show<LevelCompleteModal>("LevelCompleteModal").gameObject.SetActive(true);
    }

    public void CollectGame()
    {
        m_TotalGamesCollected++;
        AchievementManager.Instance.CheckGameCollectStatus(m_TotalGamesCollected);
        m_CurrentGamesToNextLevel++;

        // The clamp keeps the counter from passing the target, so the equality test fires
        // LevelComplete once the target is reached.
        if (m_CurrentGamesToNextLevel > m_NeededGamesToNextLevel)
        {
            m_CurrentGamesToNextLevel = m_NeededGamesToNextLevel;
        }

        if (m_CurrentGamesToNextLevel == m_NeededGamesToNextLevel)
        {
            LevelComplete();
        }
    }

    public void StartGame()
    {
        m_NeededGamesToNextLevel = STARTING_LEVEL_GAMES_NEEDED;
        m_CurrentLevel++;
        GameController.LevelSetup(GameManager.Instance.currentLevel);
    }

    public void SetNextLevel()
    {
        m_CurrentLevel++;
        m_CurrentGamesToNextLevel = 0;

        // Levels 2 to 6 need 2 games, and after that each level adds NEW_LEVEL_GAMES_NEEDED, so
        // level 7 needs 3 and level 8 needs 4.
        if (m_CurrentLevel > 6)
        {
            m_NeededGamesToNextLevel += NEW_LEVEL_GAMES_NEEDED;
        }
        else if (m_CurrentLevel > 1 && m_CurrentLevel <= 6)
        {
            m_NeededGamesToNextLevel = 2;
        }

        GameController.LevelSetup(GameManager.Instance.currentLevel);
    }

    public void ResetGame()
    {
        // The UI is cleared before this manager, whose Clear drops the controller references.
        UIManager.Instance.Clear();
        Clear();
    }

    public void Pause() {
        if (!isPaused) {
            isPaused = true;
            // A timeScale of 0 also halts WaitForSeconds in the enemy attack coroutines, since
            // they use scaled time.
            Time.timeScale = 0f;
        } else {
            isPaused = false;
            Time.timeScale = 1f;
        }
    }

    public override void Clear()
    {
        // IntroComplete, TutorialComplete, canPause, isPaused and PlayerData are left as they are.
        base.Clear();

        m_CurrentLevel = 0;
        m_TotalGamesCollected = 0;
        m_NeededGamesToNextLevel = 0;
        m_CurrentGamesToNextLevel = 0;
        m_CurrentProgress = 0;
        m_CanCode = true;
        m_GameComplete = false;
        m_IsGameOver = false;
        IsBossModeActive = false;
        InitialTutorialStepComplete = false;
        IdeaFairyCount = 0;
        ElGlitchCount = 0;
        DownfishCount = 0;
        FeatureCreepCount = 0;
        DistractionCount = 0;
        PlayerController = null;
        CameraController = null;
        LightingController = null;
        IntroController = null;
        TutorialController = null;
        GameController = null;
        PopGunController = null;
        BossFeatureCreep = null;
        JumpScareController = null;
    }
}
