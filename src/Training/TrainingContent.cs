/*
 * Abstract base for the training modes. It keeps the owning Personal, throws if given null, and
 * has each mode define EndTraining.
 */
using System;
using UnityEngine;

namespace Training
{
    [Serializable]
	public abstract class TrainingContent
	{
		[SerializeField]
		private readonly Personal m_personal;

		/// <summary>
		/// 特訓を終了する
		/// </summary>
		public abstract bool EndTraining();

		protected TrainingContent(Personal personal)
		{
			if (personal == null) { throw new ArgumentNullException("personalTraining"); }
			m_personal = personal;
		}

        public Personal Personal
        {
            get { return m_personal; }
        }
	}

}
