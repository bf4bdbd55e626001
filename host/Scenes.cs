// Scene 0 (the level editor) and scene 1 (the game), built in code with the objects, prefabs and
// field values that the scripts expect of the scene files. Art is blank. The prefabs are
// templates under an inactive object, so they get no messages.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneManager.BuildSettings maps Program's scene index to Editor (0) or Game (1).
/// Engine.LoadScene calls the builder with its building flag set, so no Awake or OnEnable runs
/// until every object exists.
/// </summary>
static class Scenes
{
    public static void Game()
    {
        MakeCamera(false);
        // Make attaches T after the extra types, so AudioSource is already there when SoundManager
        // looks it up in OnEnable.
        SoundManager sound = Make<SoundManager>("SoundManager", null, typeof(AudioSource));
        // SoundManager.Play matches clips by these names; any name other than move, heart or win
        // plays nothing.
        sound.Clips = new[] { new AudioClip { name = "move" }, new AudioClip { name = "heart" }, new AudioClip { name = "win" } };

        Transform canvas = new GameObject("Canvas").transform;
        UIElement settings = Make<UIElement>("SettingsPanel", canvas);
        UIProc proc = Make<UIProc>("UIProc", canvas);
        proc.m_SFXToggle = Make<Toggle>("MuteSounds", settings.transform);
        // The toggles reach UIProc's handlers only through these listeners added in code.
        proc.m_SFXToggle.onValueChanged.AddListener(proc.onClickSFXMUTE);
        proc.m_VibroToggle = Make<Toggle>("MuteVibration", settings.transform);
        proc.m_VibroToggle.onValueChanged.AddListener(proc.onClickVibroMute);
        // The panel is hidden after its toggles exist. At load, Engine.Activate skips inactive
        // children, so they get no Awake or OnEnable until it is shown.
        settings.gameObject.SetActive(false);

        MakeField();

        UIManager ui = Make<UIManager>("UIManager", canvas);
        ui.m_SettingsPanel = settings;
        ui.LevelPanel = Make<UIElement>("LevelPanel", canvas);
        ui.m_LevelText = Make<Text>("LevelText", ui.LevelPanel.transform);
        ui.m_FinishWindow = Make<UIElement>("FinishWindow", canvas);
        ui.m_LevelCompleteText = Make<Text>("LevelCompleteText", ui.m_FinishWindow.transform);

        GameplayWindow window = Make<GameplayWindow>("GameplayWindow", canvas);
        window.m_CounterText = Make<Text>("HeartCounter", window.transform);
        window.m_SkipButton = Make<UIElement>("SkipButton", window.transform);
        window.m_EditorPanel = Make<UIElement>("EditorPanel", window.transform);
    }

    public static void Editor()
    {
        MakeCamera(true);
        MakeField();
        Transform canvas = new GameObject("Canvas").transform;

        LevelListPanel list = Make<LevelListPanel>("LevelList", canvas);
        // LevelButton is a template with an empty label, made a child of the list. AddLevelButton
        // is labelled add, so the host command button add invokes AddLevelButtonPressed.
        list.LevelButton = MakeButton("LevelButton", list.transform, "");
        list.AddLevelButton = MakeButton("AddLevelButton", list.transform, "add");
        list.AddLevelButton.onClick.AddListener(list.AddLevelButtonPressed);
        list.ButtonHolder = Make<RectTransform>("ButtonHolder", list.transform);
        list.TableSize = new Vector2Int(10, 10);
        list.XStep = new Vector2(0.1f, 0f);
        list.YStep = new Vector2(0f, -0.1f);
        // LevelEditor sits at the root, outside the canvas, and is linked to the list only through
        // ListPanel.
        Make<LevelEditor>("LevelEditor", null).ListPanel = list;

        LevelEditorWindow window = Make<LevelEditorWindow>("LevelEditorWindow", canvas);
        window.XSizeText = Make<Text>("XSizeText", window.transform);
        window.YSizeText = Make<Text>("YSizeText", window.transform);
        window.XSlider = Make<Slider>("XSlider", window.transform);
        window.XSlider.onValueChanged.AddListener(window.OnSizeChange);
        window.YSlider = Make<Slider>("YSlider", window.transform);
        window.YSlider.onValueChanged.AddListener(window.OnSizeChange);
        window.NewLevelNumField = Make<InputField>("NewLevelNumField", window.transform);
        // There is one child per TileType name in declaration order: EmptyDot, WallDot, HearthDot,
        // StartDot, ExitDot. Index i matches tile value i because the values run 0 to 4.
        window.ButtonDots = System.Enum.GetNames(typeof(TileType)).Select(n => Child(n + "Dot", window.transform)).ToArray();
    }

