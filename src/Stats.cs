/*
 * Holds an enemy's inspector-set stats and hands them out through one call with out parameters;
 * the battle system reads them right after instantiating the enemy prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stats : MonoBehaviour
{
    [Header("Identity")]
    [SerializeField] string _name = "";
    [SerializeField] int _level = 1;

    [Header("Stats")]
    [SerializeField] int _maxHealth = 100;
    [SerializeField] int _currentHealth = 100;
    [SerializeField] int _attack = 10;
    [SerializeField] int _defense = 5;
    [SerializeField] int _experienceAward = 100;

    [SerializeField] List<string> _weaknesses = new List<string>();

    void Start()
    {
        // Runs on the first frame after instantiation, so a GetStats call made right after
        // Instantiate gets the serialized current health, not this reset.
        _currentHealth = _maxHealth;
    }

    public void GetStats(out string name, out int level, out int maxHealth, out int currentHealth, out int attack, out int defense, out int experience, out List<string> weaknesses)
    {
        name = _name;
        level = _level;
        maxHealth = _maxHealth;
        currentHealth = _currentHealth;
        attack = _attack;
        defense = _defense;
        experience = _experienceAward;
        weaknesses = _weaknesses;
    }
}
