/*
 * Locks a button for intervalV seconds after each click, playing the click sound and unlocking it
 * from Update once that time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮间隔点击
/// </summary>
public class ButtonClickInterval : MonoBehaviour
{
    [HideInInspector]
    public float intervalV = 1f;
    private Button btn;
    bool isClick;
    float intervalTime;

    void OnEnable()
    {
        GetBtn().onClick.AddListener(OnClickBtn);
    }

    void OnDisable()
    {
        GetBtn().onClick.RemoveListener(OnClickBtn);
        // Clearing the lock here means a button disabled mid-interval comes back clickable.
        intervalTime = 0;
        isClick = false;
        GetBtn().interactable = true;
    }

    void Update()
    {
        if (isClick)
        {
            // While locked, the shared notice flag is raised and the event emitted only if the
            // flag was still false.
            if (GameMain.GetInstance().noticeIsPlay == false)
            {
                GameMain.GetInstance().noticeIsPlay = true;
                EventBus.GetInstance().Emit("--notice-is-play--", false);
            }
            intervalTime += Time.deltaTime;
            if (intervalTime > intervalV)
            {
                intervalTime = 0;
                isClick = false;
                btn.interactable = true;
            }
        }
    }
    /// <summary>
    /// Caches the Button lazily; OnEnable calls this first, so Update can use btn directly.
    /// </summary>
    private Button GetBtn()
    {
        if (btn == null)
        {
            btn = transform.GetComponent<Button>();
        }
        return btn;
    }
    void OnClickBtn()
    {
        AudioCtrl.GetInstance().PlayClickAudio();
        GetBtn().interactable = false;
        isClick = true;
        intervalTime = 0;
    }
}
