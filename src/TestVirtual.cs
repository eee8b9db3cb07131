using UnityEngine;

public class TestVirtual : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The value is Unix seconds, added to the 1970 epoch.
        var dateTime = new System.DateTime(1970, 1, 1).AddSeconds(1607070172);
        Debug.Log("dateTime : " + dateTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
