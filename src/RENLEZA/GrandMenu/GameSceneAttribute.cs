/*
 * Tags an enum field with a game scene, repeatable; queries for ShortcutMenuAttribute also match
 * it.
 */
using System;

namespace RENLEZA.GrandMenu
{
	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true)]
	internal class GameSceneAttribute : ShortcutMenuAttribute
	{
		public GameScene GameScene {
			get;
			private set;
		}

		public GameSceneAttribute( GameScene scene ) : base()
		{
			this.GameScene = scene;
		}
	}
}
