/*
 * Serializable value record holding an id, a training count, a point cost and a min/max experience
 * range.
 */
using UnityEngine;
using System;
namespace Training
{
    [Serializable]
    public struct MultipleInfo
    {
        public int Id;
        public int TrainingCount;
        public int NeedPoint;
        public int AcquireExpMin;
        public int AcquireExpMax;
    }
}
