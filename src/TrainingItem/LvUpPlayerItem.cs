/*
 * Unity component that exposes its name, exp and level labels as string properties. Callers read
 * and write the label text through these properties; the labels themselves are assigned in the
 * inspector.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using Network;
using DataBase;

namespace TrainingItem {
    public class LvUpPlayerItem : MonoBehaviour
    {
        [SerializeField]
        UILabel m_labelName;
        [SerializeField]
        UILabel m_labelExp;
        [SerializeField]
        UILabel m_labelLevel;


        public string NameLabel
        {
            get { return m_labelName.text; }
            set { m_labelName.text = value; }
        }

        public string ExpLabel
        {
            get { return m_labelExp.text; }
            set { m_labelExp.text = value; }
        }

        public string LevelLabel
        {
            get { return m_labelLevel.text; }
            set { m_labelLevel.text = value; }
        }
    }
}
