/*
 * Raises a CanvasGroup's alpha by deltaTime times speed each frame from Start until it reaches 1,
 * so at speed 1 a fade from 0 takes about one second.
 */
using System.Collections;
using UnityEngine;

public class FadeIn : MonoBehaviour
{
    [SerializeField] private CanvasGroup group;
    [SerializeField] private float speed = 1f;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(FadeInRoutine());
    }

    private IEnumerator FadeInRoutine()
    {
        while (group.alpha < 1)
        {
            group.alpha += Time.deltaTime * speed;
            yield return new WaitForEndOfFrame();
        }
    }
}
