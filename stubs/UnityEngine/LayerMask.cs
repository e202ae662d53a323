// Stand-in for UnityEngine.LayerMask (Unity engine, not available here): a bit mask of layers (bit n = layer n).
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask mask) => mask.mask;
        // Unity has this conversion too; scene building code sets masks from ints with it.
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };
    }
}
