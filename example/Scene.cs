/*The Unity editor's part: builds the scene that src/ expects, then plays one frame of 0.1 s for each line
read on standard input and prints what the screen would show.*/
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Parked track pieces sit exactly here; Frame leaves any piece at this exact position out of
    /// the printed tracks, so TrackGenerator must get this same value.
    /// </summary>
    static readonly Vector3 m_storage = new Vector3(0, -50, 0);

    GameObject m_player, m_mainMenu, m_commandsMenu, m_alert;
    Text m_gameOverText, m_score;
    Button m_retry;
    RawImage m_bar;
    TrackGenerator m_tracks;
    /// <summary>
    /// For each button name, the object whose activeSelf says whether the button is on screen, and
    /// the handler that a click runs.
    /// </summary>
    Dictionary<string, (GameObject shown, Action click)> m_buttons;

    public static Scene Build()
    {
        Scene s = new Scene();
        // This matches the 0.1 s frame, so one force step lasts as long as one frame.
        Time.fixedDeltaTime = 0.1f;
        s.m_player = new GameObject("Player");
        s.m_player.AddComponent<Rigidbody>().drag = 0.5f;
        PlayerMovement movement = s.m_player.AddComponent<PlayerMovement>();
        // Private serialized fields are written by reflection. This has to happen before
        // Engine.Load, because Awake and Start run there. A misspelt name makes Field return null,
        // and SetValue then throws NullReferenceException.
        Set(movement, "myPlayer", s.m_player);
        Set(movement, "myForwardAcceleration", 40f);
        Set(movement, "myLateralAcceleration", 100f);
        Set(movement, "mySpeedLimit", 10f);

        GameObject canvas = new GameObject("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        Set(ui, "GameOverText", s.m_gameOverText = new GameObject("GameOverText").AddComponent<Text>());
        Set(ui, "m_score", s.m_score = new GameObject("Score").AddComponent<Text>());
        Set(ui, "RetryButton", s.m_retry = new GameObject("RetryButton").AddComponent<Button>());
        Set(ui, "velocityBar", s.m_bar = new GameObject("SpeedBar").AddComponent<RawImage>());
        Set(ui, "alertSwitch", s.m_alert = new GameObject("AlertSwitch"));
        Set(ui, "mainMenu", s.m_mainMenu = new GameObject("MainMenu"));
        Set(ui, "commandsMenu", s.m_commandsMenu = new GameObject("CommandsMenu"));
        // The score text and the bar scale start at 0, so the first screen reads score=0 bar=0.00
        // before anything else writes them.
        s.m_score.text = "0";
        s.m_bar.transform.localScale = new Vector3(0, 1, 1);

        GameObject track = new GameObject("TrackGenerator");
        s.m_tracks = track.AddComponent<TrackGenerator>();
        Set(s.m_tracks, "myTracksPrefabs", new List<GameObject> { new GameObject("Track1"), new GameObject("Track2"), new GameObject("Track3") });
        Set(s.m_tracks, "myTracksStoragePosition", m_storage);
        Set(s.m_tracks, "m_prefabZ", 30f);

        GameObject input = new GameObject("InputManager");
        input.AddComponent<InputManager>();

        GameObject game = new GameObject("GameManager");
        GameManager manager = game.AddComponent<GameManager>();
        Set(manager, "myUIManager", ui);
        Set(manager, "myTrackGenerator", s.m_tracks);
        Set(manager, "myMinSpeed", 3f);
        Set(manager, "mySwitchTime", 5f);

        // Play and Commands both depend on the main menu, so either can be clicked only while that
        // menu is showing.
        s.m_buttons = new Dictionary<string, (GameObject, Action)> {
            ["Play"] = (s.m_mainMenu, ui.GoInGame), ["Commands"] = (s.m_mainMenu, ui.GoCommandsMenu),
            ["Back"] = (s.m_commandsMenu, ui.BackToMainManu), ["Retry"] = (s.m_retry.gameObject, manager.Restart) };
        // Load gathers the components in this argument order, so each frame's Update runs on the
        // player first and on the game manager last.
        Engine.Load(s.m_player, canvas, track, input, game);
        return s;
    }

    /*one line: the keys held, a button's name or "hit TAG"; returns the screen*/
    public string Frame(string line)
    {
        // An empty line gives no words, so no key is held and nothing is clicked.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only exactly two words starting with "hit" count as a hit: a new object is given the
        // second word as its tag, and OnCollisionEnter goes to every behaviour on the player. So
        // "hit Obstacle" delivers an obstacle, while "hit" alone falls through to the button
        // lookup.
        if (words.Length == 2 && words[0] == "hit")
            m_player.SendMessage("OnCollisionEnter", new Collision { collider = new GameObject(words[1]) { tag = words[1] }.AddComponent<Collider>() });
        else if (m_buttons.TryGetValue(line.Trim(), out var button) && button.shown.activeSelf)
            button.click();
        // The click runs before the frame, so its effect shows in this frame's Update. Of the
        // words, only exact KeyCode names are taken as held keys: "A D" holds both keys, while
        // "Play" holds none.
        Engine.Frame(0.1f, words.Where(Enum.GetNames<KeyCode>().Contains).Select(w => Enum.Parse<KeyCode>(w)));

        /*the pieces that lie on the track, oldest first*/
        IEnumerable<GameObject> pieces = new[] { "myUsedTracks", "myTracks" }.SelectMany(f => (List<GameObject>)Field(m_tracks, f).GetValue(m_tracks));
        Vector3 p = m_player.transform.position;
        // Invariant formatting keeps a dot as the decimal mark whatever the machine culture is, so
        // the numbers parse back the same way.
        return FormattableString.Invariant($"x={p.x:0.00} z={p.z:0.00} speed={PlayerMovement.Instance.PlayerSpeedZ:0.00} score={m_score.text} bar={m_bar.transform.localScale.x:0.00} controls={GameManager.Instance.NowState} menu={m_mainMenu.activeSelf} commands={m_commandsMenu.activeSelf} gameover={m_gameOverText.gameObject.activeSelf} retry={m_retry.gameObject.activeSelf} alert={m_alert.activeSelf} tracks=")
            + string.Join(",", pieces.Where(t => !t.transform.position.Equals(m_storage)).Select(t => t.transform.position.z.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Only non-public instance fields declared on the object's own runtime type are found, and a
    /// missing name gives null.
    /// </summary>
    static FieldInfo Field(object target, string name) { return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic); }
    static void Set(object target, string name, object value) { Field(target, name).SetValue(target, value); }

    static void Main()
    {
        Scene scene = Build();
        // Each input line produces one screen line, until the end of input.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(scene.Frame(line));
    }
}
