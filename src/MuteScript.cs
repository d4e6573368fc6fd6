/*
 * Keeps a persisted audio on/off switch under the PlayerPrefs key "AudioStatus" and applies it to
 * the global AudioListener.volume. It also swaps the mute button's sprite to match. OnEnable
 * applies the stored value each time the object turns on, and audioONOFF flips it and saves it
 * straight away.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteScript : MonoBehaviour
{

    public Sprite imageOffSprite;
    public Sprite imageOnSprite;
    public Image muteButtonImage;
    public GameObject settingsPanel;

    void OnEnable()
    {
        setImages();

    }

    public void audioONOFF()
    {
        // A missing key counts as "ON", so the first toggle on a fresh install mutes audio.
        string AudioStatus = PlayerPrefs.GetString("AudioStatus", "ON");

        if (AudioStatus == "ON") // if It's on
        {
            PlayerPrefs.SetString("AudioStatus", "OFF");  // now set it to OFF
            muteButtonImage.sprite = imageOffSprite;


            muteEverything();

        }
        else // If it's off
        {

            PlayerPrefs.SetString("AudioStatus", "ON"); // Turn it on!
            muteButtonImage.sprite = imageOnSprite;

            unMuteEverything();

        }
    }

    public void setImages()
    {
        string AudioStatus = PlayerPrefs.GetString("AudioStatus", "ON");  // gets the saved "AudioStatus" value

        if (AudioStatus == "ON")
        {

            unMuteEverything();
            muteButtonImage.sprite = imageOnSprite;

        }
        else
        {
            muteEverything();
            muteButtonImage.sprite = imageOffSprite;
        }
    }


    void unMuteEverything()
    {
        // AudioListener.volume is global, so this affects every audio source in the game.
        AudioListener.volume = 1;

        // i.e. plays Sounds at full volume
    }

    void muteEverything()
    {
        AudioListener.volume = 0;

    }

    public void showSettingsPanel()
    {
        settingsPanel.SetActive(true);
    }

    public void hideSettingsPanel()
    {
        settingsPanel.SetActive(false);
    }
}
