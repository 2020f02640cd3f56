// The host's part that Unity would play from its scene and prefab files: the objects, components,
// tags, layers, boxes and links that the scripts look up or are wired to, set up in code with blank art.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    private const float ITEM_BOX = 0.6f; // smaller than a cell (0.8): touches only what shares its cell

    /// <summary>
    /// Prefabs are registered before any scene so scene set-ups and scripts can load and clone
    /// them; Program calls this before loading Splash.
    /// </summary>
    public static void Register()
    {
        RegisterPrefabs();
        Engine.RegisterScene("Splash", () =>
        {
            GameObject splash = new GameObject("Splash");
            splash.AddComponent<SplashScript>();
            // The splash object carries the script and a timer that calls its GotoNextScene.
            splash.AddComponent<SplashAnimation>();
        });
        Engine.RegisterScene("FirstScene", FirstScene);
        Engine.RegisterScene("FirstGUIScene", FirstGUIScene);
    }

    private static void RegisterPrefabs()
    {
        // Bricks are the only solid box, a full 0.8 cell, tagged Wall on the Brick layer; floor
        // and stair pass a box of 0 and get no collider.
        GameObject brick = Prefab("brick", "Sprites/Block/wall", 0.8f, false);
        brick.tag = "Wall";
        brick.layer = LayerMask.NameToLayer("Brick");
        Prefab("floor", "Sprites/Block/floor", 0, false);
        // Items get trigger boxes and tags so a touching script can tell key, treasure and heart
        // apart by tag.
        Prefab("key", "Sprites/Item/key", ITEM_BOX, true).tag = "key";
        Prefab("treasure", "Sprites/Item/treasure", ITEM_BOX, true).tag = "treasure";
        Prefab("heart", "Sprites/Item/heart", ITEM_BOX, true).tag = "heart";
        Prefab("stair", "Sprites/Item/stair", 0, false);
        // The hero prefab is tagged Player and moves with PlayerScript.
        GameObject hero = Prefab("Hero", "Sprites/Hero/chara1_1", ITEM_BOX, true);
        hero.tag = "Player";
        hero.AddComponent<PlayerScript>();
        GameObject slime = Prefab("slimmer", "Sprites/Enemy/enemy1_1", ITEM_BOX, true);
        slime.AddComponent<MonsterVehicle>();
        slime.AddComponent<MonsterBehaviour>();
        // Same art as the slime, but driven by PlayerScriptFirstScene instead of the monster
        // scripts.
        Prefab("slimmerFirstScene", "Sprites/Enemy/enemy1_1", ITEM_BOX, true).AddComponent<PlayerScriptFirstScene>();
    }

    private static GameObject Prefab(string name, string sprite, float box, bool trigger)
    {
        // The prefab stays out of the scene's objects and is stored under "Prefabs/" plus the
        // name, while the object itself is named by the last path part.
        GameObject prefab = Engine.RegisterPrefab("Prefabs/" + name);
        prefab.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprite);
        if (box > 0)
        {
            Box(prefab, box, trigger);
        }
        return prefab;
    }

    private static void FirstScene()
    {
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("GoogleAnalyticsManager").AddComponent<GoogleAnalyticsManager>();
        new GameObject("iMobileAd").AddComponent<iMobileAd>();
        // Six frames in a 3 by 2 grid: i % 3 picks x from -3, 0, 3 and i / 3 picks y 1.5 or -1.5,
        // so frame 4 sits at (0, -1.5).
        for (int i = 0; i < 6; i++)
        {
            GameObject frame = Sprite("select_frame_" + i, null, -3 + 3 * (i % 3), 1.5f - 3 * (i / 3), null);
            // Each frame's select sprite gets a solid 1.6 box, larger than the art cells, and a
            // holder for its high score digits.
            Box(Sprite("select_" + i, frame, 0, -0.15f, null), 1.6f, false);
            Make("highscore_" + i, frame, 0.5f, -1.0f);
        }
        // Only the first frame gets a select_frame_0 script and a two-digit stage number;
        // stage_0_1 sits left of stage_0_0 as the higher digit.
        GameObject firstFrame = GameObject.Find("select_frame_0");
        firstFrame.AddComponent<select_frame_0>();
        GameObject stageNumber = Make("stage_0", firstFrame, -0.34f, 0.91f);
        Sprite("stage_0_0", stageNumber, 0, 0, null);
        Sprite("stage_0_1", stageNumber, -0.5f, 0, null);
        // The left and right buttons share their spots with arrow sprites, each arrow with a solid
        // unit box.
        Make("LeftButton", null, -5.5f, 0).AddComponent<Button>();
        Make("RightButton", null, 5.5f, 0).AddComponent<Button>();
        Box(Sprite("arrow_left", null, -5.5f, 0, "Sprites/UI/StageSelect/arrow_left_off"), 1, false);
        Box(Sprite("arrow_right", null, 5.5f, 0, "Sprites/UI/StageSelect/arrow_right"), 1, false);
        Sprite("number_1", null, 0, 3.5f, null);

        GameObject hero = Sprite("Hero", null, -6, -3.5f, "Sprites/Hero/chara1_7");
        Box(hero, ITEM_BOX, true);
        // The hero and the MonsterSpawner start at the same spot; the wall three cells right
        // carries the lowercase "wall" tag, unlike the brick's "Wall".
        hero.AddComponent<PlayerScriptFirstScene>().IS_HERO = true;
        Make("MonsterSpawner", null, -6, -3.5f).AddComponent<MonsterSpawnerFirstScene>();
        GameObject wall = Make("wall", null, 3, -3.5f);
        wall.tag = "wall";
        Box(wall, ITEM_BOX, true);

        Make("SelectScreen", null, 0, 0).AddComponent<SelectScreenScript>();
    }

    private static void FirstGUIScene()
    {
        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("GoogleAnalyticsManager").AddComponent<GoogleAnalyticsManager>();
        Make("Level", null, 0, 0);

        // HUD pieces hang under GUI, so their positions are relative to its (0, 2).
        GameObject gui = Make("GUI", null, 0, 2);
        Make("ScoreObject", gui, 3, 0);
        Make("HighScoreObject", gui, 6, 0);
        Sprite("TIME", gui, 8, 0, "Sprites/UI/time");
        GameObject minute = Make("MinuteObject", gui, 9.5f, 0);
        Sprite("minute_0", minute, 0, 0, "Sprites/UI/Number/number_3");
        // minute_1 sits left as the tens digit, so the clock shows 03:00 until a script changes
        // the sprites.
        Sprite("minute_1", minute, -0.5f, 0, "Sprites/UI/Number/number_0");
        Sprite("Colon", gui, 10, 0, "Sprites/UI/colon");
        GameObject seconds = Make("SecondsObject", gui, 11, 0);
        Sprite("seconds_0", seconds, 0, 0, "Sprites/UI/Number/number_0");
        Sprite("seconds_1", seconds, -0.5f, 0, "Sprites/UI/Number/number_0");
        // Only one life icon exists and it starts hidden, as does the key icon; GameGUIScript
        // shows and hides them by these names.
        Sprite("life_0", gui, 0, 0, "Sprites/UI/heart").GetComponent<SpriteRenderer>().enabled = false;
        Sprite("key_icon", gui, 1, 0, "Sprites/UI/key").GetComponent<SpriteRenderer>().enabled = false;
        gui.AddComponent<TimeManagement>();
        gui.AddComponent<GameGUIScript>();

        GameObject manager = Make("GameManager", null, 0, 0);
        GameStateScript state = manager.AddComponent<GameStateScript>();
        manager.AddComponent<LevelBuild>();

        PauseManager pause = Make("PauseManager", null, 0, 0).AddComponent<PauseManager>();
        pause.gameManager = manager;
        // Each canvas object is shared by PauseManager and GameStateScript, so enabling it through
        // one is seen by the other; only the joystick canvas starts on.
        pause.blackScreen = state.blackScreen = Canvas("BlackScreen", false);
        pause.joyStick = state.joyStick = Canvas("MobileSingleStickControl(UI)", true);
        pause.pauseMenuUI = Canvas("PauseMenuUI", false);
        pause.askShowAdUI = state.askShowAdUI = Canvas("AskShowAdUI", false);
        pause.gameOverMenuUI = state.gameOverMenuUI = Canvas("GameOverMenuUI", false);
        pause.blackScreenStick = Canvas("BlackScreenStick", false);
        pause.reviewUI = state.reviewUI = Canvas("ReviewUI", false);
        pause.adstirMovieAd = Make("AdstirMovieAd", null, 0, 0);
        // The ad button points back at the pause manager's object.
        pause.adstirMovieAd.AddComponent<PlayButton>().pauseManager = pause.gameObject;
    }

    private static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject made = new GameObject(name);
        // A null parent leaves the object at the root, where local position equals world position.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    private static GameObject Sprite(string name, GameObject parent, float x, float y, string sprite)
    {
        GameObject made = Make(name, parent, x, y);
        // A null path leaves the renderer without a sprite, which Program's show command does not
        // list.
        made.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : Resources.Load<Sprite>(sprite);
        return made;
    }

    private static GameObject Box(GameObject owner, float size, bool trigger)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        // Boxes are square, size on each side, and owner is returned for chaining.
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return owner;
    }

    private static GameObject Canvas(string name, bool on)
    {
        GameObject made = Make(name, null, 0, 0);
        made.AddComponent<Canvas>().enabled = on;
        return made;
    }

    // The splash animation's event, which calls GotoNextScene a second after the splash shows.
    private class SplashAnimation : MonoBehaviour
    {
        /// <summary>
        /// Engine.Frame resumes this coroutine once one second of game time, 50 frames, has passed;
        /// SendMessage then reaches the SplashScript on the same object.
        /// </summary>
        private IEnumerator Start()
        {
            yield return new WaitForSeconds(1);
            SendMessage("GotoNextScene");
        }
    }
}
