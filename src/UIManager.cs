/*
 * Switches the menu, game-over and alert elements on and off, and updates the score text and speed
 * bar. Start shows only the main menu. GoInGame hides the menus, wakes the player's rigidbody and
 * then starts the game. GameOver and Restart show or hide the game-over text and the retry button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public UIManager m_instance;
    [SerializeField] Text GameOverText, m_score;
    [SerializeField] Button RetryButton;
    [SerializeField] RawImage velocityBar;
    [SerializeField] GameObject alertSwitch;
    [SerializeField] GameObject mainMenu, commandsMenu;

    void Awake(){
        m_instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        GameOverText.gameObject.SetActive(false);
        RetryButton.gameObject.SetActive(false);
        alertSwitch.SetActive(false);
        mainMenu.SetActive(true);
        commandsMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GameOver()
    {
        GameOverText.gameObject.SetActive(true);
        RetryButton.gameObject.SetActive(true);
        alertSwitch.SetActive(false);
    }

    public void SetNewSizeForSpeedBar(float newScale)
    {
        // Only the x scale changes, so the bar's width follows newScale while its height and depth
        // stay as set in the scene.
        velocityBar.transform.localScale = new Vector3( newScale , velocityBar.transform.localScale.y, velocityBar.transform.localScale.z);
    }

    public void NewScore(int score) 
    {
        // Concatenating with an empty string turns the int into its text form.
        m_score.text = string.Empty + score;
    }

    public void Restart()
    {
        GameOverText.gameObject.SetActive(false);
        RetryButton.gameObject.SetActive(false);
        alertSwitch.SetActive(false);
    }

    public void SwitchBoolAlertSwitch(){
        alertSwitch.SetActive(!alertSwitch.activeSelf);
    }

    public void GoInGame(){
        commandsMenu.SetActive(false);
        mainMenu.SetActive(false);
        PlayerMovement.Instance.WakeUpRig();
        GameManager.Instance.StartGame();
    }

    public void GoCommandsMenu(){
        commandsMenu.SetActive(true);
        mainMenu.SetActive(false);
    }
    public void BackToMainManu(){
        commandsMenu.SetActive(false);
        mainMenu.SetActive(true);
    }
}
