/*
 * Runs a tower-stacking game: each mouse release drops a block at the x of a moving guide, the
 * fireMan object climbs onto it, and cats placed on branches are rescued when the top of the tower
 * reaches their height. Start either shows a first-launch comic or restores the stored sound
 * settings and begins polling for a Dordevel ad. StartGame resets the scene and sets state to 1,
 * after which Update handles input, the climb, the cat walk, the camera rise and the tilt check
 * each frame. When the top block tilts too far, WinWait and then WinWait2 lead into Win, which
 * stores totals and records in PlayerPrefs. Reset destroys the spawned blocks, parts, branches,
 * cat and bubble and restores counters, speeds and positions; it runs before every game and on
 * return to the menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Dordevel;
using Debug = UnityEngine.Debug;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Only its isAdReady flag is read here; ads are shown through the static DordevelAds.ShowAd.
    /// </summary>
    public DordevelAds wazzapsAds;

    public GameObject mainMenu;
    public GameObject finalMenu;
    public GameObject comicsMenu;
    public GameObject settingsMenu;
    /// <summary>
    /// These seven objects and catCountFinal each carry a Text component, and only their text is
    /// changed, to counts read from PlayerPrefs or counted this round.
    /// </summary>
    public GameObject stairsCountAll;
    public GameObject stairsCountRecord;
    public GameObject stairsCountThis;
    public GameObject catCountAll;
    public GameObject catCountRecord;
    public GameObject catCountThis;
    public GameObject catCountFinal;
    public GameObject achieveMenu;
    public GameObject gameMenu;
    /// <summary>
    /// At the moment of a tap, the x of this moving object becomes the new block's x. Its
    /// AddBlockAnim clip plays at speed speedConst.
    /// </summary>
    public GameObject addBlock;
    /// <summary>
    /// This is the block prefab. The bounds of its renderer give blockWidth and blockHeight, which
    /// set the spacing of every placed block, branch and cat.
    /// </summary>
    public GameObject blocks;
    public GameObject startBlock;
    public GameObject blocksPart;
    public GameObject cat1;
    public GameObject cat2;
    public GameObject cat3;
    public GameObject branch1;
    public GameObject branch2;
    public GameObject bubble;
    public float speedCamera;
    public float speedMan;
    /// <summary>
    /// Start saves this so that Reset can undo the fixed climb speed of 4 that Update sets once
    /// more than one block is placed.
    /// </summary>
    private float speedManStart;
    public float speedCat;
    public GameObject fireMan;
    public GameObject cloud1;
    public GameObject cloud2;
    public GameObject cloud3;
    public GameObject cloud4;
    public GameObject flashCar;


    private int score;
    private int bestScore;
    /// <summary>
    /// Counts the blocks placed this round. It drives block freezing, the guide speed, cat and
    /// bubble spawning, the camera rise and the sounds at the end of a round.
    /// </summary>
    private int countObjects;
    private int countCat;
    private Vector3 startMoveVector;
    /// <summary>
    /// While this is 1, Update runs the gameplay branch. It is 0 in menus and settings, after Win
    /// and after Reset.
    /// </summary>
    private int state;
    /// <summary>
    /// Holds the start block's position. It is the base for the first block, both for its height
    /// and for its offset delta.
    /// </summary>
    public static Vector3 blockpos;
    private float step;
    private Vector3 targetTree;
    private GameObject cloneCat;
    private GameObject cloneBranch;
    private GameObject cloneBubble;
    private float towerHeight;
    private Vector3 catPosition;
    private Vector3 branchPosition;
    private Vector3 bubblePosition;
    /// <summary>
    /// This class only ever sets it, in Reset, and always to false.
    /// </summary>
    public static bool bottomCollision = false;
    private float blockWidth;
    private float blockHeight;
    private float partHeight;
    private float partWidth;
    private float branchWidth;
    private float branchHeight;
    private Vector3 catAnimToPos;
    private Vector3 firemanAnimToPos;
    private Vector3 firemanStartPos;
    private Quaternion firemanStartRot;
    private bool catAnim;
    private bool firemanAnim;
    private bool endGame;
    /// <summary>
    /// When true, the next mouse release is used up without placing a block, so the click that
    /// closed a menu does not also drop a block.
    /// </summary>
    private bool firstPress;
    private Animation addBlockAnim;
    private Animation firemanAnimation;
    private Animation cloud1Anim;
    private Animation cloud2Anim;
    private Animation cloud3Anim;
    private Animation cloud4Anim;
    private Animation flashAnim;
    private Vector3 camEndPosition;
    private Vector3 camStartPosition;
    /// <summary>
    /// Seconds of camera shake left. It is counted down by Time.deltaTime in Update and held at 0
    /// otherwise.
    /// </summary>
    private float shake;
    private bool startScreen = true;
    /// <summary>
    /// A tap clears this, and it is set again when the climb or the cat walk finishes. A tap places
    /// a block only while it is true.
    /// </summary>
    private bool newBlock = true;
    private List<GameObject> allBlocks = new List<GameObject>();
    private List<GameObject> allBlocksParts = new List<GameObject>();
    private List<GameObject> allBranches = new List<GameObject>();
    /// <summary>
    /// The playback speed of the guide's AddBlockAnim clip. It starts at 0.7 and addBlockFun raises
    /// or lowers it as blocks are placed.
    /// </summary>
    private float speedConst;


    public AudioClip buttons;
    public AudioClip fallen;
    public AudioClip fanfare;
    public AudioClip fireman_ground_hit;
    public AudioClip meow_1;
    public AudioClip meow_2;
    public AudioClip music;
    public AudioClip purring;
    public AudioClip stairs_fall_classic;
    public AudioClip stairs_fall_classic2;
    public AudioClip wood_hit;

    private AudioSource gameAudio;
    /// <summary>
    /// The volume passed to every PlayOneShot. checkSound sets it to 0 when effects are switched
    /// off. The music is started and stopped separately on the same AudioSource.
    /// </summary>
    private float volumeSound = 1.0f;

    /// <summary>
    /// Counts how many times a click resumed the paused comic. The first resume pauses it again,
    /// and any later one closes it.
    /// </summary>
    private int countComics;
    /// <summary>
    /// showAd reads the parity of this counter, so only every other call reaches the Admob
    /// component.
    /// </summary>
    private int countGames;

    void Awake()
    {


    }


    // Use this for initialization
    void Start()
    {
        // The static blockpos is filled from the start block before anything else, because
        // addBlockFun needs it to place and offset the first block.
        blockpos = startBlock.transform.position;
        catPosition = new Vector3(0f, 0f, 0f);
        branchPosition = new Vector3(0f, 0f, 0f);
        bubblePosition = new Vector3(0f, 0f, 0f);
        firemanStartPos = fireMan.transform.position;
        firemanStartRot = fireMan.transform.rotation;
        speedManStart = speedMan;

        // The sizes are read once, here, from the renderers' bounds, and every later placement
        // uses these cached values.
        Renderer blockRenderer = blocks.GetComponent<Renderer>();
        blockWidth = blockRenderer.bounds.size.x;
        blockHeight = blockRenderer.bounds.size.y;

        Renderer partRenderer = blocksPart.GetComponent<Renderer>();
        partWidth = partRenderer.bounds.size.x;
        partHeight = partRenderer.bounds.size.y;

        Renderer branchRenderer = branch1.GetComponent<Renderer>();
        branchWidth = branchRenderer.bounds.size.x;
        branchHeight = branchRenderer.bounds.size.y;

        // Reset also restores 0.7, so every round begins with the guide at the same speed.
        speedConst = 0.7f;
        addBlockAnim = addBlock.gameObject.GetComponent<Animation>();
        addBlockAnim["AddBlockAnim"].speed = speedConst;

        firemanAnimation = fireMan.gameObject.GetComponent<Animation>();

        // Reset moves the camera back here after it has risen during a round.
        camStartPosition = this.gameObject.transform.position;

        cloud1Anim = cloud1.gameObject.GetComponent<Animation>();
        cloud2Anim = cloud2.gameObject.GetComponent<Animation>();
        cloud3Anim = cloud3.gameObject.GetComponent<Animation>();
        cloud4Anim = cloud4.gameObject.GetComponent<Animation>();

        gameAudio = this.gameObject.GetComponent<AudioSource>();

        Debug.Log(gameAudio.isPlaying);


        setLanguage(0);
        // GetInt returns 0 when the key is missing, so a value of 0 marks the first launch and any
        // other value means the comic has been seen.
        int isShow = PlayerPrefs.GetInt("ShowComics");
        Debug.Log("comics int: " + isShow);
        if (isShow != 0)
        {
            comicsMenu.SetActive(false);
            checkSound();

            // After a Dordevel ad closes, DordevelAds_AdClosed takes the game back to the menu.
            // The first ad check runs one second after start.
            DordevelAds.AdClosed += DordevelAds_AdClosed;
            RenvanexStartAdCor = RenvanexStartAd(1.0f);
            StartCoroutine(RenvanexStartAdCor);


        }
        else
        {
            comicsMenu.SetActive(true);
            comicsMenu.GetComponent<Animation>().Play();
            StartCoroutine(ComicsWait(2.0f, 0));

            // The flag is stored right away, so the comic appears on only one launch.
            PlayerPrefs.SetInt("ShowComics", 1);
            checkSoundFirst();



        }

    }

    /// <summary>
    /// Closing any Dordevel ad returns to the main menu and resets the game.
    /// </summary>
    private void DordevelAds_AdClosed()
    {
        continueBack();
    }

    /// <summary>
    /// Shows a Dordevel ad when one is ready, and AdClosed then does the return. Otherwise the
    /// interstitial counter advances and the return happens at once.
    /// </summary>
    public void Back()
    {

        if (wazzapsAds.isAdReady)
        {

            DordevelAds.ShowAd();

        }
        else
        {
            showAd();
            continueBack();
        }

    }

    public void continueBack()
    {
        firstPress = true;
        mainMenu.SetActive(true);
        achieveMenu.SetActive(false);
        finalMenu.SetActive(false);
        Reset();
        gameAudio.PlayOneShot(buttons, volumeSound);
    }

    /// <summary>
    /// With countGames starting at 0, the first, third and fifth calls reach GameOver and the
    /// second and fourth do not. The counter goes up on every call.
    /// </summary>
    public void showAd()
    {

        if (countGames % 2 == 0)
        {
            this.GetComponent<Admob>().GameOver();
            Debug.Log("showAd");
        }

        countGames++;
    }

    /// <summary>
    /// Holds the most recent start-ad coroutine, so StartGame, Achievements and More can stop the
    /// polling before the player moves on.
    /// </summary>
    public IEnumerator RenvanexStartAdCor;

    /// <summary>
    /// Polls every 0.5 s after the first wait until an ad is ready, then shows it once and saves
    /// the show time as DateTime binary text. Each retry replaces RenvanexStartAdCor, so StopCoroutine
    /// always targets the newest one.
    /// </summary>
    public IEnumerator RenvanexStartAd(float time)
    {

        yield return new WaitForSeconds(time);


        if (wazzapsAds.isAdReady)
        {
            DordevelAds.ShowAd();
            DateTime currentDate = DateTime.Now;
            // ToBinary gives a long that DateTime.FromBinary can turn back into the same local
            // time, so the stored text can later be parsed and compared.
            PlayerPrefs.SetString("wazzad_showtime", currentDate.ToBinary().ToString());
            if (RenvanexStartAdCor != null) { StopCoroutine(RenvanexStartAdCor); }
        }
        else
        {
            RenvanexStartAdCor = RenvanexStartAd(0.5f);
            StartCoroutine(RenvanexStartAdCor);
        }


    }



    private void Update()
    {
        // On any screen other than the main menu, Escape acts like Back. On the main menu it quits
        // the application.
        if (Input.GetKeyUp(KeyCode.Escape))
        {//действия при нажатии клавиши Esc (конец игры выход из приложения и прочее)

            if (mainMenu.activeSelf == false)
            {
                Back();
            }
            else
            {
                Application.Quit();
            }
        }

        if (shake > 0f)
        {
            // Moves the camera by a random vertical offset of up to 0.5 about where it stopped
            // rising, and puts it back there once the shake is over.
            Vector3 shakePos = new Vector3(0f, UnityEngine.Random.insideUnitSphere.y * 0.5f, 0f);
            this.gameObject.transform.position = camEndPosition + shakePos;
            shake -= Time.deltaTime;
            if (shake <= 0f)
            {
                this.gameObject.transform.position = camEndPosition;
            }
        }
        else
        {
            // Clamps any small negative remainder from the countdown to exactly 0. The camera-rise
            // check below tests shake == 0.
            shake = 0f;
        }

        if (state == 1)
        {

            if (Input.GetMouseButton(0))
            {
                Debug.Log("Click down");
            }



            // Between taps the fireMan object follows the top block, so it tilts and slides with
            // the block as the physics moves the tower.
            if (newBlock && !firemanAnim && !endGame && allBlocks.Count > 0)
            {
                fireMan.transform.position = allBlocks[allBlocks.Count - 1].transform.position;
                fireMan.transform.rotation = allBlocks[allBlocks.Count - 1].transform.rotation;
            }




            if (allBlocks.Count > 0)
            {
                Debug.Log("Rotation: " + allBlocks[allBlocks.Count - 1].transform.rotation.x + " " + allBlocks[allBlocks.Count - 1].transform.rotation.y + " " + allBlocks[allBlocks.Count - 1].transform.rotation.z);

                // This compares the quaternion's z component, not an angle: 0.15 is about 17
                // degrees of roll.
                if (Mathf.Abs(allBlocks[allBlocks.Count - 1].transform.rotation.z) > 0.15)
                {
                    fireMan.transform.position = allBlocks[allBlocks.Count - 1].transform.position;
                    fireMan.transform.rotation = allBlocks[allBlocks.Count - 1].transform.rotation;

                    // endGame makes the end sequence start just once per round, although the tilt
                    // check runs every frame.
                    if (this.endGame == false)
                    {
                        this.endGame = true;


                        // With more than 3 blocks placed, both fall sounds play and WinWait waits
                        // 2 s and shakes the camera. With 3 or fewer, a single sound plays and
                        // WinWait waits 1 s without a shake.
                        if (this.countObjects > 10)
                        {

                            gameAudio.PlayOneShot(stairs_fall_classic2, volumeSound);
                            gameAudio.PlayOneShot(fallen, volumeSound);

                            StartCoroutine(WinWait(2.0f, 1));

                        }
                        else if (this.countObjects > 3)
                        {

                            gameAudio.PlayOneShot(stairs_fall_classic2, volumeSound);
                            gameAudio.PlayOneShot(fallen, volumeSound);

                            StartCoroutine(WinWait(2.0f, 1));
                        }
                        else
                        {

                            gameAudio.PlayOneShot(stairs_fall_classic, volumeSound);
                            StartCoroutine(WinWait(1.0f, 0));
                        }


                    }





                }


            }






            // The action happens on release, not on press. firstPress, newBlock, firemanAnim and
            // endGame must all allow it before a block is added.
            if (Input.GetMouseButtonUp(0))
            {
                Debug.Log("Click up");
                if (firstPress == false && newBlock == true && firemanAnim == false && endGame == false)
                {
                    newBlock = false;
                    addBlockFun();
                }

                if (firstPress == true)
                {
                    firstPress = false;
                }


            }



            if (catAnim == true)
            {
                Debug.Log("Cat anim");
                float step = speedCat * Time.deltaTime;
                cloneCat.transform.position = Vector3.MoveTowards(cloneCat.transform.position, catAnimToPos, step);

                // The exact comparison works because Vector3.MoveTowards returns the target itself
                // once it is within one step.
                if (cloneCat.transform.position == catAnimToPos)
                {
                    catAnim = false;

                    newBlock = true;
                    countCat++;
                    catCountThis.GetComponent<Text>().text = string.Empty + countCat;


                    Destroy(cloneCat);

                    // && binds tighter than ||, so a bubble appears when there is none and the
                    // block count is 3 or a multiple of 5. For example, a cat saved at 10 blocks
                    // gets a bubble and one saved at 7 does not.
                    if (cloneBubble == null && countObjects == 3 || cloneBubble == null && countObjects % 5 == 0)
                    {
                        // The bubble is placed 5 units above the camera's current height, so it
                        // shows near the top of the view. addBlockFun destroys it on the next
                        // block.
                        bubblePosition.x = 1.5f;
                        bubblePosition.y = this.gameObject.transform.position.y + 5;
                        bubblePosition.z = -9f;
                        cloneBubble = Instantiate(bubble, bubblePosition, Quaternion.identity) as GameObject;

                        int rand = UnityEngine.Random.Range(0, 100);
                        AudioClip meowClip;
                        if (rand < 50)
                        {
                            meowClip = meow_1;
                        }
                        else
                        {
                            meowClip = meow_2;
                        }
                        gameAudio.PlayOneShot(meowClip, volumeSound);
                    }

                }
            }


            // Runs on every frame after a block is added, until the fireMan object reaches the new
            // top block.
            if (firemanAnim == true)
            {
                Debug.Log("Fireman anim");

                if (countObjects > 1)
                {
                    // After the first block, the climb speed is 4 until Reset restores the
                    // configured one.
                    speedMan = 4f;
                }

                float stepMan = speedMan * Time.deltaTime;
                fireMan.transform.position = Vector3.MoveTowards(fireMan.transform.position, firemanAnimToPos, stepMan);

                if (fireMan.transform.position == firemanAnimToPos)
                {
                    if (firemanAnimation.isPlaying)
                    {
                        firemanAnimation.Stop();
                    }
                    if (cloneCat != null)
                    {
                        // The cat is saved when the top of the tower reaches it. For example, with
                        // the top block at y 3, blockHeight 1 and the cat at y 3.8, 4 ≥ 3.8, so
                        // the cat starts walking.
                        if (allBlocks[allBlocks.Count - 1].transform.position.y + blockHeight >= cloneCat.transform.position.y)
                        {
                            gameAudio.PlayOneShot(purring, volumeSound);

                            catAnim = true;
                            // The cat walks to the top block's x and z but keeps the height it was
                            // spawned at, which catPosition still holds.
                            catAnimToPos = allBlocks[allBlocks.Count - 1].transform.position;
                            catAnimToPos.y = catPosition.y;

                            // Hides the sitting pose and shows the walking body and paws before
                            // the cat's own animation plays.
                            Manager.getChildGameObject(cloneCat, "cat_sit").SetActive(false);
                            Manager.getChildGameObject(cloneCat, "cat_body").SetActive(true);
                            Manager.getChildGameObject(cloneCat, "cat_paw1").SetActive(true);
                            Manager.getChildGameObject(cloneCat, "cat_paw2").SetActive(true);
                            Manager.getChildGameObject(cloneCat, "cat_paw3").SetActive(true);
                            Manager.getChildGameObject(cloneCat, "cat_paw4").SetActive(true);

                            cloneCat.gameObject.GetComponent<Animation>().Play();
                        }

                    }




                    firemanAnim = false;
                    newBlock = true;

                }


                // Once more than 2 blocks are placed, the camera moves toward targetTree at the
                // climber's step. It does not move during a shake or after the round has ended.
                if (countObjects > 2 && shake == 0 && endGame == false)
                {
                    Debug.Log("Camera up");
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, targetTree, stepMan);
                    // Saving the camera's resting point here lets the shake in Update center on it
                    // and return to it.
                    camEndPosition = this.gameObject.transform.position;
                }
            }
        }

    }

    /// <summary>
    /// Places one block and its lower part, adjusts the guide speed, may spawn a cat, then starts
    /// the climb. It is called only from Update, after a tap that was allowed.
    /// </summary>
    void addBlockFun()
    {
        countObjects++;
        stairsCountThis.GetComponent<Text>().text = string.Empty + countObjects;
        gameAudio.PlayOneShot(wood_hit, volumeSound);

        // From the fifth block on, the block and the part four from the top of the lists (counted
        // before the new ones are added) are made kinematic, so the lower tower stops reacting to
        // physics. At 5 blocks, index 0 is frozen.
        if (countObjects >= 5)
        {
            allBlocks[allBlocks.Count - 4].GetComponent<Rigidbody2D>().isKinematic = true;
            allBlocksParts[allBlocksParts.Count - 4].GetComponent<Rigidbody2D>().isKinematic = true;
        }

        // The first test that matches changes the speed. For example, block 14 is a multiple of 7
        // and gives -0.1, block 12 matches %6 and gives +0.2, and block 10 matches %5 with more
        // than 5 blocks and gives -0.1.
        if (countObjects % 7 == 0)
        {
            speedConst = speedConst - 0.1f;
        }
        else if (countObjects % 7 == 0 && countObjects < 50)
        {
            speedConst = speedConst - 0.15f;
        }
        else if (countObjects % 6 == 0)
        {
            speedConst = speedConst + 0.2f;
        }
        else if (countObjects % 5 == 0 && countObjects > 5)
        {
            speedConst = speedConst - 0.1f;
        }
        else if (countObjects % 4 == 0 && countCat > 4)
        {
            speedConst = speedConst + 0.3f;
        }
        else if (countObjects % 3 == 0)
        {
            speedConst = speedConst + 0.1f;
        }

        addBlockAnim["AddBlockAnim"].speed = speedConst;

        Vector3 blockPos;

        // The new block stacks on the last placed block, or on the start block when none has been
        // placed yet.
        if (allBlocks.Count > 0)
        {
            blockPos = allBlocks[allBlocks.Count - 1].transform.position;
        }
        else
        {
            blockPos = blockpos;
        }

        // The x comes from the guide and is rounded to two decimals. For example, 0.456 becomes
        // 45.6, rounds to 46, and gives 0.46.
        blockPos.x = addBlock.transform.position.x;
        blockPos.x = Mathf.Round(blockPos.x * 100) / 100;
        // The height rises by one block plus half a part above the block below it. z is fixed at
        // -3 for every block.
        blockPos.y = blockPos.y + blockHeight + partHeight / 2;
        blockPos.z = -3.0f;

        GameObject cloneBlock = Instantiate(blocks, blockPos, Quaternion.identity) as GameObject;
        allBlocks.Add(cloneBlock);
        Vector3 blockPartPos = blockPos;

        float delta;
        // delta is the horizontal gap between this block and the one below it. For the first block
        // it is measured against the start block, with the sign reversed.
        if (allBlocks.Count > 1)
        {
            delta = allBlocks[allBlocks.Count - 2].transform.position.x - blockPos.x;
        }
        else
        {
            delta = allBlocks[allBlocks.Count - 1].transform.position.x - blockpos.x;
        }

        Debug.Log("Delta: " + delta);
        Debug.Log("Part height: " + partHeight);

        // In both branches the part is shifted 70% of the way back toward the block below. For
        // example, with the block below at x 0 and the new block at 0.5, the part sits at 0.5 -
        // 0.35 = 0.15.
        if (countObjects > 1)
        {
            blockPartPos.x = (float)(blockPartPos.x + delta * 0.7);
        }
        else
        {
            blockPartPos.x = (float)(blockPartPos.x - delta * 0.7);
        }

        // The part is centered right under the new block, touching its bottom edge.
        blockPartPos.y = cloneBlock.transform.position.y - blockHeight / 2 - partHeight / 2;


        GameObject cloneBlockPart = Instantiate(blocksPart, blockPartPos, Quaternion.identity) as GameObject;
        Vector3 localScale = cloneBlockPart.transform.localScale;

        // A wider gap gives a wider part, in steps of 0.1 for each 0.1 of gap. For example,
        // |delta| 0.5 fails the > 0.5 test, passes > 0.4, and gives 1.3.
        if (Mathf.Abs(delta) > 0.7)
        {
            localScale.x = 1.6f;
        }
        else if (Mathf.Abs(delta) > 0.6)
        {
            localScale.x = 1.5f;
        }
        else if (Mathf.Abs(delta) > 0.5)
        {
            localScale.x = 1.4f;
        }
        else if (Mathf.Abs(delta) > 0.4)
        {
            localScale.x = 1.3f;
        }
        else if (Mathf.Abs(delta) > 0.3)
        {
            localScale.x = 1.2f;
        }
        else if (Mathf.Abs(delta) > 0.2)
        {
            localScale.x = 1.1f;
        }
        else
        {
            localScale.x = 1f;
        }

        cloneBlockPart.transform.localScale = localScale;
        allBlocksParts.Add(cloneBlockPart);

        Debug.Log("Block position: " + blockPos.x + " " + blockPos.y);


        // Cats come every 4 blocks while fewer than 15 are saved. After that they come every 5
        // blocks up to 35 once 5 or more are saved, and past 35 they come every 5 blocks at a
        // random height of 3, 4 or 5 blocks.
        if (countObjects % 4 == 0 && countCat < 15)
        {
            createCat(4);
        }
        else if (countObjects % 5 == 0 && countObjects <= 35 && countCat >= 5)
        {
            createCat(5);
        }
        else if (countObjects % 5 == 0 && countObjects > 35)
        {
            int rand = UnityEngine.Random.Range(0, 100);
            if (rand < 30)
            {
                createCat(3);
            }
            else if (rand < 60)
            {
                createCat(5);
            }
            else
            {
                createCat(4);
            }
        }

        if (cloneCat != null)
        {

            Debug.Log("Cat position: " + cloneCat.transform.position.x + " " + cloneCat.transform.position.y);
        }

        towerHeight = countObjects * blockHeight;
        Debug.Log("Tower height: " + towerHeight);


        // The climb target is the new block's spawn position, and Update moves the fireMan object
        // there.
        firemanAnimToPos = allBlocks[allBlocks.Count - 1].transform.position;
        firemanAnim = true;
        fireMan.gameObject.GetComponent<Animation>().Play();
        // The camera target is one block and one part above the camera's height at the time of the
        // tap, matching how far the tower grew.
        targetTree = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + blockHeight + partHeight, this.gameObject.transform.position.z);

        if (cloneBubble != null)
        {
            Destroy(cloneBubble);
        }


    }

    /// <summary>
    /// bh sets how many block heights above the camera the branch goes. A branch and a cat are
    /// created only when no cat exists, so there is at most one cat at a time.
    /// </summary>
    void createCat(int bh)
    {
        int rand = UnityEngine.Random.Range(0, 100);
        GameObject branchType;

        // The branch appears at x 1 or x 2 with even odds, and the two positions use different
        // prefabs.
        if (rand < 50)
        {
            branchPosition.x = 1;
            branchType = branch1;
        }
        else
        {
            branchPosition.x = 2;
            branchType = branch2;
        }

        // StartGame calls this just after Reset, when the count is 0, so the first branch sits one
        // block height up whatever bh is.
        if (countObjects == 0)
        {
            branchPosition.y = this.gameObject.transform.position.y + blockHeight * 1;
        }
        else
        {
            branchPosition.y = this.gameObject.transform.position.y + blockHeight * bh;
        }

        branchPosition.z = 0;


        if (cloneCat == null)
        {
            catPosition.x = 2;
            if (countObjects == 0)
            {
                // The cat sits 0.35 of a branch height above the branch, at x 2. For example, with
                // the camera at y 0, a block height of 1, bh 4 and a branch height of 1, the cat
                // is at y 4.35.
                catPosition.y = (float)(this.gameObject.transform.position.y + blockHeight * 1 + branchHeight * 0.35);
            }
            else
            {
                catPosition.y = (float)(this.gameObject.transform.position.y + blockHeight * bh + branchHeight * 0.35);
            }

            catPosition.z = 0;

            Debug.Log("Cat position: " + catPosition.y);
            GameObject catType;
            int rand1 = UnityEngine.Random.Range(0, 100);
            // The odds are 30% for cat1, 30% for cat2 and 40% for cat3.
            if (rand1 < 30)
            {
                catType = cat1;
            }
            else if (rand1 < 60)
            {
                catType = cat2;
            }
            else
            {
                catType = cat3;
            }

            cloneCat = Instantiate(catType, catPosition, Quaternion.identity) as GameObject;
            // The branch is tracked so Reset can destroy it.
            cloneBranch = Instantiate(branchType, branchPosition, Quaternion.identity) as GameObject;
            allBranches.Add(cloneBranch);
        }
    }

    /// <summary>
    /// Searches the object and all of its descendants, inactive ones included, and returns the
    /// first one whose name matches exactly. It returns null when none matches.
    /// </summary>
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }

    public void More()
    {
        // The start-ad polling is stopped before the store search opens.
        if (RenvanexStartAdCor != null) { StopCoroutine(RenvanexStartAdCor); }

        Application.OpenURL("market://search?q=pub:CyteTix");

    }

    public void Achievements()
    {

        if (RenvanexStartAdCor != null) { StopCoroutine(RenvanexStartAdCor); }

        mainMenu.SetActive(false);
        achieveMenu.SetActive(true);
        finalMenu.SetActive(false);

        // Each missing key reads as 0, so the screen shows zeros before any round has finished.
        int stairsRecord = PlayerPrefs.GetInt("StairsRecord");
        int catRecord = PlayerPrefs.GetInt("CatRecord");
        int stairsTotal = PlayerPrefs.GetInt("StairsTotal");
        int catTotal = PlayerPrefs.GetInt("CatTotal");

        catCountAll.GetComponent<Text>().text = string.Empty + catTotal;
        stairsCountAll.GetComponent<Text>().text = string.Empty + stairsTotal;
        catCountRecord.GetComponent<Text>().text = string.Empty + catRecord;
        stairsCountRecord.GetComponent<Text>().text = string.Empty + stairsRecord;

        showAd();


    }

    public void Share()
    {
        string message = "#cytetix https://share.example/app";
        // Uri.EscapeDataString percent-encodes the message, so '#', ':' and '/' stay inside the
        // single text parameter.
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(message));
    }

    /// <summary>
    /// With state 0, the comic is frozen in place after the wait. With any other value it is hidden
    /// and the start-ad polling begins, just as on a later launch.
    /// </summary>
    IEnumerator ComicsWait(float waitTime, int state)
    {
        Debug.Log ("Comics wait");
        yield return new WaitForSeconds (waitTime);
        if (state == 0)
        {
            // Setting every AnimationState speed to 0 pauses the comic. comicsClick looks for
            // exactly this value to resume it.
            foreach (AnimationState states in comicsMenu.GetComponent<Animation>())
            {
                states.speed = 0f;

            }
        }
        else
        {
            comicsMenu.SetActive(false);

            DordevelAds.AdClosed += DordevelAds_AdClosed;
            RenvanexStartAdCor = RenvanexStartAd(1.0f);
            StartCoroutine(RenvanexStartAdCor);

        }




    }

    /// <summary>
    /// After the wait it plays the landing sound, sets 0.3 s of shake when shk is 1, and stops the
    /// climb and the guide. WinWait2 then shows the result half a second later.
    /// </summary>
    IEnumerator WinWait(float waitTime, int shk)
    {
        Debug.Log("Win wait");
        yield return new WaitForSeconds(waitTime);

        gameAudio.PlayOneShot(fireman_ground_hit, volumeSound);



        if (shk == 1)
        {
            shake = 0.3f;
        }

        if (firemanAnimation.isPlaying)
        {
            firemanAnimation.Stop();
        }
        firemanAnim = false;

        addBlockAnim.Stop();

        StartCoroutine(WinWait2(0.5f));

    }

    /// <summary>
    /// The extra delay lets the shake finish before Win sets state to 0 and the final menu appears.
    /// </summary>
    IEnumerator WinWait2(float waitTime)
    {
        Debug.Log("Win wait2");
        yield return new WaitForSeconds(waitTime);
        Win();
        showAd();

    }

    /// <summary>
    /// Only a click on a paused comic does anything. The first such click lets it run 2.23 s and
    /// pause again, and each later click lets it run 1 s and then closes it.
    /// </summary>
    public void comicsClick()
    {

        foreach (AnimationState states in comicsMenu.GetComponent<Animation>())
        {
            if (states.speed == 0f)
            {
                states.speed = 1f;
                countComics++;
                if (countComics == 1)
                {
                    StartCoroutine(ComicsWait(2.23f, 0));
                }
                else
                {
                    StartCoroutine(ComicsWait(1f, 1));
                }
            }
        }

    }

    /// <summary>
    /// Only case 0 exists. When the system language is Russian it swaps in Russian texts and
    /// sprites loaded from Resources/RU. In every case it then hides the settings, achievements and
    /// final menus and the record badge.
    /// </summary>
    public void setLanguage(int state)
    {
        switch (state)
        {
            case 0:
                {
                    Debug.Log("locale: " + Application.systemLanguage.ToString());
                    if (Application.systemLanguage.ToString().Equals("Russian"))
                    {
                        getChildGameObject(finalMenu, "saved_cats").GetComponent<Text>().text = "Спасено котов";
                        getChildGameObject(mainMenu, "start").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/play_ru");
                        getChildGameObject(mainMenu, "achievents").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/achievements_ru");
                        getChildGameObject(mainMenu, "more").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/more_ru");
                        getChildGameObject(achieveMenu, "record_head").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/ach_record_ru");
                        getChildGameObject(achieveMenu, "total_head").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/ach_total_ru");
                        getChildGameObject(achieveMenu, "exit").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/ach_exit_ru");
                        getChildGameObject(finalMenu, "record").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("RU/record_ru");
                        getChildGameObject(settingsMenu, "music_text").GetComponent<Text>().text = "Музыка:";
                        getChildGameObject(settingsMenu, "sound_text").GetComponent<Text>().text = "Звуки:";
                    }

                    settingsMenu.SetActive(false);
                    achieveMenu.SetActive(false);
                    getChildGameObject(finalMenu, "record").SetActive(false);
                    finalMenu.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Reset runs first and stops the guide and the clouds, and the lines below start them again.
    /// Reversing the order would leave them stopped.
    /// </summary>
    public void StartGame()
    {
        if (RenvanexStartAdCor != null) { StopCoroutine(RenvanexStartAdCor); }
        Reset();
        mainMenu.SetActive(false);
        finalMenu.SetActive(false);
        addBlockAnim.Play();
        firstPress = true;
        state = 1;
        gameAudio.PlayOneShot(buttons, volumeSound);
        cloud1Anim.Play();
        cloud2Anim.Play();
        cloud3Anim.Play();
        cloud4Anim.Play();
        // After Reset the block count is 0, so this first cat is placed one block height up, not
        // five.
        createCat(5);// создание кота

        showAd();
    }

    /// <summary>
    /// Setting state to 0 stops Update from handling taps while the settings panel is open.
    /// </summary>
    public void settingsShow()
    {
        state = 0;
        settingsMenu.SetActive(true);
        gameAudio.PlayOneShot(buttons, volumeSound);


    }

    public void settingsClose()
    {
        // firstPress absorbs the mouse release from the close button, so closing the panel does
        // not drop a block.
        firstPress = true;
        state = 1;
        gameAudio.PlayOneShot(buttons, volumeSound);
        settingsMenu.SetActive(false);
    }

    public void settingsMusic()
    {
        // A stored 0 means off and 1 on; checkSoundFirst stores 1 on the first launch.
        int musicSetting = PlayerPrefs.GetInt("DisableMusic");
        if (musicSetting == 0)
        {
            PlayerPrefs.SetInt("DisableMusic", 1);

        }
        else
        {
            PlayerPrefs.SetInt("DisableMusic", 0);
        }

        checkSound();
    }

    /// <summary>
    /// Uses the same encoding as the music flag: a stored 0 means effects are off.
    /// </summary>
    public void settingsSound()
    {
        int soundSetting = PlayerPrefs.GetInt("DisableSound");
        if (soundSetting == 0)
        {
            PlayerPrefs.SetInt("DisableSound", 1);

        }
        else
        {
            PlayerPrefs.SetInt("DisableSound", 0);
        }

        checkSound();
    }

    /// <summary>
    /// Applies both stored flags. Music off stops the AudioSource, and effects off sets volumeSound
    /// to 0. Each label is written in Russian or English to match the system language.
    /// </summary>
    private void checkSound()
    {
        int musicSetting = PlayerPrefs.GetInt("DisableMusic");
        string msgMusic = "";
        string msgMusic_ru = "";
        if (musicSetting == 0)
        {
            msgMusic = "OFF";
            msgMusic_ru = "Выкл";
            gameAudio.Stop();
        }
        else
        {
            msgMusic = "ON";
            msgMusic_ru = "Вкл";
            gameAudio.Play();
        }

        if (Application.systemLanguage.ToString().Equals("Russian"))
        {
            Manager.getChildGameObject(settingsMenu, "music").GetComponent<Text>().text = msgMusic_ru;

        }
        else
        {
            Manager.getChildGameObject(settingsMenu, "music").GetComponent<Text>().text = msgMusic;
        }

        int soundSetting = PlayerPrefs.GetInt("DisableSound");
        string msgSound = "";
        string msgSound_ru = "";
        if (soundSetting == 0)
        {
            // A volume of 0 silences every later PlayOneShot, while the music on the AudioSource
            // keeps playing if it is on.
            volumeSound = 0.0f;
            msgSound = "OFF";
            msgSound_ru = "Выкл";
        }
        else
        {
            volumeSound = 1.0f;
            msgSound = "ON";
            msgSound_ru = "Вкл";
        }

        if (Application.systemLanguage.ToString().Equals("Russian"))
        {
            Manager.getChildGameObject(settingsMenu, "sound").GetComponent<Text>().text = msgSound_ru;

        }
        else
        {
            Manager.getChildGameObject(settingsMenu, "sound").GetComponent<Text>().text = msgSound;
        }
    }

    /// <summary>
    /// Used on first launch. It turns music and sound on and stores both flags as on, so the next
    /// launch reads them as on.
    /// </summary>
    private void checkSoundFirst()
    {
        PlayerPrefs.SetInt("DisableMusic", 1);
        PlayerPrefs.SetInt("DisableSound", 1);
        string msgMusic = "ON";
        string msgMusic_ru = "Вкл";
        gameAudio.Play();

        if (Application.systemLanguage.ToString().Equals("Russian"))
        {
            Manager.getChildGameObject(settingsMenu, "music").GetComponent<Text>().text = msgMusic_ru;

        }
        else
        {
            Manager.getChildGameObject(settingsMenu, "music").GetComponent<Text>().text = msgMusic;
        }

        volumeSound = 1.0f;
        string msgSound = "ON";
        string msgSound_ru = "Вкл";

        if (Application.systemLanguage.ToString().Equals("Russian"))
        {
            Manager.getChildGameObject(settingsMenu, "sound").GetComponent<Text>().text = msgSound_ru;

        }
        else
        {
            Manager.getChildGameObject(settingsMenu, "sound").GetComponent<Text>().text = msgSound;
        }
    }

    /// <summary>
    /// Adds this round's blocks and cats to the stored totals and keeps higher counts as records.
    /// Only a new cat record swaps the saved-cats caption for the record badge; a new block record
    /// is stored without any sign.
    /// </summary>
    public void Win()
    {
        finalMenu.SetActive(true);
        state = 0;

        int stairsRecord = PlayerPrefs.GetInt("StairsRecord");
        int catRecord = PlayerPrefs.GetInt("CatRecord");
        int stairsTotal = PlayerPrefs.GetInt("StairsTotal") + countObjects;
        int catTotal = PlayerPrefs.GetInt("CatTotal") + countCat;

        PlayerPrefs.SetInt("StairsTotal", stairsTotal);
        PlayerPrefs.SetInt("CatTotal", catTotal);

        gameAudio.PlayOneShot(fanfare, volumeSound);


        catCountFinal.GetComponent<Text>().text = string.Empty + countCat;

        if (countObjects > stairsRecord)
        {
            PlayerPrefs.SetInt("StairsRecord", countObjects);

        }

        if (countCat > catRecord)
        {
            PlayerPrefs.SetInt("CatRecord", countCat);
            Manager.getChildGameObject(finalMenu, "record").SetActive(true);
            Manager.getChildGameObject(finalMenu, "saved_cats").SetActive(false);
        }


    }

    /// <summary>
    /// Destroys the spawned blocks, parts, branches, bubble and cat, puts the camera and the
    /// fireMan object back, zeroes the counters and stops all animations. Afterwards state is 0, so
    /// gameplay waits for StartGame.
    /// </summary>
    void Reset()
    {
        if (allBlocks.Count > 0)
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                Destroy(allBlocks[i]);
            }
        }
        if (allBlocksParts.Count > 0)
        {
            for (int j = 0; j < allBlocksParts.Count; j++)
            {
                Destroy(allBlocksParts[j]);
            }
        }
        if (allBranches.Count > 0)
        {
            for (int i = 0; i < allBranches.Count; i++)
            {
                Destroy(allBranches[i]);
            }
        }
        getChildGameObject(finalMenu, "record").SetActive(false);
        bottomCollision = false;
        stairsCountThis.GetComponent<Text>().text = "0";
        catCountThis.GetComponent<Text>().text = "0";
        getChildGameObject(finalMenu, "saved_cats").SetActive(true);
        this.gameObject.transform.position = camStartPosition;
        allBlocks.Clear();
        fireMan.transform.position = firemanStartPos;
        fireMan.transform.rotation = firemanStartRot;
        // This undoes the fixed climb speed of 4 that Update sets during a round.
        speedMan = speedManStart;
        firstPress = false;
        endGame = false;

        countObjects = 0;
        countCat = 0;
        // With state at 0, Update skips gameplay until StartGame sets it back to 1.
        state = 0;
        shake = 0f;

        Destroy(cloneBubble);
        Destroy(cloneCat);

        // The speed is restored to the start value and written to the clip, whether or not the
        // clip is still playing.
        speedConst = 0.7f;

        if (addBlockAnim != null)
        {
            addBlockAnim["AddBlockAnim"].speed = speedConst;
            addBlockAnim.Stop();
        }

        if (firemanAnimation.isPlaying)
        {
            firemanAnimation.Stop();
        }

        if (cloud1Anim.isPlaying)
        {
            cloud1Anim.Stop();
        }
        if (cloud2Anim.isPlaying)
        {
            cloud2Anim.Stop();
        }
        if (cloud3Anim.isPlaying)
        {
            cloud3Anim.Stop();
        }
        if (cloud4Anim.isPlaying)
        {
            cloud4Anim.Stop();
        }

        firemanAnim = false;
        catAnim = false;
        newBlock = true;
    }
}
