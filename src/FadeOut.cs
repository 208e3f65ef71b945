/*
 * Lowers a CanvasGroup's alpha by deltaTime each frame from Start, then destroys its own
 * GameObject once alpha is no longer above 0.
 */
using System.Collections;
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    [SerializeField] private CanvasGroup group;
    private float speed = 1f;

    private void Start()
    {
        StartCoroutine(FadeOutRoutine());
    }

    private IEnumerator FadeOutRoutine()
    {
        while (group.alpha > 0)
        {
            group.alpha -= Time.deltaTime * speed;
            yield return new WaitForEndOfFrame();
        }
        Destroy(this.gameObject);
    }
}
