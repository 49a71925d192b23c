/*
 * Builds a lookup from attack type to its AttackData in Awake, and answers range, damage, prefab
 * and timeout queries from it. The AI manager, character scripts and projectiles call these
 * getters during play. Each getter throws ArgumentException for a type with no entry rather than
 * returning a default.
 */
using System;
using System.Collections.Generic;
using SyneDor.Character;
using UnityEngine;

/// <summary>
/// Used to collect all attack data from the inspector and allow for easy retrieval via a dictionary.
/// </summary>
public class AttackDataManagerScript : MonoBehaviour
{
    [SerializeField]
    private List<AttackData> _attackDataList;
    /// <summary>
    /// Null until this component's Awake runs, so it must not be queried before then.
    /// </summary>
    private Dictionary<AttackTypes, AttackData> _attackData;

    private void Awake()
    {
        _attackData = new Dictionary<AttackTypes, AttackData>();
        foreach (AttackData attackData in _attackDataList)
        {
            // Indexer assignment rather than Add, so a type listed twice keeps its last entry
            // instead of throwing.
            _attackData[attackData.Type] = attackData;
        }
    }

    public float GetAttackRange(AttackTypes attackType)
    {
        if (!_attackData.ContainsKey(attackType))
        {
            throw new ArgumentException("The provided type (namely '" + attackType +
                                        "') is not in the dictionary. Did you forget to add it to the AttackDataManager?");
        }
        return _attackData[attackType].Range;
    }

    public float GetAttackDamage(AttackTypes attackType)
    {
        if (!_attackData.ContainsKey(attackType))
        {
            throw new ArgumentException("The provided type (namely '" + attackType +
                                        "') is not in the dictionary. Did you forget to add it to the AttackDataManager?");
        }
        // AttackData stores damage as an int, and it widens to float here.
        return _attackData[attackType].Damage;
    }

    public GameObject GetAttackPrefab(AttackTypes attackType)
    {
        if (!_attackData.ContainsKey(attackType))
        {
            throw new ArgumentException("The provided type (namely '" + attackType +
                                        "') is not in the dictionary. Did you forget to add it to the AttackDataManager?");
        }
        return _attackData[attackType].Prefab;
    }

    public float GetAttackTimeout(AttackTypes attackType)
    {
        if (!_attackData.ContainsKey(attackType))
        {
            throw new ArgumentException("The provided type (namely '" + attackType +
                                        "') is not in the dictionary. Did you forget to add it to the AttackDataManager?");
        }
        return _attackData[attackType].Timeout;
    }

}
