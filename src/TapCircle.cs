/*
 * Shows a colored circle that fades over 0.3 seconds after each Play call; with bigger set it is
 * drawn at 1.5 times size and full opacity, otherwise at normal size and half opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapCircle : MonoBehaviour
{
    public Animation anim;
    public Image sprite;
    float startTime;
    float duration;
    bool bigger;
    private Vector3 normalScale;
    private Vector3 biggerScale;

    void Start ()
    {
        normalScale = Vector3.one;
        biggerScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    public void Play (Color color, bool bigger = false)
    {
        this.bigger = bigger;
        sprite.color = color;
        startTime = Time.time;
        duration = 0.3f;

        // An animation that is already playing is rewound rather than started again.
        if (anim.isPlaying) {
            anim.Rewind ();
        } else {
            anim.Play (PlayMode.StopAll);
        }
    }

    void Update ()
    {
        float opacity = bigger ? 1f : 0.5f;
        transform.localScale = bigger ? biggerScale : normalScale;

        // Alpha falls linearly from the base opacity to 0, e.g. at 0.15 s a normal circle has 0.5
        // * 0.5 = 0.25.
        float progress = Mathf.InverseLerp (startTime, startTime + duration, Time.time);
        sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, (1 - progress) * opacity);
    }
}
