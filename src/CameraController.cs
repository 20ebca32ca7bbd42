/// <summary>
/// Description: Camera Controller
/// </summary>

using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CameraController : UMonoBehaviour
{
    [SerializeField] private bool m_IsTitleScreen;
    /// <summary>
    /// Default drop target for StartGameCamera; on the game screen OnEnable replaces it with the
    /// origin's y, -3.
    /// </summary>
    private float m_EndValue = -3f;
    private Vector3 m_OriginPosition;
    private float m_Timer;

    /// <summary>
    /// Registers itself with GameManager on every enable so other code can call StartGameCamera.
    /// The title screen starts hovering at once; the game screen instead parks the camera high and
    /// waits for StartGameCamera.
    /// </summary>
    public void OnEnable()
    {
        GameManager.Instance.CameraController = this;
        rotation = Quaternion.identity;

        if (m_IsTitleScreen)
        {
            m_OriginPosition = transform.position; // set initial position to origin position
            CameraHover(); // call hover
        }
        else
        {
            // Fixed rest point for the game screen, which CameraHover circles once the drop has
            // finished.
            m_OriginPosition = new Vector3(0, -3, -17);
            m_EndValue = m_OriginPosition.y;
            // Raises the camera to y 25 while keeping x and z, so StartGameCamera can drop it 28
            // units down to y -3.
            position = new Vector3(position.x, 25, position.z);
        }
    }

    public void StartGameCamera()
    {
        // Stops any running tween on the transform, such as a hover, so it does not fight the
        // drop.
        transform.DOKill();
        // Two-second eased drop; the hover, the tutorial or controls, and the game start all run
        // only once it completes.
        transform.DOMoveY(m_EndValue, 2f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            CameraHover(); // call hover

            if (GameManager.Instance.PlayerData.IsTutorialActive && !GameManager.Instance.TutorialComplete)
            {
                if (!GameManager.Instance.IntroComplete)
                {
                    // With no intro played, the tutorial opens at once.
                    GameManager.Instance.TutorialController = UIManager.Instance.Show<TutorialController>("Tutorial");
                    GameManager.Instance.TutorialController.PlayTutorial();
                }
                else
                {
                    // Just after the intro, the tutorial opens 4 seconds later, once the last intro line
                    // has finished.
                    StartCoroutine(DelayTutorial());
                }
            }
            else
            {
                UIManager.Instance.ActivePrompt = false;
                UIManager.Instance.UIController.EnableProgressBar();
                GameManager.Instance.PlayerController.ActivateControls(true, true, true);
            }

            // Progress is added and the game started on both tutorial branches, even while the
            // tutorial is still delayed.
            GameManager.Instance.AddCurrentProgress(GameManager.START_PROGRESS);
            GameManager.Instance.StartGame();
        }); 
    }

    private IEnumerator DelayTutorial()
    {
        yield return new WaitForSeconds(4f);
        GameManager.Instance.TutorialController = UIManager.Instance.Show<TutorialController>("Tutorial");
        GameManager.Instance.TutorialController.PlayTutorial();
    }

    public void Update()
    {
        // The timer only counts on the title screen, so the shake in CameraHover never fires in
        // game.
        if (m_IsTitleScreen) {
            // update timer
            m_Timer += Time.deltaTime;
        }
    }

    private void CameraHover()
    {
        // Each step picks a fresh point within 0.5 units of the origin, so the hover never drifts
        // away from it.
        Vector3 randomHover = m_OriginPosition + UnityEngine.Random.insideUnitSphere * 0.5f; // randomise hover
        if (m_IsTitleScreen)
        {
            float randomAngle = Random.Range(-5f, 5f); // randomise angle
            transform.DORotate(new Vector3(0, 0, randomAngle), 5f).SetEase(Ease.InOutSine); // camera rotate
        }
        transform.DOMove(randomHover, 5f).SetEase(Ease.InOutSine).OnComplete(() => // camera move
            {
                // Checked only when a 5-second hover ends, so the first shake comes after two
                // hovers, at about 10 seconds.
                if (m_Timer >= 10 && m_IsTitleScreen) // 10 seconds pass and is on title screen
                {
                    CameraShake(); // call shake
                }
                else
                {
                    CameraHover(); // call hover
                }
            }
        );
    }

    private void CameraShake()
    {
        // A one-second, 0.1-strength shake; on completion it resets the timer and resumes
        // hovering, so the hover-and-shake cycle repeats.
        transform.DOShakePosition(1f, 0.1f, 100, 90, false).OnComplete(() => { m_Timer = 0; CameraHover(); }); // shake and reset values
    }
}