    /// <summary>
    /// The editor camera is orthographic with a position offset 20 up, and the game camera is
    /// perspective with no offset. Both get the same 90 degree x rotation offset.
    /// </summary>
    private static void MakeCamera(bool editor)
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera), typeof(CameraController));
        Camera camera = go.GetComponent<Camera>();
        camera.orthographic = editor;
        // The perspective framing puts the camera as high above the board as the height it must
        // show, which a vertical field of view of 2 * atan(1/2) degrees does.
        camera.fieldOfView = 53.13f;
        CameraController controller = go.GetComponent<CameraController>();
        controller.EditorCamera = editor;
        controller.PositionOffset = new Vector3(0f, editor ? 20f : 0f, 0f);
        controller.RotationOffset = new Vector3(90f, 0f, 0f);
    }

    private static void MakeField()
    {
        // Prefabs is made inactive before any template is added. The templates never get messages,
        // never take part in Engine.Touch and never appear in show, and are reached only through
        // FieldManager's fields.
        Transform prefabs = Child("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        FieldManager field = Make<FieldManager>("FieldManager", null);

        GameObject player = Child("Player", prefabs, typeof(PlayerController), typeof(SphereCollider), typeof(EffectProc));
        // The tag is set on the template; Engine.Copy copies it to each instance.
        player.tag = "Player";
        player.GetComponent<PlayerController>().MinBlinkDelay = 2f;
        player.GetComponent<PlayerController>().MaxBlinkDelay = 5f;
        player.GetComponent<SphereCollider>().radius = 0.3f;
        Child("Body", player.transform);
        Child("Shadow", player.transform);
        Child("Eyes", player.transform, typeof(Animator));
        field.PlayerPrefab = player.transform;

        GameObject heart = Child("Heart", prefabs, typeof(HeartScript), typeof(SphereCollider));
        heart.GetComponent<HeartScript>().RoationSpeed = 90f;
        heart.GetComponent<SphereCollider>().radius = 0.3f;
        // With the player's solid 0.3 sphere, this trigger makes Engine.Touch send OnTriggerEnter
        // once their centres come closer than 0.3 + 0.3 = 0.6.
        heart.GetComponent<SphereCollider>().isTrigger = true;
        Child("Burst", heart.transform, typeof(ParticleSystem));
        // Model is the heart's second child, the one Commands.Symbol checks before drawing the
        // heart.
        Child("Model", heart.transform);
        field.HeartPrefab = heart.transform;

        GameObject exit = Child("Exit", prefabs, typeof(FinishPointScript), typeof(EffectProc));
        exit.GetComponent<FinishPointScript>().MinBlinkDelay = 2f;
        exit.GetComponent<FinishPointScript>().MaxBlinkDelay = 5f;
        Child("Burst", exit.transform, typeof(ParticleSystem));
        Child("Sleep", exit.transform, typeof(ParticleSystem));
        Child("Eyes", exit.transform, typeof(Animator));
        field.FinishPrefab = exit.transform;

        GameObject ground = Child("Ground", prefabs, typeof(GroundTileScript));
        // Each renderer gets a Material so the stub's MeshRenderer.material has one to copy; a
        // null sharedMaterial would throw there on source.color.
        Child("Mesh", ground.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = new Material();
        field.GroundTilePrefab = ground.transform;
        GameObject wallPlane = Child("WallPlane", prefabs, typeof(MeshRenderer));
        wallPlane.GetComponent<MeshRenderer>().sharedMaterial = new Material();
        field.WallPlanePrefab = wallPlane.transform;
        field.WallPrefab = Child("Wall", prefabs).transform;
        field.StartPrefab = Child("Start", prefabs).transform;
        field.TileColors = new[] { new Color(0.95f, 0.85f, 0.75f), new Color(0.75f, 0.85f, 0.95f), new Color(0.8f, 0.95f, 0.8f) };
    }

    private static Button MakeButton(string name, Transform parent, string label)
    {
        // RectTransform is passed so the button's transform is one; Engine.Copy checks this to
        // give each copy a RectTransform too.
        Button button = Make<Button>(name, parent, typeof(RectTransform));
        // The label is the button's first child, where Commands.Label reads it.
        Make<Text>("Label", button.transform).text = label;
        return button;
    }

    private static T Make<T>(string name, Transform parent, params System.Type[] types) where T : Component
    {
        // The extra types are attached first and T last, and the first T on the object is
        // returned.
        return Child(name, parent, types.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    private static GameObject Child(string name, Transform parent, params System.Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // A null parent leaves the object at the root, where Engine.LoadScene finds it to activate
        // after the build.
        go.transform.SetParent(parent);
        return go;
    }
}
