/*
 * Logs an object with a tag in front, joined by a fixed separator.
 */
using UnityEngine;
    public class SolmeRel
    {
        public static void LoggerTag(string tag,object info)
        {
            Debug.Log(tag + "  ###   " + info);
        }     
    }
