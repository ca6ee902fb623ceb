/*
 * Base for custom interactions: both ExecuteAction overloads do nothing unless a subclass
 * overrides them.
 */
using UnityEngine;

namespace MyScripts.GameDesign.Interaction
{
    public class InteractionCustomBase : MonoBehaviour
    {
        public virtual void ExecuteAction(bool parameter) { }
        public virtual void ExecuteAction() { }
    }
}
