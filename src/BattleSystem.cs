using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives one battle: reads both sides' stats at setup, applies each joke's damage and hands turn
/// changes and timing to the UIManager.
/// </summary>
public class BattleSystem : MonoBehaviour
{
    [SerializeField] GameObject _playerPrefab;
    [SerializeField] GameObject _enemyPrefab;

    Animator _playerAnimator;
    Animator _enemyAnimator;

    [SerializeField] Transform _playerBattleStation;
    [SerializeField] Transform _enemyBattleStation;

    // Enemy stats
    string _enemyName;
    int _enemyLevel;
    int _enemyMax;
    int _enemyCurrent;
    int _enemyAttack;
    int _enemyDefense;
    int _enemyExperience;
    List<string> _enemyWeaknesses;

    // Player stats
    string _playerName;
    int _playerLevel;
    int _experience;
    int _experienceNeeded;
    int _playerMax;
    int _playerCurrent;
    int _playerAttack;
    int _playerDefense;
    int _playerExperience;
    List<string> _playerWeaknesses;

    //Jokes
    string[] _types = new string[] { "Dark", "Smart", "Gibberish", "Dad", "Nsfw" };
    string _previousJoke = "";

    // Canvas/UI scripts
    [SerializeField] UIManager _canvas;
    PlayerStatManager _statManager;

    // Battle States
    BattleState _state;
    List<BattleState> _states = new List<BattleState> { BattleState.PLAYER, BattleState.ENEMY, BattleState.WON, BattleState.LOST };

    void Start()
    {
        // Requires a persistent object tagged StatManager to exist already; without it this throws
        // before the battle is set up.
        _statManager = GameObject.FindWithTag("StatManager").GetComponent<PlayerStatManager>();
        _state = BattleState.START;
        SetupBattle();
    }

    void Update()
    {
        
    }
    // Sets up the battle by getting the stats and assigning them the variables
    void SetupBattle()
    {
        GameObject playerGO = Instantiate(_playerPrefab, _playerBattleStation);
        GameObject enemyGO = Instantiate(_enemyPrefab, _enemyBattleStation);

        _playerAnimator = playerGO.GetComponent<Animator>();
        _enemyAnimator = enemyGO.GetComponent<Animator>();

        // The enemy's stats come from the prefab instance, so its Stats values are read before
        // that component's Start has run.
        enemyGO.GetComponent<Stats>().GetStats(out _enemyName, out _enemyLevel, out _enemyMax, out _enemyCurrent, out _enemyAttack,
            out _enemyDefense, out _enemyExperience, out _enemyWeaknesses);
        // Player current health is always read as full max health, so every battle starts at full
        // health.
        _statManager.GetStats(out _playerLevel, out _experience, out _experienceNeeded, out _playerMax, out _playerCurrent, out _playerAttack, 
            out _playerDefense, out _playerWeaknesses);

        _canvas.BattleStart(_playerMax, _playerCurrent, _enemyMax, _enemyCurrent);

        // Set before the intro text finishes, but the joke buttons stay off until the UI's
        // player-turn coroutine enables them.
        _state = BattleState.PLAYER;
    }

    #region Player
    /*
     * This function decides the damage which the player will do to the enemy based on the joke type
    */
    public void PlayerJoke(string type)
    {
        // Player jokes are only reachable from the UI buttons, which are disabled until the
        // player's turn.
        _playerAnimator.SetTrigger("Talking");

        int damage = 0;

        // check if same type 
        if (type == _previousJoke) // same type, very low damage
        {
            // Integer division truncates toward zero; attack 15 against defense 4 gives 11 / 2 =
            // 5.
            damage = (_playerAttack - _enemyDefense) / 2;

            _canvas.PlayerTurnInfo(type, false, true, Mathf.Max(damage, 0));

        }
        // check if weakness
        else if (_enemyWeaknesses.Contains(type))
        {
            // Attack 15 against defense 5 gives (15 - 5) * 2 = 20.
            damage = (_playerAttack - _enemyDefense) * 2;

            _canvas.PlayerTurnInfo(type, true, false, Mathf.Max(damage, 0));
        }
        else // regular joke
        {
            damage = (_playerAttack - _enemyDefense);

            _canvas.PlayerTurnInfo(type, false, false, Mathf.Max(damage, 0));
        }

        // make sure no negative damage
        if (damage < 0) damage = 0;

        _enemyCurrent -= damage;
        // Stored for every kind, so only back-to-back repeats are halved; any other kind in
        // between clears the penalty.
        _previousJoke = type;

        _canvas.UpdateEnemyHealth(_enemyCurrent);

        if (_enemyCurrent <= 0)
        {
            _state = BattleState.WON;

            StartCoroutine(WonCoroutine());

            // Progression unlocks levels and awards experience at once, while the won text and
            // scene change follow from the coroutines.
            Progression();
        }
        else
        {
            _state = BattleState.ENEMY;

            StartCoroutine(EnemyTurnCoroutine());
        }
    }

