using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-level controller for win, lose and restart, reached through the static instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    //Static reference for easy access
    public static GameManager instance;

    //Reference to Audio Layer fader
    [SerializeField] AudioLayerFader audioLayerFader = null;

    //Variable for end screen windows
    public GameObject Panel_Win;
    public GameObject Panel_Lose;
    public GameObject Panel_WinGame;

    //Variables to get player movement
    PlayerMovement playerMovement;

    /// <summary>
    /// Set in Awake so other components can use instance from their Start. A duplicate removes only
    /// its own component, not its GameObject.
    /// </summary>
    private void Awake()
    {
        //Simple Singleton pattern
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // After a scene load the old manager is destroyed, so Unity's null check passes and
            // the new one takes over.
            Destroy(this); //Destroy duplicate managers
        }
    }

    private void Start()
    {
        // A PlayerMovement must exist at scene start, because every end screen uses it.
        playerMovement = FindFirstObjectByType<PlayerMovement>();
    }

    //Called by EnemyChaser when catch is true
    public void OnPlayerDetected()
    {
        Panel_Lose.SetActive(true);
        playerMovement.allowMovement = false;
        // Losing forces the intense layer on before switching to the game-over clip.
        AudioIntenseToggle(true);

        AudioChangeClip(AudioLayerFader.AudioClips.gameOver);
    }

    //Called by SuccessDetection when player reaches the safe zone
    public void OnPlayerSuccess()
    {
        //get what the next scene is
        int nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;

        //Disable enemy Layer
        var enemyLayer = FindObjectsByType<EnemyChaser>( FindObjectsSortMode.None );

        // Hunters are deactivated before any panel shows, so nothing can catch the player after
        // they reach the goal.
        foreach(var enemy in enemyLayer)
        {
            enemy.gameObject.SetActive( false );
        }

        var spotLight = FindObjectsByType<SpotlightAI>( FindObjectsSortMode.None );

        foreach(var Spot in spotLight)
        {
            Spot.gameObject.SetActive( false );
        }

        var detector = FindObjectsByType<DetectorsAI>( FindObjectsSortMode.None );

        foreach(var detec in detector)
        {
            detec.gameObject.SetActive( false );
        }

        //This if statement will check if there is a next scene
        if (nextSceneIndex < SceneManager.sceneCountInBuildSettings)
        {
            // A next level exists. For example, active index 2 of 4 scenes gives 3 < 4. On the
            // last level the game-complete screen shows instead.
            Panel_Win.SetActive(true);
            playerMovement.allowMovement = false;

            AudioChangeClip(AudioLayerFader.AudioClips.success);
        }
        else
        {
            ShowVictoryScreen();

        }

    }

    private void ShowVictoryScreen()
    {
        Debug.Log("You Won The Game!");
        Panel_WinGame.SetActive(true);
        playerMovement.allowMovement = false;

        AudioChangeClip(AudioLayerFader.AudioClips.win);
    }
    

    //For use with Time between levels
    public void OnPlayerClickedNext()
    {
        // There is no bounds check here; this relies on being reached from Panel_Win, which shows
        // only when a next scene exists.
        Panel_Win.SetActive(false);

        Panel_Lose.SetActive(false);
        //get what the next scene is
        int nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;

        SceneManager.LoadScene(nextSceneIndex); //Go to next scene
    }

    public void OnPlayerRestart()
    {
        Panel_Win.SetActive(false);

        Panel_Lose.SetActive(false);
        //loads the current scene
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        // Reloading rebuilds enemies, lights and panels, undoing the deactivations made on
        // success.
        SceneManager.LoadScene(currentSceneIndex);
    }

    public void OnPlayerRestartGame()
    {
        Panel_WinGame.SetActive(false);

        //0 is always the main menu in this setup
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Both audio methods need audioLayerFader assigned in the Inspector.
    /// </summary>
    public void AudioIntenseToggle(bool intensity)
    {
        audioLayerFader.ToggleIntensity(intensity);
    }

    public void AudioChangeClip(AudioLayerFader.AudioClips audioClip)
    {
        audioLayerFader.ChangeAudioClip(audioClip);
    }

}
