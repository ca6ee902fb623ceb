namespace MyScripts.GameCore.GamepadWindow
{
    public class GamepadWindowBehaviour : UnityEngine.MonoBehaviour
    {
        protected virtual void OnEnable() { }
        public virtual void ExecuteAction(string action) { }
    }
}
