/*
 * Keeps the state of a run: whether play is on, the control scheme, a swap timer and a travelled
 * distance, and each frame passes score and speed-bar values to UIManager. Awake stores the one
 * instance behind the static Instance, so callers of GameManager.Instance rely on Awake having
 * run. Update does nothing until StartGame or Restart sets the in-game flag. GameOver clears that
 * flag, puts the player's body to sleep and shows the end screen. Restart resets the player, then
 * the tracks, then the UI, and only then its own fields, and play resumes at once.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum ActionsStates { e_ADforMove, e_ArrowsForMove }

    [SerializeField] private UIManager myUIManager;
    [SerializeField] private TrackGenerator myTrackGenerator;
    [SerializeField] private float myMinSpeed;
    [SerializeField] private float mySwitchTime;

    ActionsStates m_nowState;
    bool m_isInGame;
    float m_distance;
    float m_startZ;
    float m_switchTimer;

    private static GameManager m_instance;

    void Awake(){
        m_instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_isInGame)
            return;
        m_distance += PlayerMovement.Instance.PlayerSpeedZ * Time.deltaTime;
        // The score is whole units of z gained since m_startZ, truncated by the cast, so a player
        // 12.7 past the start shows 12; until the player has started it stays 0.
        myUIManager.NewScore(PlayerMovement.Instance.IsStarted ? (int)(PlayerMovement.Instance.PlayerPos().z - m_startZ) : 0);
        // A speed of 5 against a limit of 10 gives a bar of 0.5.
        myUIManager.SetNewSizeForSpeedBar(PlayerMovement.Instance.PlayerSpeedZ / PlayerMovement.Instance.SpeedLimit);
        /*swap the controls every mySwitchTime seconds of play*/
        m_switchTimer += Time.deltaTime;
        // With 0.1 s frames and a swap time of 5 this fires after about 50 frames, and each swap
        // also toggles the alert.
        if (m_switchTimer >= mySwitchTime)
        {
            m_switchTimer = 0;
            m_nowState = m_nowState == ActionsStates.e_ADforMove ? ActionsStates.e_ArrowsForMove : ActionsStates.e_ADforMove;
            myUIManager.SwitchBoolAlertSwitch();
        }
    }

    public void StartGame(){
        m_isInGame = true;
    }

    public void GameOver(){
        // A second call, such as a further obstacle hit after the end, returns here, so the player
        // is not put to sleep twice and the end screen is not shown again.
        if (!m_isInGame)
            return;
        m_isInGame = false;
        PlayerMovement.Instance.RigSleep();
        myUIManager.GameOver();
    }

    /*Retry button*/
    public void Restart(){
        PlayerMovement.Instance.Restart();
        myTrackGenerator.Restart();
        myUIManager.Restart();
        m_nowState = ActionsStates.e_ADforMove;
        m_distance = 0;
        m_switchTimer = 0;
        m_isInGame = true;
    }

    public void DistEqualZero(){m_distance = 0;}
    public void ResetDistance(){m_distance = 0;}
    public void ReInitializeStartZ(){m_startZ = PlayerMovement.Instance.PlayerPos().z;}

    /*getters*/
    public static GameManager Instance{get{return m_instance;}}
    public bool IsInGame{get{return m_isInGame;}}
    public ActionsStates NowState{get{return m_nowState;}}
    public float MinSpeed{get{return myMinSpeed;}}
    public float Distance{get{return m_distance;}}
}
