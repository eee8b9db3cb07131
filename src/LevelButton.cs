/*
 * A level-select button that labels itself with its overall stage number and percentage, locks
 * itself when asked to, and forwards clicks to LevelSelectGui. Setup must run after Awake: it
 * stores the level's identity and starts a staggered scale-in, and Disappear runs the matching
 * scale-out. Later levels in a pack appear later, because the delay grows with the level number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// The stagger index is the level number within its pack.
    /// </summary>
    private int AnimIndex
    {
        get
        {
            return levelNumber;
        }
    }

    public Text levelNumberText;
    public Text progressText;
    public Image lockImage;
    public Image maxImage;
    public Image baseImage;
    public Image topImage;
    public Image shineImage;
    public GameObject lockObject;
    public Image[] starsActiveImage;

    LevelSelectGui levelSelectGui;
    Button button;
    string levelResource;
    int levelPackNumber = -1, levelNumber = -1;

    public string LevelResource
    {
        get {
            return levelResource;
        }
    }

    public void Awake ()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);

        // Starts at zero scale, so the button stays invisible until ScaleUp runs.
        transform.localScale = Vector3.zero;
    }

    public void Setup (LevelSelectGui levelSelectGui, string levelResource, int levelPackNumber, int levelNumber, int currentPoints, int totalPoints, int stars, bool locked, int precent, bool waitForAnim)
    {
        this.levelSelectGui = levelSelectGui;
        this.levelResource = levelResource;
        this.levelPackNumber = levelPackNumber;
        this.levelNumber = levelNumber;

        // The shown number counts across packs from 1, e.g. 12 stages per pack, pack 1 and level 0
        // show 13.
        levelNumberText.text = ((levelPackNumber * ConfigDatabase.Instance.stagesInPack) + levelNumber + 1).ToString ();
        progressText.text = string.Format("{0}%", precent);

        SetStars (stars);
        SetLocked (locked);
        SetMax (currentPoints >= totalPoints);
        StartCoroutine (ScaleUp (waitForAnim));
    }

    private IEnumerator ScaleUp (bool waitForAnim)
    {
        transform.localScale = Vector3.zero;

        if (waitForAnim) {
            yield return new WaitForSeconds (1f);
        }

        // Each button waits 0.12 s per level index, e.g. level 4 starts after 0.48 s, plus one
        // more second when waitForAnim is set.
        yield return new WaitForSeconds (AnimIndex * 0.12f);

        Vector3 scale = Vector3.zero;

        // Grows every axis by 6 per second until the squared length reaches 3, which is about 1 on
        // each axis, then snaps exactly to one.
        while (scale.sqrMagnitude < 3 && scale.x >= 0) {
            scale += Vector3.one * Time.deltaTime * 6;
            transform.localScale = scale;
            yield return null;
        }

        transform.localScale = Vector3.one;

        // Once scaled in, the button asks LevelSelectGui to update interactability and plays the
        // GUI's audio clip at master volume.
        levelSelectGui.SetButtonsInteractable ();
        levelSelectGui.audioSrc.PlayOneShot (levelSelectGui.audioSrc.clip, SaveManager.Instance.MasterVolume);
    }

    public void Disappear (bool wait = false)
    {
        // Stops a running scale-in, so the two coroutines do not both set the scale.
        StopAllCoroutines ();
        StartCoroutine (ScaleDown (wait));
    }

    private IEnumerator ScaleDown (bool wait)
    {
        if (wait) {
            yield return new WaitForSeconds (1f);
        }

        yield return new WaitForSeconds (AnimIndex * 0.02f);

        Vector3 scale = transform.localScale;

        // Waits 0.02 s per level index, then shrinks by 6 per second until the squared length
        // falls to 0.01 (about 0.058 per axis) and snaps to zero.
        while (scale.sqrMagnitude > 0.01f && scale.x > 0) {
            scale -= Vector3.one * Time.deltaTime * 6;
            transform.localScale = scale;
            yield return null;
        }

        transform.localScale = Vector3.zero;
    }

    private void SetMax (bool max)
    {
    }

    private void SetLocked (bool locked)
    {
        lockObject.SetActive (locked);

        // A locked button also has its Button component disabled, so clicks do nothing.
        button.enabled = !locked;
    }

    public void SetStars (int stars)
    {
    }

    public void OnClick ()
    {
        // The pack is recorded on LevelSelectGui before the click is forwarded.
        levelSelectGui.packWhereSelection = levelPackNumber;

        levelSelectGui.OnLevelButtonClicked (levelResource, levelPackNumber, levelNumber, transform);
    }

    private ColorType GetColorForPack (int pack)
    {
        switch (pack) {
            case 0:
                return ColorType.Pack1;
            case 1:
                return ColorType.Pack2;
            default:
                return ColorType.ButtonGreen;
        }
    }
}
