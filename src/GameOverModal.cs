/*
 * Drives the game-over screen. When enabled, it saves the run's collected-games count and shows it
 * next to the stored totals. It then stops every AudioSource it finds, starts the game-over music,
 * and runs a coroutine that flips through the sprite frames before sliding the hidden panel in.
 * Retry and quit both reset the game and load a scene by build index, 2 and 1 respectively.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GameOverModal : MonoBehaviour
{
    [SerializeField, Header("RectTransform")] private RectTransform m_Modal;
    [SerializeField] private RectTransform m_ModalStartPos;

    [Header("TextMeshProUGUIs"), SerializeField]
    private TextMeshProUGUI m_GamesCreatedLbl;

    [SerializeField] private TextMeshProUGUI m_BestScoreLbl;
    [SerializeField] private TextMeshProUGUI m_OverallScoreLbl;

    [Header("Images"), SerializeField] private Image m_GameOverImage;
    [SerializeField, Header("Sprites")] private Sprite[] m_Sprites;


    [Header("Buttons"), SerializeField] private Button m_RetryButton;
    [SerializeField] private Button m_QuitButton;


    private int m_SpriteCount;


    public void Awake()
    {
        // Caches the frame count for the animation loop. Awake reads index 0, so the array must
        // hold at least one sprite.
        m_SpriteCount = m_Sprites.Length;
        m_GameOverImage.sprite = m_Sprites[0];
    }

    public void OnEnable()
    {
        m_Modal.gameObject.SetActive(false);

        m_RetryButton.onClick.AddListener(HandleRetryButtonOnClick);
        m_QuitButton.onClick.AddListener(HandleQuitButtonOnClick);

        // The save call runs before the labels read PlayerData, so the best and overall labels
        // show what the save left stored.
        GameManager.Instance.PlayerData.SaveTotalCollectedGames(GameManager.Instance.totalGamesCollected);
        m_GamesCreatedLbl.text = GameManager.Instance.totalGamesCollected.ToString();
        m_BestScoreLbl.text = GameManager.Instance.PlayerData.TotalGamesCollected.ToString();
        m_OverallScoreLbl.text = GameManager.Instance.PlayerData.TotalGamesOverall.ToString();



        // Every source found is stopped so the game-over track, started next without looping, is
        // the only thing heard.
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.Stop();
        }


        AudioManager.Instance.PlayMusic("GameOverMusic", false);

        this.StartCoroutine(AnimateGameOver());
    }

    public void OnDisable()
    {
        this.RemoveListeners();
    }

    private IEnumerator AnimateGameOver()
    {
        for (int i = 0; i < m_SpriteCount; i++)
        {
            m_GameOverImage.sprite = m_Sprites[i];
            // At 0.1 s per frame, ten sprites take about one second before the panel appears.
            yield return new WaitForSeconds(0.1f);
        }


        m_Modal.gameObject.SetActive(true);
        m_Modal.anchoredPosition = m_ModalStartPos.anchoredPosition;
        // Clears any running tween on the panel, then slides it from the start marker to the
        // anchored origin in 0.5 s.
        m_Modal.DOKill();
        m_Modal.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutBack);
    }


    private void RemoveListeners()
    {
        m_RetryButton.onClick.RemoveAllListeners();
        m_QuitButton.onClick.RemoveAllListeners();
    }

    private void HandleRetryButtonOnClick()
    {
        // Listeners are dropped first, so a repeated click can't run the reset and scene load a
        // second time.
        this.RemoveListeners();
        GameManager.Instance.ResetGame();
        SceneManager.LoadScene(2);
    }

    private void HandleQuitButtonOnClick()
    {
        this.RemoveListeners();
        GameManager.Instance.ResetGame();
        SceneManager.LoadScene(1);
    }
}
