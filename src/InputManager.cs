/*
 * Turns keyboard presses into player moves while a game is in progress, using the control scheme
 * named by the current state. One key pair gives forward steps, which must alternate between its
 * left and right key. The other pair steers for as long as it is held. The alternation flag
 * survives across frames and scheme changes, so moving forward means tapping left, right, left,
 * right rather than holding or repeating one key.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// True when the next forward step must come from the left-side key; each accepted step flips
    /// it.
    /// </summary>
    bool m_lastRight;

    void Start()
    {
        // Starting true means the very first step must be A or LeftArrow, depending on the scheme.
        m_lastRight = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.IsInGame)
            ReadInputs();
    }

    /*all input*/
    void ReadInputs()
    {
        switch (GameManager.Instance.NowState)
        {
            case GameManager.ActionsStates.e_ADforMove:
                // GetKeyDown fires once per press, so one tap gives at most one step; if A and D
                // go down in the same frame, only A is checked.
                if (Input.GetKeyDown(KeyCode.A))
                {
                    if (m_lastRight)
                    {
                        PlayerMovement.Instance.MoveForward();
                        m_lastRight = !m_lastRight;
                    }
                }
                else
                if (Input.GetKeyDown(KeyCode.D))
                {
                    if (!m_lastRight)
                    {
                        PlayerMovement.Instance.MoveForward();
                        m_lastRight = !m_lastRight;
                    }
                }
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    PlayerMovement.Instance.MoveLeft();
                }
                else
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    PlayerMovement.Instance.MoveRight();
                }
                break;
            case GameManager.ActionsStates.e_ArrowsForMove:
                if (Input.GetKey(KeyCode.A))
                {
                    PlayerMovement.Instance.MoveLeft();
                }
                else
                if (Input.GetKey(KeyCode.D))
                {
                    PlayerMovement.Instance.MoveRight();
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    if (m_lastRight)
                    {
                        PlayerMovement.Instance.MoveForward();
                        m_lastRight = !m_lastRight;
                    }
                }
                else
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    if (!m_lastRight)
                    {
                        PlayerMovement.Instance.MoveForward();
                        m_lastRight = !m_lastRight;
                    }
                }
                break;
            default:
                break;
        }

    }
}
