using UnityEngine;

namespace HighLevelFlow
{
    /// <summary>
    /// A part of a stage, told when its stage is entered and left.
    /// </summary>
    public class MenuStageComponent : MonoBehaviour
    {
        public virtual void OnEnterStage()
        {
        }

        public virtual void OnLeaveStage()
        {
        }
    }
}
