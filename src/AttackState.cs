public enum AttackState
{
	ShortRange,	// melee punch; the default after a boss
	LongRange,	// punch plus a projectile
	BossRange	// lollipops thrown at the boss
}
