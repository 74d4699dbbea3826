/*
 * Runs a sniper carousel. The slider index picks a name, a sprite and a row of four factors. Each
 * left or right move first resets the four stat bars to 0.25 and then multiplies them by the new
 * row, so a set and a reset must stay paired. While SnipersPurchased is -1, only index 0 can be
 * chosen: any other index activates child 4 and disables Next. Once snipers are purchased, each
 * move stores the 1-based choice in SelectedSniper.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GunSelection : MonoBehaviour
{
	public AudioSource audio;
	public Image sniperImage;
    public Sprite[] images;
    int slider;
    string[] sniperNames = {"L96","M107","SR25","M14_EBR","M200"}; // currently only 5 snipers are given in unlocked
    /// <summary>
    /// One row per sniper, in the same order as sniperNames; each row's four values scale the bars
    /// under children 5 to 8.
    /// </summary>
    float[,] sniperFactors = { {2f,2.25f,2.5f,2.35f},{2.5f,2.5f,2.85f,2.6f},{3f,2.6f,2.65f,3f},{3.5f,2.5f,3.25f,2.85f},{4f,3f,3.5f,3.5f} }; 

    // Use this for initialization
    void Start()
    {

        slider = 0;
        sniperImage.GetComponent<Image>().sprite = images[slider];
        // Start does not reset the bars first, so row 0 scales whatever fill the bars start with.
        SetSniperFactors(slider);

        PlayerPrefs.SetInt("SelectedSniper",slider + 1);
        PlayerPrefs.Save();

    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("SnipersPurchased") == 1)
        {
            // Polled every frame, so a purchase made while this screen is open re-enables Next.
            if (!transform.FindChild("Next").gameObject.GetComponent<Button>().interactable)
            {
                transform.FindChild("Next").gameObject.GetComponent<Button>().interactable = true;
            }
        }
    }

    public void LeftButtonClicked()
    {
		audio.Play ();

        if (slider > 0)
        {
            ResetSniperFactors(slider);

            slider--;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = sniperNames[slider];
           
            // When snipers are unpurchased, index 0 hides child 4 and enables Next, any other
            // index does the reverse, and SelectedSniper is left unchanged.
            if(PlayerPrefs.GetInt("SnipersPurchased") == -1)
            {
                if (slider == 0)
                {
                    transform.GetChild(4).gameObject.SetActive(false);
                    transform.FindChild("Next").gameObject.GetComponent<Button>().interactable = true;
                }

                else
                {
                    transform.GetChild(4).gameObject.SetActive(true);
                    transform.FindChild("Next").gameObject.GetComponent<Button>().interactable = false;
                }
            }
            else
            {
                PlayerPrefs.SetInt("SelectedSniper", slider + 1);
                PlayerPrefs.Save();
            }

            sniperImage.GetComponent<Image>().sprite = images[slider];
            SetSniperFactors(slider);
        }
    }

    public void RightButtonClicked()
    {
		audio.Play ();
        if (slider < images.Length - 1)
        {
            ResetSniperFactors(slider);

            slider++;
            transform.GetChild(0).gameObject.GetComponent<Text>().text = sniperNames[slider];
           
            if (PlayerPrefs.GetInt("SnipersPurchased") == -1)
            {
                transform.GetChild(4).gameObject.SetActive(true);
                transform.FindChild("Next").gameObject.GetComponent<Button>().interactable = false;
            }
            else
            {
                PlayerPrefs.SetInt("SelectedSniper", slider + 1);
                PlayerPrefs.Save();
            }

            sniperImage.GetComponent<Image>().sprite = images[slider];
            SetSniperFactors(slider);
        }
    }

    void SetSniperFactors(int sniperNo)
    {
        for (int i = 0; i < 4; i++)
        {
            Image factor = transform.GetChild(5 + i).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>();
            // Example: a bar reset to 0.25 times row 2's first value, 3, gives a fill of 0.75.
            factor.fillAmount = factor.fillAmount * sniperFactors[sniperNo,i];
        }
    }

    void ResetSniperFactors(int sniperNo)
    {
        for (int i = 0; i < 4; i++)
        {
            Image factor = transform.GetChild(5 + i).gameObject.transform.GetChild(0).gameObject.GetComponent<Image>();
            factor.fillAmount = 0.25f;
        }
    }
}
