/*
 * Shows or hides the assigned loading screen by setting its active flag.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject loadingUI;

    public void ShowLoadingUI()
    {
        loadingUI.SetActive(true);
    }

    public void HideLoadingUI()
    {
        loadingUI.SetActive(false);
    }
}
