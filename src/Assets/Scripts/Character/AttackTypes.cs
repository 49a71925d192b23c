/*
 * Names each attack kind that input, sound and sword code pass around, with None as zero.
 */
using UnityEngine;

namespace SyneDor.Character
{
	public enum AttackTypes
	{
        None = 0,
        WizardFireBall,
        WizardHealingBolt,
        RaidBossFireBarrage,
        RaidBossSword,
        CrawlerHit,
        SpiritHit,
        SpitterSkag,
        WarriorSwing,
        ArrowToTheKnee,
	}
}
