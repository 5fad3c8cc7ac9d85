/*
 * Shows the player's stats on the level-select screen and unlocks level buttons from progress
 * flags, all read at Start from the persistent object tagged StatManager; the handlers below
 * switch scenes by build index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _levelStat;
    [SerializeField] TextMeshProUGUI _expStat;
    [SerializeField] TextMeshProUGUI _healthStat;
    [SerializeField] TextMeshProUGUI _attackStat;
    [SerializeField] TextMeshProUGUI _defenseStat;

    [SerializeField] Slider _expSlider;

    [SerializeField] Button _level2;
    [SerializeField] Button _level3;

    [SerializeField] TextMeshProUGUI _gameBeatText;

    // Player stats
    public int playerLevel = 1;
    public int experience;
    public int experienceNeeded = 100;
    public int playerHealth = 100;
    public int playerCurrent = 100;
    public int playerAttack = 15;
    public int playerDefense = 5;
    List<string> playerWeaknesses;

    PlayerStatManager _statManager;

    void Start()
    {
        _statManager = GameObject.FindWithTag("StatManager").GetComponent<PlayerStatManager>();
        // The out parameters overwrite the inspector defaults above, so the displayed values
        // always come from the stat manager.
        _statManager.GetStats(out playerLevel, out experience, out experienceNeeded, out playerHealth, out playerCurrent, out playerAttack, out playerDefense, out playerWeaknesses);

        // The maximum is the experience needed for the level, so the bar fills as experience
        // approaches the next level.
        _expSlider.maxValue = experienceNeeded;
        _expSlider.value = experience;

        _levelStat.text = playerLevel.ToString();
        _expStat.text = experienceNeeded.ToString();
        _healthStat.text = playerHealth.ToString();
        _attackStat.text = playerAttack.ToString();
        _defenseStat.text = playerDefense.ToString();

        // Buttons are only ever enabled here, so a locked level keeps the interactable state set
        // in the scene.
        if(_statManager.level2Unlocked)
        {
            _level2.interactable = true;
        }

        if(_statManager.level3Unlocked)
        {
            _level3.interactable = true;
        }

        // Set when the battle in the scene at build index 5 is won.
        if(_statManager.gameBeat == true)
        {
            _gameBeatText.gameObject.SetActive(true);
        }
    }

    #region Scene Loading Functions
    public void OnMainMenuClick()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Build indices 3, 4 and 5 must match the cases in the battle's progression switch, which
    /// unlocks the next level by the same numbers.
    /// </summary>
    public void Level1()
    {
        SceneManager.LoadScene(3);
    }

    public void Level2()
    {
        SceneManager.LoadScene(4);
    }

    public void Level3()
    {
        SceneManager.LoadScene(5);
    }
    #endregion
}
