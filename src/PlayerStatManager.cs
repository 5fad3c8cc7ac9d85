using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's stats and level unlocks across scenes; they live only in memory and reset
/// when the game restarts.
/// </summary>
public class PlayerStatManager : MonoBehaviour
{
    // Player Stats
    public int playerLevel = 1;
    public int experience;
    public int experienceNeeded = 100;
    public int playerHealth = 100;
    public int playerAttack = 15;
    public int playerDefense = 5;
    [SerializeField] List<string> playerWeaknesses = new List<string>();

    // Makes sure there is only one instance ever
    static private PlayerStatManager instance;

    // Level Progression
    public bool level2Unlocked;
    public bool level3Unlocked;
    public bool gameBeat;
    
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if(instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    // Protects this object from being destroyed as the player moves between levels
    void Start()
    {
        // Repeats the call made in Awake; a duplicate destroyed in Awake never reaches Start.
        DontDestroyOnLoad(gameObject);
    }

    // After a level is completed, calculate exp earned, how much would be carried over for next level, when to level up etc.
    public void GainExperience(int exp)
    {
        // Experience needed is the total for the level, not the remainder, so the gap is measured
        // from the current experience.
        int expToComplete = experienceNeeded - experience;

        if (exp > expToComplete)
        {
            int excessExperience = exp - expToComplete;

            LevelUp();
            GainExperience(excessExperience);
        }
        else if (exp == expToComplete)
        {
            LevelUp();
        }
        else
        {
            experience += exp;
        }
    }

    // Increments stat levels and increases the required experience for the next level.
    void LevelUp()
    {
        experience = 0;

        playerLevel++;
        playerHealth += 20;
        playerAttack += 10;
        playerDefense += 5;

        // Level 2 needs 150, level 3 needs 200, and each level after needs 50 more.
        experienceNeeded = 100 + ((playerLevel - 1) * 50);
    }

    // Passes stats to other scripts
    public void GetStats(out int level, out int exp, out int expNeeded, out int maxHealth, out int currentHealth, out int attack, out int defense, out List<string> weaknesses)
    {
        level = playerLevel;
        exp = experience;
        expNeeded = experienceNeeded;
        maxHealth = playerHealth;
        currentHealth = playerHealth;
        attack = playerAttack;
        defense = playerDefense;
        weaknesses = playerWeaknesses;
    }
}
