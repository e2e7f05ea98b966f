/*
 * Transition whose scene is always GameScene.Training, carrying the Training.Method to use; once
 * per field.
 */
using System;

namespace RENLEZA.GrandMenu
{
	[AttributeUsage( AttributeTargets.Field, AllowMultiple = false)]
	internal class TransitionTrainingSceneAttribute : TransitionAttribute
	{
		public Training.Method Method {
			get;
			private set;
		}

		public TransitionTrainingSceneAttribute( Training.Method method ) : base(global::GameScene.Training)
		{
			this.Method = method;
		}
	}
}
