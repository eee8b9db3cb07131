using UnityEngine;
using UnityEngine.UI;

public class TestButton : MonoBehaviour
{
    public Button my_btn;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Space turns my_btn off, and nothing here turns it back on.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            my_btn.interactable = false;
        }
    }
}
