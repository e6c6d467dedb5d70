// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; EnabledChanged(); }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;

        internal virtual void EnabledChanged() { }
    }
}
