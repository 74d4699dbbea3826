/*
 * Shows the cash and gold labels and the cash label's parent when enabled, filling them from the
 * PlayerPrefs totalcash and totalgold values (0 when unset); disabling hides only the two labels.
 */
using UnityEngine;

public class BaseDialog : MonoBehaviour
{
    public TextMesh total_cash;
    public TextMesh total_gold;

    public void OnEnable()
    {
        total_cash.transform.parent.gameObject.SetActive(true);
        total_cash.gameObject.SetActive(true);
        total_gold.gameObject.SetActive(true);
        SetCashText(PlayerPrefs.GetInt("totalcash") + "");
        SetGoldText(PlayerPrefs.GetInt("totalgold") + "");
    }

    public void OnDisable()
    {
        total_cash.gameObject.SetActive(false);
        total_gold.gameObject.SetActive(false);
    }

    public void SetCashText(string text)
    {
        total_cash.text = text;

    }

    public void SetGoldText(string text)
    {
        total_gold.text = text;
    }
    void Start()
    {

    }
}
