// Stand-in for the game engine (UnityEngine): the few types of the engine's own UI namespaces
// (UnityEngine.UI, UnityEngine.EventSystems) that the scripts name.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Selectable : UnityEngine.EventSystems.UIBehaviour
	{
	}
}
