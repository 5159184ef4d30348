/*
 * Runs the main menu. It restores normal time, loads the saved music volume into the AudioSource
 * of the object tagged SoundManager, and shows the currency every frame. It also chains the rate
 * and exit dialogs: Escape or Exit opens the rate window, either answer there swaps it for the
 * exit window, and only ExitNow quits.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class GameStart : MonoBehaviour {

    public GameObject RateWind;
    public GameObject ExitWind;
    public GameObject VolumeButton;
    public Sprite VolumeOff;
    public Sprite VolumeOnB;
    public AudioClip Sound_Touch;
    bool VolumeTrig;
    public TextMeshProUGUI totalScore;
    public Slider Sound_slider;
    AudioSource Main_audiosource;
    
    // Use this for initialization
    void Start() {
    // Resets the near-zero scale set by the level pause, because leaving a level through its menu
    // buttons keeps that scale.
    Time.timeScale = 1;
   VolumeTrig = true;
   ExitWind.SetActive(false);
   Main_audiosource = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<AudioSource>();
    // The volume defaults to 0.4 the first time, and SetSound stores the slider value back under
    // the same key.
    Sound_slider.value = PlayerPrefs.GetFloat("Sound",0.4f);
 Main_audiosource.volume = Sound_slider.value;

    }

    public void PlaySound()
    {
        AudioSource.PlayClipAtPoint(Sound_Touch, transform.position);
    }

    // Update is called once per frame
    void Update () {
        totalScore.text = PlayerData.GetCurrency().ToString();

        // GetKey is true on every frame the key is held, so the rate window is reactivated on each
        // of those frames.
        if (Input.GetKey(KeyCode.Escape))
        {
            Exit();
        }
    }

    public void PlayLevel()
    {
        PlaySound();
    }
   
    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikestunts");
    }

    public void More()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }


    public void Exit()
    {
        PlaySound();
        RateWind.SetActive(true);
    }

    public void RateLater()
    {
        PlaySound();
        RateWind.SetActive(false);
        ExitWind.SetActive(true);
    }

    public void RateNow()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikestunts");
        RateWind.SetActive(false);
        ExitWind.SetActive(true);
    }

    public void ExitNow()
    {
        PlaySound();
        Application.Quit();
    }

    public void ExitLater()
    {
        PlaySound();
        ExitWind.SetActive(false);
    }

    public void Volume_Button()
    {
        PlaySound();
        // Mutes all audio through the listener, separately from the slider's music volume.
        // VolumeTrig starts true on each load, so the mute is not saved.
        VolumeTrig = !VolumeTrig;

        if (VolumeTrig)
        {
            AudioListener.volume = 1;
            VolumeButton.GetComponent<Image>().sprite = VolumeOnB;
        }
        else
        {
            AudioListener.volume = 0;
            VolumeButton.GetComponent<Image>().sprite = VolumeOff;
        }

    }
    public void SetSound()
    {
        Main_audiosource.volume = Sound_slider.value;
        PlayerPrefs.SetFloat("Sound", Sound_slider.value);

    }
}
