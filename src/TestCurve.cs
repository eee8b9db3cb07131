using UnityEngine;

public class TestCurve : MonoBehaviour
{
    // Start is called before the first frame update
    public float acc = 0;
    public float startPoint = 0;
    public float endPoint = 500;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        acc += Time.deltaTime;
        // acc * 0.5 brings t to 1 after 2 seconds. Lerp clamps t, so the object then stays at
        // endPoint.
        this.transform.localPosition = Mathf.Lerp(0,endPoint,acc*0.5f) * Vector3.up;
    }
}
