/*
 * Shows one pose object at a time from an array, chosen by index. Setting CurrentPose hides every
 * pose and then shows the chosen one, and the editor context menu PutPoseObjects fills the array
 * from this object's descendants.
 */
using UnityEngine;

namespace RENLEZA
{
    public class NavigatorController : MonoBehaviour
    {
        [SerializeField]
        private int m_currentPose = 0;

        [SerializeField, BeginDisable]
        private GameObject[] m_poseObjects;

        [SerializeField, EndDisable]
        private bool m_visible = true;

        public int CurrentPose
        {
            get { return m_currentPose; }
            set
            {
                m_currentPose = value;
                Refresh();
            }
        }
        
        public GameObject[] PoseObjects
        {
            get { return m_poseObjects; }
        }

        public bool IsVisible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                // Visibility turns this whole GameObject on or off, not a single pose.
                gameObject.SetActive(m_visible);
            }
        }

        [ContextMenu("Put Pose Objects")]
        public void PutPoseObjects()
        {
            // With includeInactive set, this returns this transform and every nested descendant,
            // hidden ones included; only the root is skipped.
            var trans = GetComponentsInChildren<Transform>(true);
            var list = new System.Collections.Generic.List<GameObject>(trans.Length);
            foreach (var t in trans)
            {
                if (t != transform)
                {
                    list.Add(t.gameObject);
                }
            }

            m_poseObjects = list.ToArray();
        }

        [ContextMenu("Refresh")]
        void Refresh()
        {
            foreach (var obj in m_poseObjects)
            {
                obj.SetActive(false);
            }

            // An index out of range leaves every pose hidden and logs a warning; with 3 poses, the
            // index 3 does this.
            if (m_currentPose < 0 || m_poseObjects.Length <= m_currentPose)
            {
                Debug.LogWarning("Refresh: <color=yellow>Current Pose out of index</color>");
            }
            else
            {
                m_poseObjects[m_currentPose].SetActive(true);
            }
        }
    }
}
