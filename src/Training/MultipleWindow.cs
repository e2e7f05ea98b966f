/*
 * Shows one training-count option: the count as a row of number sprites, its point cost and an
 * experience range. Setup stores the info and redraws everything. Each property setter writes one
 * value into the stored info and redraws only its own part. Setup must be called before any
 * property is read or set, since every property goes through the stored info.
 */
namespace Training {

	using UnityEngine;
	using System.Collections.Generic;
	using DataBase;

	public class MultipleWindow : MonoBehaviour {
		private MultipleInfo m_multipleInfo;

		[Tooltip("練習回数の数字スプライトを整列させるグリッド")]
		[SerializeField][Header("★ UI")]
		private UIGrid m_numbersGrid;
		private UISprite[] m_numberSprites;
		private Transform[] m_numberTransforms;

		[SerializeField][Tooltip("消費コスト")]
		private NumberToLabel m_needPoints;
		[SerializeField][Tooltip("獲得経験値")]
		private UILabel m_expLabel;

		public int TrainingCount {
			get { return m_multipleInfo.TrainingCount; }
			set {
				m_multipleInfo.TrainingCount = value;
				RefreshTrainingCount();
			}
		}
		public int NeedCost {
			get { return m_multipleInfo.NeedPoint; }
			set {
				m_multipleInfo.NeedPoint = value;
				RefreshCost();
			}
		}
		public int AcquireExpMin {
			get { return m_multipleInfo.AcquireExpMin; }
			set {
				m_multipleInfo.AcquireExpMin = value;
				RefreshAcquireExp();
			}
		}
		public int AcquireExpMax {
			get { return m_multipleInfo.AcquireExpMax; }
			set {
				m_multipleInfo.AcquireExpMax = value;
				RefreshAcquireExp();
			}
		}
		
		void Awake() {
			
			// Caches all number sprites under the grid, inactive ones included. It renames them by
			// index ("Num 0", "Num 1", and so on) and keeps their transforms at matching indices.
			m_numberSprites = m_numbersGrid.GetComponentsInChildren<UISprite>(includeInactive: true);

			if(m_numberSprites != null && 0 < m_numberSprites.Length) {
				var tempList = new List<Transform>(m_numberSprites.Length);
				for(int i = 0; i < m_numberSprites.Length; ++i){
					var sprite = m_numberSprites[i];
					sprite.name = string.Format("Num {0:D}", i);
					tempList.Add(sprite.transform);
				}
				m_numberTransforms = tempList.ToArray();
			}

		}

		public void Setup(MultipleInfo info) {
			m_multipleInfo = info;
			Refresh();
		}

		public void Refresh() {
			RefreshTrainingCount();
			RefreshCost();
			RefreshAcquireExp();
		}

		private void RefreshTrainingCount() {
			int[] tempNumbers = Utility.GetNumbersDivideIntoDigit(m_multipleInfo.TrainingCount);

			// Sprite i is shown only when the digit array has an entry at i. A count split into
			// two digits therefore lights the first two sprites and hides the rest. The grid is
			// then repositioned to close the gaps.
			for(int i = m_numberSprites.Length - 1; 0 <= i; --i) {
				var sprite = m_numberSprites[i];
				m_numberTransforms[i].localScale = Vector3.one;

				bool bit = i < tempNumbers.Length;
				sprite.gameObject.SetActive(bit);
				if(bit) {
					sprite.spriteName = string.Format("number_count_{0:D1}", tempNumbers[i]);
				}
			}

			m_numbersGrid.Reposition();
		}

		private void RefreshCost() {
			m_needPoints.Number = m_multipleInfo.NeedPoint;
		}

		private void RefreshAcquireExp() {
			// D3 pads to three digits, so a minimum of 5 and a maximum of 120 show as "005 ~ 120".
			m_expLabel.text = string.Format("{0:D3} ~ {1:D3}", m_multipleInfo.AcquireExpMin, m_multipleInfo.AcquireExpMax);
		}

	}

}
