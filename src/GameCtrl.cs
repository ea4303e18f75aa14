using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The instance is set in Awake, as AudioCtrl's is.
/// </summary>
public class GameCtrl : MonoBehaviour
{
    static GameCtrl instance;
    public Text toastText;

    public static GameCtrl GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void OpenToastUI(string msg, string title)
    {
        toastText.text = msg;
        Debug.Log("Toast:" + msg);
    }
}
