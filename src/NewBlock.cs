/*
 * Builds a tower by clicking. Each click places a copy of the blocks prefab one block height above
 * the previous top and updates the counter text. On even counts it spawns a cat if none is
 * present, and it destroys the cat once the tower reaches the cat's height. From the fifth block
 * on, Update moves the tree up and holds back clicks until the tree arrives. Update also sets the
 * static NewBlockAnimation.targetPosition.y to addBlock's height.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBlock : MonoBehaviour
{
    bool newBlock = true;
    public GameObject addBlock;
    public GameObject blocks;
    public GameObject bottom;
    public GameObject tree;
    public GameObject cat;
    public float speed;
    public Text txt;
    private int countObjects;
    private GameObject cloneCat;
    private float step;
    private Vector3 targetTree;
    public static int countCats = 0;
    public static Vector3 blockpos;


    void OnMouseDown()
    {
        if (newBlock)
        {
            // The check runs before the increment, so clicks 1–4 keep clicking open, while click 5
            // (count 4 here) and each later click close it.
            if (countObjects > 3)
            {
                newBlock = false;
            }
            countObjects++;


            txt = txt.GetComponent<Text>();
            txt.text = "Count blocks: " + countObjects;


            Renderer blocksRenderer = blocks.GetComponent<Renderer>();
            float blocksHeight = blocksRenderer.bounds.size.y;
            Vector3 blockTop;
            // The first block rests on bottom, and later ones start from the static blockpos,
            // which Start resets to zero.
            if (countObjects == 1)
            {
                blockTop = bottom.transform.position;
            }
            else
            {
                blockTop = blockpos;
            }

            blockTop.x = addBlock.transform.position.x;
            blockTop.y = blockTop.y + blocksHeight;
            blockTop.z = 2;

            // The tree's goal is one block height above its current position, recomputed on every
            // accepted click.
            targetTree = new Vector3(tree.transform.position.x, tree.transform.position.y + blocksHeight, 1);

            Instantiate(blocks, blockTop, Quaternion.identity);


            if (countObjects % 2 == 0)
            {
                Vector3 posCloneCat = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                posCloneCat.x = 0.5f;
                posCloneCat.y = addBlock.transform.position.y;
                posCloneCat.z = 2;

                if (cloneCat == null)
                {
                    cloneCat = (GameObject)Instantiate(cat, posCloneCat, Quaternion.identity);
                }
            }

            Debug.Log("Block position: " + blockpos.x + " " + blockpos.y);
            if (cloneCat != null)
            {
                Debug.Log("Cat position: " + cloneCat.transform.position.x + " " + cloneCat.transform.position.y);
            }
            // E.g. 3 blocks of height 0.5 give 0.5. The cat is destroyed once this reaches its y,
            // and the next even count can spawn a new one.
            float towerHeight = (countObjects*blocksHeight) - 1;
            Debug.Log("Tower height: " + towerHeight);
            if (cloneCat != null)
            {
                if (towerHeight >= cloneCat.transform.position.y)
                {
                    Destroy(cloneCat);
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        blockpos = new Vector3(0, 0, 0);
    }

    // Update is called once per frame
    public void Update()
    {
        if (countObjects > 4)
        {
            step = speed * Time.deltaTime;
            tree.transform.position = Vector3.MoveTowards(tree.transform.position, targetTree, step);
            // MoveTowards lands exactly on the target, so this check is reached and clicking opens
            // again.
            if (tree.transform.position == targetTree)
            {
                newBlock = true;
            }
            NewBlockAnimation.targetPosition.y = addBlock.transform.position.y;
        }
    }
}
