/*
 * A daily-challenge difficulty button that works out its state from the save each time it is
 * enabled, colors itself to match that state, and, on a valid click, raises onDifficultyChanged
 * and becomes selected. When no difficulty has been chosen yet, every button can be selected. Once
 * one is chosen, that button shows as selected. Each other button is locked only while its own
 * difficulty status in the save is true; otherwise it can switch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DifficultyChangeButton : MonoBehaviour
{
    /// <summary>
    /// CanSelect is 0 and the others follow as 1, 2 and 3. CanSelect and CanSwitch look and behave
    /// alike on click, and differ only in when Init assigns them.
    /// </summary>
    public enum DifficultyButtonStatus
    {
        CanSelect = 0,
        Selected,
        CanSwitch,
        CanNotSwich,
    }

    private  DifficultyButtonStatus selfStatus;


    public DifficultyButtonStatus SelfStatus
    {
        get { return selfStatus; }
        set {
            // Assigning CanNotSwich is checked against the save: it sticks only while this
            // button's difficulty status is true, and otherwise becomes CanSwitch.
            if (value == DifficultyButtonStatus.CanNotSwich)
            {
                if (SaveManager.Instance.GetDailyDifficultyStatus(Difficulty))
                {
                    selfStatus = DifficultyButtonStatus.CanNotSwich;
                }
                else
                {
                    selfStatus = DifficultyButtonStatus.CanSwitch;
                }
            }
            else
            {
                selfStatus = value;
            }
        }
    }


    public DailyChallengeDifficulty Difficulty;

    public Image BaseImg;

    public Image StepImg;


    public Image ButtonImg;

    public Button SelectedBtn;

    public Animator animator;


    public Color OriginalColor = Color.white;

    public Color SelectedColor = Color.green;

    public Color ButtonDisableColor = Color.gray;
    public Color StepDisableColor = Color.gray;


    //我会通知presentstage ,选择了某个按钮
    public event EventHandler onDifficultyChanged;



    void Awake()
    {
        SelectedBtn.onClick.AddListener(ButtonSelect_onClick);
    }

    /// <summary>
    /// Re-reading on every enable keeps the state in step with the save whenever the button is
    /// shown again.
    /// </summary>
    private void OnEnable()
    {
        Init();
    }

    void Init()
    {
        DailyChallengeDifficulty UseDifficulty = SaveManager.Instance.GetDailyChallengeDifficulty();

        //如果使用了没选模式，进入悬浮按钮模式
        if (UseDifficulty == DailyChallengeDifficulty.Zero)
        {
            // Zero means no difficulty has been chosen yet, so every button is open for selection.
            this.SelfStatus = DifficultyButtonStatus.CanSelect;
        }
        else
        {
            //如果使用了某个模式，分为两种
            //A- 某次游戏 还没结束（通关或者失败）
            if (SaveManager.Instance.GetDailyDifficultyStatus(this.Difficulty))
            {
                //自己是选中的，开启选中状态
                if (UseDifficulty == this.Difficulty)
                {
                    this.SelfStatus = DifficultyButtonStatus.Selected;
                }
                //自己不是选中的，进入永久悬浮状态
                else
                {
                    this.SelfStatus = DifficultyButtonStatus.CanNotSwich;
                }
            }
            //B- 某次游戏  结束了（是一个历史标签）
            else
            {
                //自己是历史的，开启选中状态
                if (UseDifficulty == this.Difficulty)
                {
                    this.SelfStatus = DifficultyButtonStatus.Selected;
                }
                //自己不是历史的，初始化为悬浮状态
                else
                {
                    this.SelfStatus = DifficultyButtonStatus.CanSwitch;
                }
            }
        }

        ShowStatusToUser();
    }

    void ButtonSelect_onClick()
    {
        // Only CanSelect and CanSwitch react to a click. The event is raised before the state
        // becomes Selected, so a handler still sees the old state. Clicks on Selected or
        // CanNotSwich change nothing.
        switch (SelfStatus)
        {
            case DifficultyButtonStatus.CanSelect:
                OnDifficultyChanged();
                SelfStatus = DifficultyButtonStatus.Selected;
                break;
            case DifficultyButtonStatus.Selected:
                break;
            case DifficultyButtonStatus.CanSwitch:
                OnDifficultyChanged();
                SelfStatus = DifficultyButtonStatus.Selected;
                break;
            case DifficultyButtonStatus.CanNotSwich:
                break;
            default:
                break;
        }

        ShowStatusToUser();
    }

    /// <summary>
    /// 告诉UI系统我要进入到某个状态
    /// </summary>
    void OnDifficultyChanged()
    {
        // Raised with this button as sender and null event args; with no subscriber, only an error
        // is logged.
        if (onDifficultyChanged != null)
        {
            onDifficultyChanged(this, null);
        }
        else
        {
            Debug.LogError("没人订阅我？");
        }

    }

    /// <summary>
    /// UI系统执行我
    /// </summary>
    public void ShowStatusToUser()
    {
        // Only CanNotSwich uses the disabled colors and stops the animator; every other state
        // turns the animator back on.
        switch (SelfStatus)
        {
            case DifficultyButtonStatus.CanSelect:
                BaseImg.color = OriginalColor;
                StepImg.color = OriginalColor;
                ButtonImg.color = OriginalColor;
                animator.enabled = true;
                break;
            case DifficultyButtonStatus.Selected:
                BaseImg.color = SelectedColor;
                StepImg.color = OriginalColor;
                ButtonImg.color = SelectedColor;
                animator.enabled = true;
                break;
            case DifficultyButtonStatus.CanSwitch:
                BaseImg.color = OriginalColor;
                StepImg.color = OriginalColor;
                ButtonImg.color = OriginalColor;
                animator.enabled = true;
                break;
            case DifficultyButtonStatus.CanNotSwich:
                BaseImg.color = ButtonDisableColor;
                StepImg.color = StepDisableColor;
                ButtonImg.color = ButtonDisableColor;
                animator.enabled = false;
                break;
            default:
                break;
        }
    }



}
