using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Advertisements;

/// <summary>
/// Handles the in-level menu buttons for pausing, resuming, restarting, closing dialogs and
/// changing scenes, and most of them play a click sound first. Pause slows time to 0.0001 instead
/// of stopping it, and only Resume and Restart set it back to 1.
/// </summary>
public class GuiControl : MonoBehaviour {

    public static GuiControl ins;
    public AudioClip btn_Sound;
    public GameObject pausWindow;
    public GameObject hintWindow;
    public GameObject TimeHint;
    public GameObject gfBar;
    public GameObject screnPanel;

    int indexLevel;
    GameController _controller;
    // Use this for initialization
    void Start()
    {
        ins = this;
        // GameController fills this in its Awake, so it is ready by the time this Start runs.
        indexLevel = GameController.ins.indexLevel;
    }
   
    public void MainMenu()
    {
            PlaySound();
            // The time scale is left as it is here; the main menu's Start resets it to 1.
            SceneManager.LoadScene("Main Menu");
    }

    public void Restart()
    {
        PlaySound();
        SceneManager.LoadScene(Application.loadedLevel);
        Time.timeScale = 1;
    }
   
    public void HomeButton()
    {
        PlaySound();
        SceneManager.LoadScene("Main Menu");
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikestunts");
    }
    
    public void PlaySound()
    {
        AudioSource.PlayClipAtPoint(btn_Sound, transform.position);
    }

    public void lavelSlection()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    public void Pause()
    {
        PlaySound();
        StartCoroutine(PausWindow_Cor());
       
    }

    public void Resume()
    {
        Time.timeScale = 1;
        PlaySound();
        pausWindow.SetActive(false);
    }

    public void HintWindow_remove()
    {
        PlaySound();
        hintWindow.SetActive(false);

    }
     
    IEnumerator PausWindow_Cor()
    {
        pausWindow.SetActive(true);
        Time.timeScale = 0.0001f;
        yield break;

    }

    public void ClosePanel(GameObject panel)
    {
        PlaySound();
        panel.SetActive(false);
        // Closing a panel hands control back to the bike controls object held by GameController.
        GameController.ins.BikeControlls.SetActive(true);
    }
}
