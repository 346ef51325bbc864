// Stand-in for ModTool's ModTool.Interface (not the real library): the base class of every script of a mod.
namespace ModTool.Interface
{
    public class ModBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
