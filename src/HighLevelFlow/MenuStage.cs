using UnityEngine;

namespace HighLevelFlow
{
    /// <summary>
    /// A screen of the game; entering and leaving it tells the MenuStageComponents on it and its children.
    /// </summary>
    public class MenuStage : MonoBehaviour
    {
        public bool Active
        {
            get;
            private set;
        }

        public void EnterStage()
        {
            Active = true;
            foreach (MenuStageComponent component in GetComponentsInChildren<MenuStageComponent>())
            {
                component.OnEnterStage();
            }
        }

        public void LeaveStage()
        {
            Active = false;
            foreach (MenuStageComponent component in GetComponentsInChildren<MenuStageComponent>())
            {
                component.OnLeaveStage();
            }
        }
    }
}
