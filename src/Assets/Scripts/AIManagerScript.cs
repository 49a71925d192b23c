/*
 * Steers a group of AI heroes against one raid boss. Awake wraps the boss and every object tagged
 * "Hero" in MobData and finds the attack data manager. Each Update asks GetHeroDecision for an
 * attack and a target for every live hero. The hero then attacks if the target lies within that
 * attack's range, or else is pushed toward the target with random jitter. GetHeroDecision scores
 * the hero's attacks with partly random utilities and keeps the highest. Heroes added through
 * TrackNewHero join the same list, and a hero found dead is removed after the loop.
 */
using SyneDor.AI;
using SyneDor.Character;
using System.Collections.Generic;
using UnityEngine;

public class AIManagerScript : MonoBehaviour
{
    /// <summary>
    /// Fixed in Awake; every damaging attack that GetHeroDecision picks aims at this boss.
    /// </summary>
    private MobData _raidBoss;
    private AttackDataManagerScript _attackDataManager;
    private List<MobData> _trackedHeros = new List<MobData>();

    private void Awake()
    {
        // FindGameObjectWithTag returns null when no object has the tag, so the scene needs a
        // "RaidBoss" object or the MobData constructor throws.
        _raidBoss = new MobData(GameObject.FindGameObjectWithTag("RaidBoss"));
        GameObject[] heroes = GameObject.FindGameObjectsWithTag("Hero");
        foreach (GameObject hero in heroes)
        {
            TrackNewHero(hero);
        }
        _attackDataManager = GameObject.FindGameObjectWithTag("AttackDataManager").GetComponent<AttackDataManagerScript>();
    }

    private void Update()
    {
        MobData deadHero = null;
        foreach (MobData heroData in _trackedHeros)
        {
            // Meeting the first dead hero ends the loop, so heroes after it in the list get no
            // decision this frame.
            if (!heroData.CharInteracScript.IsAlive)
            {
                deadHero = heroData;
                break;
            }
            AttackTypes chosenAttack;
            MobData chosenTarget;
            GetHeroDecision(heroData, out chosenAttack, out chosenTarget);
            // Both come back empty when the hero has none of the four scored attacks, or has only
            // the healing bolt and no other hero scores above zero.
            if (AttackTypes.None == chosenAttack || null == chosenTarget)
            {
                Debug.LogWarning("Nothing was returned!");
                continue;
            }
            // Throws ArgumentException if the chosen attack has no entry in the manager.
            float attackRange = _attackDataManager.GetAttackRange(chosenAttack);
            Vector2 targetDirection = (chosenTarget.RBody.position - heroData.RBody.position);
            float targetDistance = targetDirection.magnitude;
            targetDirection.Normalize();

            // PerformAttack ignores calls while the hero is on cooldown, so an in-range hero
            // simply retries every frame.
            if (targetDistance <= attackRange)
            {
                heroData.CharInteracScript.PerformAttack(targetDirection, chosenAttack);
            }
            else
            {
                // Apply the configured randomization only if the value is at least zero
                if (0.0f <= heroData.CharInteracScript.MovementRandomizationScalar)
                {
                    // Random.value lies in [0, 1], so each component gains between 0 and the
                    // scalar; Move normalizes the result, so this only tilts the heading, e.g.
                    // scalar 0.5 can turn (1, 0) into (1.5, 0.5).
                    targetDirection.x += Random.value * heroData.CharInteracScript.MovementRandomizationScalar;
                    targetDirection.y += Random.value * heroData.CharInteracScript.MovementRandomizationScalar;
                }
                else
                {
                    targetDirection.x += Random.value * 0.3f;
                    targetDirection.y += Random.value * 0.3f;
                }
                heroData.CharInteracScript.Move(targetDirection);
            }
        }

        // Need to delay the removal for iteration purposes
        if (null != deadHero)
        {
            _trackedHeros.Remove(deadHero);
        }
    }

    /// <summary>
    /// Each available attack replaces the current choice only when its score is strictly greater,
    /// so later checks win ties against nothing. Example: a wizard with an ally at 40% health
    /// scores the heal at 0.6 to 0.9, and the fireball takes over only if its roll beats that.
    /// </summary>
    private void GetHeroDecision(MobData hero, out AttackTypes chosenAttackOut, out MobData chosenTarget)
    {
        AttackTypes chosenAttack = AttackTypes.None;
        MobData optimalTarget = null;
        float attackUtility = 0.0f;
        // Act based upon your attack list!
        if (hero.CharInteracScript.AttackList.Contains(AttackTypes.WizardHealingBolt))
        {
            foreach (MobData mobs in _trackedHeros)
            {
                if (mobs == hero)
                {
                    continue;
                }
                // The ally's missing health fraction plus up to 0.3 of noise; an ally at full
                // health scores only 0 to 0.3.
                float healUtility = (1.0f - mobs.CharInteracScript.PercentageHealth) + (Random.value * 0.3f);
                if (healUtility > attackUtility)
                {
                    optimalTarget = mobs;
                    chosenAttack = AttackTypes.WizardHealingBolt;
                    attackUtility = healUtility;
                }
            }
        }
        if (hero.CharInteracScript.AttackList.Contains(AttackTypes.WizardFireBall))
        {
            // The tiny addition keeps the score above zero even when Random.value returns 0, so
            // this attack always beats the empty starting choice.
            float magicFireUtility = Random.value + 0.0001f;
            if (magicFireUtility > attackUtility)
            {
                optimalTarget = _raidBoss;
                chosenAttack = AttackTypes.WizardFireBall;
                attackUtility = magicFireUtility;
            }
        }
        if (hero.CharInteracScript.AttackList.Contains(AttackTypes.WarriorSwing))
        {
            float warriorSwingUtility = Random.value + 0.0001f;
            if (warriorSwingUtility > attackUtility)
            {
                optimalTarget = _raidBoss;
                chosenAttack = AttackTypes.WarriorSwing;
                attackUtility = warriorSwingUtility;
            }
        }
        if (hero.CharInteracScript.AttackList.Contains(AttackTypes.ArrowToTheKnee))
        {
            // Scores from 0.5 to 1.5, so it beats any earlier fireball or swing roll below 0.5.
            float defenseUtility = Random.value + 0.5f;
            if (defenseUtility > attackUtility)
            {
                optimalTarget = _raidBoss;
                chosenAttack = AttackTypes.ArrowToTheKnee;
                attackUtility = defenseUtility;
            }
        }

        chosenAttackOut = chosenAttack;
        chosenTarget = optimalTarget;
    }

    /// <summary>
    /// Adds without checking for duplicates, so an object passed twice is decided for twice per
    /// frame.
    /// </summary>
    public void TrackNewHero(GameObject newChar)
    {
        _trackedHeros.Add(new MobData(newChar));
    }
}
