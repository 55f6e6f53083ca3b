/*
 * Shows a numbered series of sprites on this object's Image and steps through it with horizontal
 * touch swipes, keeping the position in GameManager.Instance.IMAGE_INDEX. Start resets the index
 * to 1 and the count to 34. GetImage wraps any index outside 1 to MAX_IMAGES and writes the
 * wrapped value back. Before each new sprite loads, the outgoing one is copied to the bg Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeDetector : MonoBehaviour
{
    public float minSwipeDistY;
    public float minSwipeDistX;
    public GameObject bg;
    private Image img;
    private Image bgImg;

    private Vector2 startPos;
    
    public void Start()
    {
        GameManager.Instance.IMAGE_INDEX = 1;
        GameManager.Instance.MAX_IMAGES = 34;
        img = gameObject.GetComponent<Image>();
        img.sprite = GetImage(GameManager.Instance.IMAGE_INDEX);
        bgImg = bg.GetComponent<Image>();
    }

    /// <summary>
    /// Loads the sprite whose Resources path is the number itself; 35 wraps to 1 and 0 wraps to 34.
    /// </summary>
    public Sprite GetImage(int index)
    {

        if (index > GameManager.Instance.MAX_IMAGES)
        {
            index = GameManager.Instance.IMAGE_INDEX = 1;

        }
        else if (index < 1)
        {
            index = GameManager.Instance.IMAGE_INDEX = GameManager.Instance.MAX_IMAGES;
        }

        string sPath = string.Format("{0}", index);
        return Resources.Load<Sprite>(sPath);
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            // A swipe is judged only when the first touch ends, from its start and end x.
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPos = touch.position;
                    break;

                case TouchPhase.Ended:
                    SwipeHorizontal(touch.position.x);
                    break;
            }
        }
    }

    void SwipeHorizontal(float x)
    {
        // Only x counts: from 300 to 200 the distance is 100, which passes a minSwipeDistX of 50
        // and, being leftward, shows the next image.
        Vector3 dragVectorDirection = (new Vector3(x, 0, 0) - new Vector3(startPos.x, 0, 0));
        float swipeDistance = dragVectorDirection.magnitude;
        if (swipeDistance > minSwipeDistX)
        {
            float swipeDirection = Mathf.Sign(x - startPos.x);
            if (swipeDirection > 0) //swipping right
            {
                bgImg.sprite = img.sprite;
                img.sprite = GetImage(--GameManager.Instance.IMAGE_INDEX);

                Debug.Log("Swiping Right");

            }
            else if (swipeDirection < 0) //swipping left
            {
                bgImg.sprite = img.sprite;
                img.sprite = GetImage(++GameManager.Instance.IMAGE_INDEX);
               
                Debug.Log("Swiping Left");
            }
        }
    }  
}
