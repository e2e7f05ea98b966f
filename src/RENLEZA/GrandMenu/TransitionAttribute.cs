/*
 * Scene attribute allowed once per field, unlike its repeatable base.
 */
using System;

namespace RENLEZA.GrandMenu
{
	[AttributeUsage( AttributeTargets.Field, AllowMultiple = false)]
	internal class TransitionAttribute : GameSceneAttribute
	{
		public TransitionAttribute( GameScene scene ) : base(scene)
		{
		}
	}
}