    // Checks which level the player is on and sets the next level to be unlocked
    void Progression()
    {
        // Build indices 3, 4 and 5 are the three battle levels; reordering scenes in the build
        // settings breaks this mapping.
        int currentScene = SceneManager.GetActiveScene().buildIndex;

        switch(currentScene)
        {
            // level 1, unlock level 2
            case 3:
                _statManager.level2Unlocked = true;
                break;
            // level 2, unlock level 3
            case 4:
                _statManager.level3Unlocked = true;
                break;
            // level 3
            case 5:
                _statManager.gameBeat = true;
                break;
            default:
                break;
        }

        // A win awards full experience on every level, including levels already beaten.
        _statManager.GainExperience(_enemyExperience);
    }
    #endregion

    #region Enemy
    /*
    * This function decides the damage done to the player and checks if they are still alive
    */
    public void EnemyJoke(string type)
    {
        _enemyAnimator.SetTrigger("Talking");

        int damage = 0;

        // check if weakness
        if (_playerWeaknesses.Contains(type))
        {
            damage = (_enemyAttack - _playerDefense) * 2;

            _canvas.EnemyTurnInfo(type, true, Mathf.Max(damage, 0));
        }
        else
        {
            damage = (_enemyAttack - _playerDefense);

            _canvas.EnemyTurnInfo(type, false, Mathf.Max(damage, 0));
        }

        if (damage < 0) damage = 0;

        _playerCurrent -= damage;

        _canvas.UpdatePlayerHealth(_playerCurrent);

        if (_playerCurrent <= 0)
        {
            _state = BattleState.LOST;

            StartCoroutine(LostCoroutine());

            // A loss still awards half the enemy's experience, rounded down by integer division.
            _statManager.GainExperience(_enemyExperience / 2);
        }
        else
        {
            _state = BattleState.PLAYER;

            StartCoroutine(PlayerTurnCoroutine());
        }
    }
    #endregion

    #region Coroutines
    /*
    * These Coroutines are mostly used to control how long a messages appear for
    */
    IEnumerator PlayerTurnCoroutine()
    {
        yield return new WaitForSeconds(3f);
        _canvas.SetBattleState(_state);
    }
    /// <summary>
    /// The enemy acts 5 seconds after the player's joke: 3 seconds before the turn banner, then 2
    /// more before picking a joke.
    /// </summary>
    IEnumerator EnemyTurnCoroutine()
    {
        yield return new WaitForSeconds(3f);
        _canvas.SetBattleState(_state);

        yield return new WaitForSeconds(2f);
        EnemyActionPicker();
    }
    IEnumerator WonCoroutine()
    {
        yield return new WaitForSeconds(1f);
        _canvas.SetBattleState(_state);
    }
    IEnumerator LostCoroutine()
    {
        yield return new WaitForSeconds(1f);
        _canvas.SetBattleState(_state);
    }
    #endregion

    #region Enemy AI
    /*
    * This function picks what type of joke the enemy makes
    */
    void EnemyActionPicker()
    {
        // The int overload of Random.Range excludes the upper bound, so every index 0 to 4 is
        // possible. The enemy ignores the repeat rule.
        string type = _types[Random.Range(0, _types.Length)];

        EnemyJoke(type);
    }
    #endregion
}
