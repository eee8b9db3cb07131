/*
 * Start puts the same three Student objects into two lists in opposite order and logs whether each
 * index holds equal entries. Student does not override Equals, so only index 1, the shared middle
 * object, logs True.
 */
using System.Collections.Generic;
using UnityEngine;
public class TestInstance : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Student student0 = new Student();
        Student student1 = new Student();
        Student student2 = new Student();
        cluster00.Add(student0);
        cluster00.Add(student1);
        cluster00.Add(student2);

        cluster11.Add(student2);
        cluster11.Add(student1);
        cluster11.Add(student0);
        totalTime = 10;
        for (int i = 0; i < 3; i++)
        {
            Debug.Log($"第{i}对 ： {cluster00[i].Equals(cluster11[i])}");
        }
    }

   public AnimationCurve myCurve;
    public float totalTime;
    private float cumulativeTime;
    // Update is called once per frame
    void Update()
    {
        cumulativeTime += Time.deltaTime;
        // The upper clamp is myCurve.length, the key count, not 1. With totalTime 10, the curve is
        // sampled at 0.5 after 5 seconds.
        Debug.Log(myCurve.Evaluate(Mathf.Clamp(cumulativeTime / totalTime, 0, myCurve.length)));
    }

    public List<Student> cluster00 = new List<Student>();
    public List<Student> cluster11 = new List<Student>();
}



public class Student
{

}
