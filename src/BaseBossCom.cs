/*
 * Base boss defaults: no hit points and zero progress until a subclass overrides them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseBossCom : EnemyCom
{
	public virtual List<IHitable> GetHitPoints(eColor c)
	{
		return new List<IHitable>();
	}

	public virtual float GetBossHpPercent()
	{
		return 0;
	}
}
