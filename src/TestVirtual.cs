using UnityEngine;

public class TestVirtual : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The long argument is read as 100-nanosecond ticks counted from DateTime.MinValue, not as
        // seconds.
        var dateTime = new System.DateTime(1607070172);
        Debug.Log("dateTime : " + dateTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
