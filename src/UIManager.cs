using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Battle UI: health bars, turn banners, joke images and buttons. It also sends button clicks to
/// the BattleSystem.
/// </summary>
public class UIManager : MonoBehaviour
{
    [Header("Bars")]
    [SerializeField] GameObject _playerHealthBar;
    [SerializeField] GameObject _enemyHealthBar;

    [Header("Buttons")]
    [SerializeField] Button _darkButton;
    [SerializeField] Button _smartButton;
    [SerializeField] Button _gibberishButton;
    [SerializeField] Button _dadButton;
    [SerializeField] Button _nsfwButton;

    [Header("Jokes")]
    [SerializeField] Image _darkP;
    [SerializeField] Image _smartP;
    [SerializeField] Image _gibberishP;
    [SerializeField] Image _dadP;
    [SerializeField] Image _nsfwP;

    [SerializeField] Image _darkE;
    [SerializeField] Image _smartE;
    [SerializeField] Image _gibberishE;
    [SerializeField] Image _dadE;
    [SerializeField] Image _nsfwE;

    [Header("Texts")]
    [SerializeField] TextMeshProUGUI _battleStartText;
    [SerializeField] TextMeshProUGUI _playerTurnText;
    [SerializeField] TextMeshProUGUI _enemyTurnText;
    [SerializeField] TextMeshProUGUI _wonText;
    [SerializeField] TextMeshProUGUI _lostText;
    [SerializeField] TextMeshProUGUI _battleInfoText;

    BattleSystem _battleSystem;

    void Start()
    {
        // Looks the object up by the exact name BattleSystem; renaming it in the scene breaks
        // every joke button.
        _battleSystem = GameObject.Find("BattleSystem").GetComponent<BattleSystem>();
    }

    #region TurnEvents
    // Makes the health bars full before the battle starts
    public void BattleStart(int playerMax, int playerCurr, int enemyMax, int enemyCurr)
    {
        // Both bars must get their max before their value, since the slider clamps the value to
        // its current max.
        _playerHealthBar.GetComponent<Slider>().maxValue = playerMax;
        _playerHealthBar.GetComponent<Slider>().value = playerCurr;

        _enemyHealthBar.GetComponent<Slider>().maxValue = enemyMax;
        _enemyHealthBar.GetComponent<Slider>().value = enemyCurr;

        StartCoroutine(BattleStartCoroutine());
    }

    // Send type to the BattleSystem script for Dark jokes and disable actions until the next turn
    public void OnClickDark()
    {
        // Buttons are disabled before the joke is resolved so one turn cannot be played twice.
        DisablePlayerActions();
        StartCoroutine(JokeCoroutine(_darkP));
        _battleSystem.PlayerJoke("Dark");
    }

    // Send type to the BattleSystem script for Smart jokes and disable actions until the next turn
    public void OnClickSmart()
    {
        DisablePlayerActions();
        StartCoroutine(JokeCoroutine(_smartP));
        _battleSystem.PlayerJoke("Smart");
    }

    // Send type to the BattleSystem script for Gibberish jokes and disable actions until the next turn
    public void OnClickGibberish()
    {
        DisablePlayerActions();
        StartCoroutine(JokeCoroutine(_gibberishP));
        _battleSystem.PlayerJoke("Gibberish");
    }

    // Send type to the BattleSystem script for Dad jokes and disable actions until the next turn
    public void OnClickDad()
    {
        DisablePlayerActions();
        StartCoroutine(JokeCoroutine(_dadP));
        _battleSystem.PlayerJoke("Dad");
    }

    // Send type to the BattleSystem script for Nsfw jokes and disable actions until the next turn
    public void OnClickNsfw()
    {
        DisablePlayerActions();
        StartCoroutine(JokeCoroutine(_nsfwP));
        _battleSystem.PlayerJoke("Nsfw");
    }
    #endregion

    #region Health Bar
    // Update the Player's health bar accordingly to the damage taken
    public void UpdatePlayerHealth(int playerCurr)
    {
        // Negative health is clamped for display only; the battle keeps the raw negative value.
        if(playerCurr < 0) playerCurr = 0;

        _playerHealthBar.GetComponent<HealthBar>().SetHealth(playerCurr);
    }

    // Update the Enemy's health bar accordingly to the damage taken
    public void UpdateEnemyHealth(int enemyCurr)
    {
        if (enemyCurr < 0) enemyCurr = 0;

        _enemyHealthBar.GetComponent<HealthBar>().SetHealth(enemyCurr);
    }
    #endregion

