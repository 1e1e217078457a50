/*
 * Builds each scene the example can load: Register maps a name to a builder, and each builder
 * creates the scene's objects, adds components and wires their fields. Scripts are added with
 * AddComponent, which runs Awake at once, and their fields are set afterwards. So the values are
 * in place by Start on the next frame but not during Awake. MainScene fills Manager's GameObject
 * and AudioClip fields by reflection, then gives those objects the children, components and
 * positions they need.
 */
using System.Reflection;
using Dordevel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity would load from the build, made in code: only the objects, components
/// and children that the scripts use, named as the scripts look them up.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Program loads "loading" straight after Register, so these must be in place first.
        SceneManager.builders["loading"] = Loading;
        SceneManager.builders["mainscene"] = MainScene;
        SceneManager.builders["prototype"] = Prototype;
    }

    /// <summary>
    /// New objects start as roots; x and y are world coordinates, since a parent here does not move
    /// its children.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    static void Size(GameObject go, float width, float height)
    {
        // The bounds are centred where the object stands now and do not follow later moves, so an
        // object is placed before it is sized.
        go.AddComponent<Renderer>().bounds = new Bounds(go.transform.position, new Vector3(width, height, 0f));
    }

    static void Animated(GameObject go, string state)
    {
        go.AddComponent<Animation>().AddState(state);
    }

    static void Loading()
    {
        GameObject loading = Make("SceneLoading");
        Image loadingBar = Make("loadingBar", 0f, 0f, loading).AddComponent<Image>();
        loadingBar.fillAmount = 0f;
        loading.AddComponent<SceneLoading>().loadingBar = loadingBar;
    }

    /// <summary>
    /// Each object that a Manager field holds is named after the field, and so is each sound.
    /// </summary>
    static void MainScene()
    {
        GameObject mainCamera = Make("MainCamera");
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        Manager manager = mainCamera.AddComponent<Manager>();
        mainCamera.AddComponent<Admob>().interstitialId = "game-over-interstitial";
        manager.wazzapsAds = Make("DordevelAds").AddComponent<DordevelAds>();
        // Each public field of type GameObject gets a new root object named after the field, and
        // each AudioClip field a clip of that name; fields of other types keep their values.
        foreach (FieldInfo field in typeof(Manager).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(manager, Make(field.Name));
            }
            else if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(manager, new AudioClip { name = field.Name });
            }
        }
        manager.speedMan = manager.speedCat = manager.speedCamera = 2f;

        foreach (string button in new[] { "start", "achievents", "more" })
        {
            Make(button, 0f, 0f, manager.mainMenu).AddComponent<Image>();
        }
        foreach (string button in new[] { "record_head", "total_head", "exit" })
        {
            Make(button, 0f, 0f, manager.achieveMenu).AddComponent<Image>();
        }
        // Reparenting keeps the world position and makes these follow the menu's active state
        // through activeInHierarchy.
        foreach (GameObject count in new[] { manager.stairsCountAll, manager.stairsCountRecord, manager.catCountAll, manager.catCountRecord })
        {
            count.transform.parent = manager.achieveMenu.transform;
        }
        foreach (string label in new[] { "music", "sound", "music_text", "sound_text" })
        {
            Make(label, 0f, 0f, manager.settingsMenu).AddComponent<Text>();
        }
        Make("saved_cats", 0f, 0f, manager.finalMenu).AddComponent<Text>();
        Make("record", 0f, 0f, manager.finalMenu).AddComponent<Image>();
        manager.catCountFinal.transform.parent = manager.finalMenu.transform;
        // A chained assignment: both counts go under gameMenu.
        manager.stairsCountThis.transform.parent = manager.catCountThis.transform.parent = manager.gameMenu.transform;
        foreach (GameObject count in new[] { manager.stairsCountAll, manager.stairsCountRecord, manager.stairsCountThis, manager.catCountAll, manager.catCountRecord, manager.catCountThis, manager.catCountFinal })
        {
            count.AddComponent<Text>();
        }

        // The camera at x = 0, y = 0 sees y from -5 to 5, so the start block sits near the bottom
        // and addBlock near the top.
        manager.startBlock.transform.position = new Vector3(0f, -3f, 0f);
        manager.fireMan.transform.position = new Vector3(0f, -3.5f, 0f);
        manager.addBlock.transform.position = new Vector3(0f, 3f, 0f);
        Size(manager.blocks, 1f, 0.5f);
        Size(manager.blocksPart, 1f, 0.2f);
        Size(manager.branch1, 2f, 1f);
        manager.blocks.AddComponent<Rigidbody2D>();
        manager.blocksPart.AddComponent<Rigidbody2D>();
        Animated(manager.addBlock, "AddBlockAnim");
        Animated(manager.fireMan, "FiremanClimb");
        Animated(manager.comicsMenu, "Comics");
        foreach (GameObject cloud in new[] { manager.cloud1, manager.cloud2, manager.cloud3, manager.cloud4 })
        {
            Animated(cloud, "CloudMove");
        }
        foreach (GameObject cat in new[] { manager.cat1, manager.cat2, manager.cat3 })
        {
            Animated(cat, "CatWalk");
            foreach (string part in new[] { "cat_sit", "cat_body", "cat_paw1", "cat_paw2", "cat_paw3", "cat_paw4" })
            {
                Make(part, 0f, 0f, cat).SetActive(part == "cat_sit");
            }
        }

        GameObject background = Make("background");
        SpriteRenderer backgroundRenderer = background.AddComponent<SpriteRenderer>();
        backgroundRenderer.bounds = new Bounds(background.transform.position, new Vector3(6f, 4.4f, 0f));
        // 60 by 44 pixels over 6 by 4.4 units gives 10 pixels per unit, with the sprite covering
        // the whole texture.
        backgroundRenderer.sprite = Sprite.Create(new Texture2D(60, 44), new Rect(0f, 0f, 60f, 44f), new Vector2(0.5f, 0.5f));
        // Added last, so when its Awake runs inside AddComponent the renderer, bounds and sprite
        // are already set.
        background.AddComponent<RepeatImage>();
    }

    static void Prototype()
    {
        Make("Camera", 0f, 0f).AddComponent<Camera>();
        // At y = -10 the block stack starts below the camera's view, which reaches down to -5.
        GameObject blocks = Make("blocks", 0f, -10f);
        Size(blocks, 1f, 0.5f);
        GameObject addBlock = Make("addBlock", -5f, 3f);
        Size(addBlock, 1f, 0.5f);
        NewBlockAnimation swing = addBlock.AddComponent<NewBlockAnimation>();
        swing.speed = 5f;
        swing.blocks = blocks;
        NewBlock newBlock = Make("NewBlock").AddComponent<NewBlock>();
        newBlock.addBlock = addBlock;
        newBlock.blocks = blocks;
        newBlock.bottom = Make("bottom", 0f, -3f);
        newBlock.tree = Make("tree", 0f, -4f);
        newBlock.cat = Make("cat");
        newBlock.txt = Make("txt").AddComponent<Text>();
        newBlock.speed = 2f;
    }
}
