/*
 * Slides the object back and forth horizontally by ten of its own widths, turning around each time
 * it reaches targetPosition. Because targetPosition is static, NewBlock can change its y, and the
 * object then also moves toward that height. A width of 0.5 gives a 5-unit swing.
 */
using UnityEngine;

public class NewBlockAnimation : MonoBehaviour
{
    public float speed;
    public GameObject blocks;
    private float step;
    private bool newAnim = true;
    private bool direction = true;
    public static Vector3 targetPosition;
    private float width;
    private float height;
    private float blocksWidth;
    private float blocksHeight;

    // Use this for initialization
    void Start()
    {
        step = speed*Time.deltaTime;
        Renderer objRenderer = gameObject.GetComponent<Renderer>();
        width = objRenderer.bounds.size.x;
        height = objRenderer.bounds.size.y;
        Renderer blocksRenderer = blocks.GetComponent<Renderer>();
        blocksWidth = blocksRenderer.bounds.size.x;
        blocksHeight = blocksRenderer.bounds.size.y;
        // The first target is ten widths to the right at the current height, with z fixed at 1.
        targetPosition = new Vector3(gameObject.transform.position.x + width * 10, gameObject.transform.position.y, 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (newAnim)
        {
            step = speed * Time.deltaTime;
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPosition, step);
            // Each new target is measured from the arrival point, so every leg has the same
            // length, while y keeps targetPosition.y.
            if (gameObject.transform.position == targetPosition && direction == true)
            {
                direction = false;
                targetPosition = new Vector3(gameObject.transform.position.x - width * 10, targetPosition.y, 1);
            }
            else if (gameObject.transform.position == targetPosition && direction == false)
            {
                direction = true;
                targetPosition = new Vector3(gameObject.transform.position.x + width * 10, targetPosition.y, 1);
            }
        }
    }

}