    #region State Machine
    /// <summary>
    /// Called by BattleSystem after each turn's delay; START and PLAYERACT have no UI action.
    /// </summary>
    public void SetBattleState(BattleState state)
    {
        switch(state)
        {
            case BattleState.PLAYER:
                PlayerState();
                break;

            case BattleState.ENEMY:
                EnemyState();
                break;

            case BattleState.WON:
                WonState();
                break;

            case BattleState.LOST:
                LostState();
                break;

            default:
                break;
        }
    }

    void PlayerState()
    {
        // The banner shows for 2 seconds, and the buttons are only re-enabled after it is hidden.
        StartCoroutine(PlayerTurnCoroutine());
    }

    void EnemyState()
    {
        StartCoroutine(EnemyTurnCoroutine());
    }

    void WonState()
    {
        _wonText.gameObject.SetActive(true);
        StartCoroutine(BackToLevelSelectCoroutine());
    }

    void LostState()
    {
        _lostText.gameObject.SetActive(true);
        StartCoroutine(BackToLevelSelectCoroutine());
    }
    #endregion

    #region Coroutines
    IEnumerator BattleStartCoroutine()
    {
        _battleStartText.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        _battleStartText.gameObject.SetActive(false);
        StartCoroutine(PlayerTurnCoroutine());
    }

    IEnumerator PlayerTurnCoroutine()
    {
        _playerTurnText.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        _playerTurnText.gameObject.SetActive(false);
        EnablePlayerActions();
    }

    IEnumerator EnemyTurnCoroutine()
    {
        _enemyTurnText.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        _enemyTurnText.gameObject.SetActive(false);
    }

    IEnumerator JokeCoroutine(Image joke)
    {
        joke.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        joke.gameObject.SetActive(false);
    }

    IEnumerator BackToLevelSelectCoroutine()
    {
        yield return new WaitForSeconds(2f);
        // Returns to the level-select scene 2 seconds after the won or lost text appears.
        SceneManager.LoadScene(1);
    }
    #endregion

    #region Text Additions
    // Change the text that appears during the player's turn based on the outcome of the joke and the damage dealt
    public void PlayerTurnInfo(string type, bool weak, bool repeat, int damage)
    {
        string info = "You made a " + type + " joke.";

        if (repeat)
        {
            info += "\nYou repeated the same type in a row...\nIt was not very effective...";
        }
        else if(weak)
        {
            info += "\nIt's super effective!";
        }

        info += "\nYou dealt " + damage + " damage!";

        _battleInfoText.text = info;
    }

    // Change the text that appears during the enemy's turn based on the outcome of the joke and the damage dealt
    public void EnemyTurnInfo(string type, bool weak, int damage)
    {
        // The names must match the strings in BattleSystem's types array exactly, or no enemy joke
        // image is shown.
        switch(type)
        {
            case "Dark":
                StartCoroutine(JokeCoroutine(_darkE));
                break;
            case "Smart":
                StartCoroutine(JokeCoroutine(_smartE));
                break;
            case "Gibberish":
                StartCoroutine(JokeCoroutine(_gibberishE));
                break;
            case "Dad":
                StartCoroutine(JokeCoroutine(_dadE));
                break;
            case "Nsfw":
                StartCoroutine(JokeCoroutine(_nsfwE));
                break;
        }

        string info = "Enemy made a " + type + " joke.";

        if(weak)
        {
            info += "\nIt's super effective!";
        }

        info += "\nEnemy dealt " + damage + " damage!";

        _battleInfoText.text = info;
    }
    #endregion

    #region Player Actions
    // Allow the player to select a joke
    void EnablePlayerActions()
    {
        _darkButton.interactable = true;
        _smartButton.interactable = true;
        _gibberishButton.interactable = true;
        _dadButton.interactable = true;
        _nsfwButton.interactable = true;
    }

    // Doesn't allow the player to select another joke
    public void DisablePlayerActions()
    {
        _darkButton.interactable = false;
        _smartButton.interactable = false;
        _gibberishButton.interactable = false;
        _dadButton.interactable = false;
        _nsfwButton.interactable = false;
    }
    #endregion
}
public enum BattleState { START, PLAYER, PLAYERACT, ENEMY, WON, LOST }
