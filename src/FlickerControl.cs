/*
 * Flickers every Light under a GameObject, turning all of them off and then on with random pauses
 * of 0.01 to 0.1 seconds. The shared static stopFlickering flag is read only between cycles, so
 * stopping through the flag leaves the lights enabled.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FlickerControl
{
    public static bool stopFlickering;
    public static float timeDelay;

    public static IEnumerator FlickeringLight(GameObject obj)
    {
        while (!stopFlickering)
        {
            obj.GetComponentsInChildren<Light>().ToList().ForEach(i => i.enabled = false);
            timeDelay = Random.Range(.01f, .1f);
            yield return new WaitForSeconds(timeDelay);
            obj.GetComponentsInChildren<Light>().ToList().ForEach(i => i.enabled = true);
            timeDelay = Random.Range(.01f, .1f);
            yield return new WaitForSeconds(timeDelay);
        }
    }
}
