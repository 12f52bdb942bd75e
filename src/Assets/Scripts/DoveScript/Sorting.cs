/*
 * Each frame sets the draw order of the first two child sprite renderers from height so lower
 * objects draw in front; the second starts hidden.
 */
using UnityEngine;

public class Sorting : MonoBehaviour
{
    private SpriteRenderer[] SR;

    private void Awake()
    {
        SR = GetComponentsInChildren<SpriteRenderer>();
        SR[1].gameObject.SetActive(false);
    }
    
    private void Update()
    {
        OrderZ();
        
    }

    private void OrderZ()
    {
        // y = -2.5 gives 250 and y = 1.3 gives -130.
        float zPos = transform.position.y * 100f;

        if (zPos <= 0)
        {
            zPos = Mathf.Abs(zPos);
        }
        else
        {
            zPos = -zPos;
        }
        SR[0].sortingOrder = (int)zPos;
        SR[1].sortingOrder = (int)zPos;
    }
}
